using System.Collections.Generic;
using MELDARIA.M864D.ConfigCtrl;
using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    public class FaderSettingAllTests
    {
        [Fact]
        public void FaderSetting_AllClearsOnlyItsGroupAndKind_StoredValueShownOnReopen()
        {
            var vm = new FaderSettingViewModel();
            FaderConfigViewModel monoPC = vm.MonoInViewModels[1].ConfigViewModel_PC;
            FaderConfigViewModel monoEXT = vm.MonoInViewModels[1].ConfigViewModel_EXT;
            FaderConfigViewModel stereoPC = vm.StereoInViewModels[0].ConfigViewModel_PC;
            bool bOrg = stereoPC.IsConfigBypass;
            monoPC.IsConfigBypass = true;
            monoEXT.IsConfigBypass = true;
            stereoPC.IsConfigBypass = true;

            vm.AllCmd.Execute(vm.MonoInputPC);
            Assert.False(monoPC.IsConfigBypass);
            Assert.True(monoEXT.IsConfigBypass);
            Assert.True(stereoPC.IsConfigBypass);

            // 別のフェーダーの設定を貼っても、貼り先のフェーダーは変わらない
            FaderInfo fiMono = monoPC.DataObj.FaderInfo;
            monoPC.DataObj.PasteAllParameters(stereoPC.DataObj);
            Assert.Same(fiMono, monoPC.DataObj.FaderInfo);
            Assert.True(monoPC.IsConfigBypass);

            // OKExecute が DataStatic に渡すのと同じデータ
            try
            {
                DataStatic.Instance.SetFaderConfigDataObj(new List<FaderConfigDataObj> { stereoPC.DataObj });
                Assert.True(new FaderSettingViewModel().StereoInViewModels[0].ConfigViewModel_PC.IsConfigBypass);
            }
            finally
            {
                stereoPC.IsConfigBypass = bOrg;
                DataStatic.Instance.SetFaderConfigDataObj(new List<FaderConfigDataObj> { stereoPC.DataObj });
            }
        }
    }
}
