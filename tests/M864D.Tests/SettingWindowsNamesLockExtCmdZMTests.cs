using System.Net;
using MELDARIA.M864D.ConfigCtrl;
using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    /// <summary>
    /// Settings windows (names, lock, IP address, external commands, ZM): the edit
    /// goes to a copy and reaches DataStatic on OK.
    /// </summary>
    public class SettingWindowsNamesLockExtCmdZMTests
    {
        [Fact]
        public void UnitNames_EditsReachDataStaticOnOK()
        {
            var vm = new UnitNameSettingViewModel();
            vm.NameText = "Hall A";
            vm.MonoInViewModels[1].NameText = "Podium";
            vm.LineSourceViewModels[0].NameText = "CD";
            Assert.NotEqual("Hall A", DataStatic.Instance.GetUnitNameObj(false).NameText);

            vm.OKExecute();
            Assert.Equal("Hall A", DataStatic.Instance.GetUnitNameObj(false).NameText);
            Assert.Equal("Podium", DataStatic.Instance.GetChNameObj(vm.MonoInViewModels[1].ChInfo, false).NameText);
            Assert.Equal("CD", DataStatic.Instance.GetLineSrcNameObj(vm.LineSourceViewModels[0].LineInfo, false).NameText);
        }

        [Fact]
        public void Lock_CheckedLocksReachDataStaticOnOK()
        {
            var vm = new LockConfigViewModel();
            vm.IsFaderLocked = false;
            vm.IsARCLocked = true;
            vm.OKExecute();

            LockConfigDataObj stored = DataStatic.Instance.GetLockConfigDataObjClone();
            Assert.False(stored.IsFaderLocked);
            Assert.True(stored.IsARCLocked);
            // 解除が立つビット: Fader 0x400 は立ち、ARC 0x080 は落ちる
            Assert.Equal(0x400u, stored.GetData() & 0x480u);
            // the unit gets the flag bits 0-15, high byte first
            Assert.Equal(new[] { (byte)(stored.GetData() >> 8), (byte)stored.GetData() }, stored.CreateSendEditData()[0]);
        }

        [Fact]
        public void IPAddress_ValidEntriesMakeTheAddressAndLoopbackIsRefused()
        {
            var vm = new IPAddressViewModel("Host", IPAddress.Parse("192.168.0.1"));
            vm.Entry4Text = "20";
            Assert.True(vm.IsSettingOK);
            Assert.Equal(IPAddress.Parse("192.168.0.20"), vm.Address);

            vm.Entry1Text = "127";
            Assert.False(vm.IsSettingOK);
            Assert.Equal(IPAddress.Parse("192.168.0.20"), vm.Address);
        }

        [Fact]
        public void ExtCmd_EditorFollowsTheSelectedCommandUpToOK()
        {
            var vm = new ExternalCommandSettingViewModel();
            vm.SelectedDataItem = vm.CmdSelectDataItems[1];
            vm.CmdSettingViewModel.NameText = "Scene 2";
            vm.CmdSettingViewModel.SelectedTargetIndex = 3;
            vm.CmdSettingViewModel.SelectParamViewModels[0].SelectedParamIndex = 5;
            vm.OKExecute();

            ExtCmdDataObj stored = DataStatic.Instance.GetExtCmdDataObjClone(2);
            Assert.Equal("Scene 2", stored.NameText);
            Assert.Equal(3u, stored.Target);
            Assert.Equal(5, stored.StreamData[0]);
            Assert.NotEqual("Scene 2", DataStatic.Instance.GetExtCmdDataObjClone(1).NameText);
        }

        [Fact]
        public void ZM_TypeAndButtonFunctionOfTheSelectedUnitReachDataStaticOnOK()
        {
            var vm = new ZMSettingViewModel();
            vm.SelPartViewModel.ActiveSelItem = vm.SelPartViewModel.SelItemViewModels[2];
            vm.DetailViewModel.ZMTypeNo = (int)ZMType.ZM9011;
            Assert.Equal(4, vm.DetailViewModel.ButtonAssignViewModels.Count);
            vm.DetailViewModel.ButtonAssignViewModels[0].FunctionMenuViewModel.MenuBtnSelectCmd.Execute((int)ZMFunction.PresetMemoryLoad);
            vm.OKExecute();

            ZMDataObj stored = DataStatic.Instance.GetZMDataObjClone(3);
            Assert.Equal(ZMType.ZM9011, stored.RMType);
            Assert.Equal(ZMFunction.PresetMemoryLoad, stored.GetFuncData(0).Function);

            // matrix gain: input/output in bits 8-19, mix in bits 20-25
            ZMFuncDataObj func = stored.GetFuncData(1);
            func.Function = ZMFunction.MatrixGain;
            func.Parameter1 = 10;
            func.Parameter2 = 5;
            Assert.Equal(5u, func.Parameter2);
            Assert.Equal(10u, func.Parameter1);
            Assert.Equal(5u << 20, func.GetData() & 0xFFF00000u);
        }
    }
}
