using System.IO;
using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    public class AutoMuteEditorReplyTests
    {
        [Fact]
        public void ThresholdOfChannel4IsSentAndTheUnitsReplyFindsItsObjectAgain()
        {
            // The editor's TextBox sets StartThresh; the send data is the unit's reply layout, and
            // M864DUnit.ApplyEditData / SetQueryFlag hand a reply to the object whose ChArea, ChNo
            // and OffSet equal the reply's first three bytes.
            AutoMuteMonoDataObj objEdited = new AutoMuteMonoDataObj(ChannelInfo.GetChannelInfo(ChKind.MonoInput, 3), 3);
            objEdited.StartThresh = -20;
            Assert.True(objEdited.SendFlag);
            MemoryStream ms = new MemoryStream();
            objEdited.CreateSendEditData(new BinaryWriter(ms));
            byte[] aryReply = ms.ToArray();

            AutoMuteMonoDataObj objShown = new AutoMuteMonoDataObj(ChannelInfo.GetChannelInfo(ChKind.MonoInput, 3), 3);
            Assert.Equal(new[] { (int)objShown.ChArea, objShown.ChNo, objShown.OffSet }, new int[] { aryReply[0], aryReply[1], aryReply[2] });
            objShown.ApplyEditData(aryReply);
            Assert.Equal(-20, objShown.StartThresh);
        }
    }
}
