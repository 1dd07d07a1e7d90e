using System.Collections.Generic;
using MELDARIA.M864D.ConfigCtrl;
using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    public class PresetSettingStoreTests
    {
        [Fact]
        public void PresetSetting_NameAllFadeAndPrimaryReachDataStaticOnOK()
        {
            DataStatic ds = DataStatic.Instance;
            var orgPresets = new List<PresetDataObj>();
            foreach (int n in DataConst.MemoryNoEnumeration()) { orgPresets.Add(ds.GetPresetDataObj(n, true)); }
            PrimaryPresetReferenceDataObj orgPrimary = ds.GetPrimaryPresetDataObjClone();
            try
            {
                var vm = new PresetSettingViewModel();
                vm.MemoryItemViewModelList[2].NameText = "Stage";
                vm.AllUpDownCtrlViewModel.SpinUpExecute();
                vm.PrimaryReferenceViewModel.SelectionItem = vm.PrimaryReferenceViewModel.SelectionItems[5];
                Assert.True(vm.CanOKExecute());
                vm.OKExecute();

                var reopened = new PresetSettingViewModel();
                Assert.Equal("Stage", reopened.MemoryItemViewModelList[2].NameText);
                uint unAll = ds.GetPresetDataObj(1, false).CrossFadeTime;
                Assert.Equal(unAll, ds.GetPresetDataObj(16, false).CrossFadeTime);
                Assert.NotEqual(orgPresets[15].CrossFadeTime, unAll);
                Assert.Equal(5, reopened.PrimaryReferenceViewModel.SelectionItem.ItemNo);
            }
            finally
            {
                foreach (PresetDataObj obj in orgPresets) { ds.SetPresetDataObj(obj); }
                ds.SetPrimaryPresetDataObj(orgPrimary);
            }
        }
    }
}
