using System.Collections.Generic;
using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    // AutoMuteBoxViewModel / AutoMuteContentsViewModel bind to ReductionDataObj; the data object's
    // events are what AutoMuteDataObj uses to link L/R and Bus1/Bus2.
    public class SPBoxTests
    {
        private static ReductionDataObj NewReduction(int nChannel, StereoLR nLR, BusKind nBus)
        {
            return new ReductionDataObj(ChannelInfo.GetChannelInfo(ChKind.StereoInput, nChannel), nLR, nBus);
        }

        [Fact]
        public void AutoMuteEnableChangeRaisesEventForItsChannelSideAndBus()
        {
            ReductionDataObj obj = NewReduction(1, StereoLR.ST_R, BusKind.Bus2);
            List<AutoMuteIsEnableChangedEventArgs> lstArgs = new List<AutoMuteIsEnableChangedEventArgs>();
            obj.NotifyAutoMuteIsEnableChanged += (s, e) => lstArgs.Add(e);

            obj.IsEnable = true;

            Assert.Single(lstArgs);
            Assert.Equal(1, lstArgs[0].Channel);
            Assert.Equal(StereoLR.ST_R, lstArgs[0].LR);
            Assert.Equal(BusKind.Bus2, lstArgs[0].BusKind);
            Assert.True(lstArgs[0].IsEnable);
            // The level bits are kept when only the enable bit changes.
            Assert.Equal(-30, obj.ReductionLevel);
        }

        [Fact]
        public void AutoMuteHoldTimeChangeRaisesEventOnlyFromLeftBus1()
        {
            ReductionDataObj objLeft = NewReduction(0, StereoLR.ST_L, BusKind.Bus1);
            ReductionDataObj objRight = NewReduction(0, StereoLR.ST_R, BusKind.Bus1);
            List<AutoMuteReductionHoldTimeChangedEventArgs> lstArgs = new List<AutoMuteReductionHoldTimeChangedEventArgs>();
            objLeft.NotifyAutoMuteReductionHoldTimeChanged += (s, e) => lstArgs.Add(e);
            objRight.NotifyAutoMuteReductionHoldTimeChanged += (s, e) => lstArgs.Add(e);

            objRight.HoldTime = 7;
            objLeft.HoldTime = 5;

            Assert.Single(lstArgs);
            Assert.Equal(0, lstArgs[0].Channel);
            Assert.Equal(5, lstArgs[0].HoldTime);
            Assert.Equal(-30, lstArgs[0].ReductionLevel);
        }

        [Fact]
        public void FBSClearRequestIsRaisedForTheChannelAndItsStatusQueryNamesIt()
        {
            // FBSChnlDataObj.ClearAllDynamicFilter (online) hands its channel number to this request;
            // TcpNetworkManager sends the clear command from the event.
            List<int> lstCHNO = new List<int>();
            DataDynamic.Instance.FBSClearRequested += (s, e) => lstCHNO.Add(e.CHNO);

            DataDynamic.Instance.FBSClearRequest(3);

            Assert.Equal(new[] { 3 }, lstCHNO);
            Assert.Equal(new byte[] { 0x01, 3, 0x00 }, DataDynamic.FBSClearData.GetFBSClearStatus(3)[0]);
            // Only channels 1 to 8 (the mono inputs that have FBS) hold a clear status.
            Assert.Empty(DataDynamic.FBSClearData.GetFBSClearStatus(9));
        }
    }
}
