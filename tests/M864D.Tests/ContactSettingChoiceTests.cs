using MELDARIA.M864D.ConfigCtrl;
using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    public class ContactSettingChoiceTests
    {
        [Fact]
        public void ContactInput_VolumeUpDownPairFollowsAndIsStoredOnOK()
        {
            ContactDataObj objOrg = DataStatic.Instance.GetContactDataObjClone(false);
            try
            {
                var vm = new ContactSettingViewModel(false);
                ContactAssignViewModel up = vm.AssignViewModels[0];
                ContactAssignViewModel down = vm.AssignViewModels[1];
                up.FunctionMenuViewModel.SelectExecute((int)ContactFunction.IF_EXTVolumeUpDown);
                down.FunctionMenuViewModel.SelectExecute((int)ContactFunction.IF_EXTVolumeUpDown);
                Assert.True(up.IsPositionVisible);

                // VOL UP の端子で選んだ位置は、組になる VOL DOWN の端子にも入る
                up.PositionMenuViewModel.SelectExecute(2);
                Assert.Equal(2, down.DataObj.Position);

                vm.OKExecute();
                var reopened = new ContactSettingViewModel(false);
                Assert.Equal(ContactFunction.IF_EXTVolumeUpDown, reopened.AssignViewModels[0].DataObj.Function);
                Assert.Equal(2, reopened.AssignViewModels[1].DataObj.Position);
            }
            finally
            {
                DataStatic.Instance.SetContactDataObj(objOrg);
            }
        }
    }
}
