using MELDARIA.M864D.ConfigCtrl;
using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    public class ConfigCtrlTests
    {
        [Fact]
        public void PortSetting_ValidValueIsStored()
        {
            var vm = new PortSettingViewModel();
            vm.SingleValueString = "5000";
            Assert.True(vm.CanOKExecute());
            Assert.Equal("5001", vm.MeterPortNoText);
            vm.OKExecute();
            Assert.Equal(5000, DataStatic.Instance.GetPortDataObj().PortNo);
        }

        [Fact]
        public void PortSetting_OutOfRangeAndTextAreRefused()
        {
            var vm = new PortSettingViewModel();
            vm.SingleValueString = "100";
            Assert.False(vm.CanOKExecute());
            Assert.Equal("Min : 3000", vm["SingleValueString"]);
            vm.SingleValueString = "abc";
            Assert.False(vm.CanOKExecute());
            Assert.Equal("---", vm.MeterPortNoText);
        }

        [Fact]
        public void ExtCmdTarget_EditedAddressAndPortReachDataObj()
        {
            var obj = new ExtCmdTargetDataObj(1);
            var vm = new CmdTargetItemViewModel(obj);
            vm.IpAddress1 = "192"; vm.IpAddress2 = "168"; vm.IpAddress3 = "0"; vm.IpAddress4 = "10";
            vm.PortNoText = "5000";
            Assert.Equal(0xC0A8000Au, obj.IPAddress);
            Assert.Equal(5000u, obj.PortNo);

            // 範囲外のオクテットはエラーで、DataObjは変わらない
            vm.IpAddress4 = "300";
            Assert.True(vm.HasError);
            Assert.Equal(0xC0A8000Au, obj.IPAddress);

            // an octet typed while the port is wrong is stored once the port is put right
            vm.PortNoText = "abc";
            vm.IpAddress4 = "20";
            vm.PortNoText = "5000";
            Assert.Equal(0xC0A80014u, obj.IPAddress);
        }

        [Fact]
        public void ExtCmdParameter_HexTextReachesDataObj()
        {
            var obj = new ExtCmdParamDataObj(1);
            obj.ParamLength = 1;
            var vm = new ParamDataItemViewModel(0, obj);
            vm.ParamDataText = "A5";
            Assert.Equal(0xA5, obj.ParamData[0]);
            Assert.Equal("0xA5", vm.ParamDataHEXText);
            Assert.Equal("-", new ParamDataItemViewModel(1, obj).ParamDataHEXText);
        }

        [Fact]
        public void CrossFadeTime_StopsAtItsLimits()
        {
            var obj = new PresetDataObj(1);
            var vm = new CrossFadeTimeUpDownCtrlViewModel(obj);
            obj.CrossFadeTime = 95;
            vm.SpinUpExecute();
            vm.SpinUpExecute();
            Assert.Equal(100u, obj.CrossFadeTime);
            Assert.Equal("10.0", vm.UpDownValueText);
            Assert.False(vm.SpinUpCanExecute());

            obj.CrossFadeTime = 5;
            vm.SpinDownExecute();
            vm.SpinDownExecute();
            Assert.Equal(0u, obj.CrossFadeTime);
            Assert.False(vm.SpinDownCanExecute());
        }

        [Fact]
        public void ChangeSafeLayer_SetThenReadBack()
        {
            // SafeSetLayerViewModel holds matrix rows typed with Visibility (PresentationCore),
            // so the layer's own check-box view models are driven here as that class drives them.
            var cfg = new ChangeSafeConfigDataObj();
            var set3 = (ChangeSafeSet3DataObj)cfg.GetSafeSetDataObj(ChangeSafeLayer.Layer2, ChangeSafeSet.Set3);
            var st = new SafeSetStereoInputViewModel(set3.STInFlag);
            var mo1 = new SafeSetMonoOutputViewModel(set3.MonoOutFlagA, false);
            var mo2 = new SafeSetMonoOutputViewModel(set3.MonoOutFlagB, true);
            st.IsTone1 = true;
            mo2.IsARC2 = true;
            set3.AttatchFlags(st.GetSafeSetFlag(), mo1.GetSafeSetFlag(), mo2.GetSafeSetFlag(), new SafeSetRecOutViewModel(set3.RECOutFlag).GetSafeSetFlag());

            Assert.True(set3.IsSafe(BOXNO.BT_TONE, 1));
            Assert.True(set3.IsSafe(BOXNO.BT_ARC, 4));
            Assert.False(cfg.GetSafeSetDataObj(ChangeSafeLayer.Layer1, ChangeSafeSet.Set3).IsSafe(BOXNO.BT_TONE, 1));

            // the settings dialog's copy has safe sets of its own
            cfg.Clone();
            Assert.True(set3.IsSafe(BOXNO.BT_TONE, 1));

            var reread = new SafeSetStereoInputViewModel(set3.STInFlag);
            Assert.True(reread.IsTone1);
            Assert.False(reread.IsTone2);
            Assert.True(new SafeSetMonoOutputViewModel(set3.MonoOutFlagB, true).IsARC2);
        }
    }
}
