using System;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.MVVMHelper;
using Xunit;

namespace M864D.Tests
{
    // The fader's grouping button (021's GroupingBtnViewModel, as FaderKindViewModel.GrBtnViewModel
    // builds it). FaderKindDataObj and GroupingManager (which copies the gain between the members)
    // do not load under Mono, so the button works here on a plain IGroupingData.
    public class GroupingBtnTests
    {
        private class GroupingData : DataModelBase, IGroupingData
        {
            private int _No;
            public int GroupingNo { get { return _No; } set { _No = value; OnNotifyPropertyChanged("GroupingNo"); } }
            public int MaxGroupingNo { get { return 4; } }
            public BoxEntity BoxEntity { get { return null; } }
            public event EventHandler<RequestGroupingNoChangedEventArgs> RequestGroupingNoChangedEvent;
            public event EventHandler<RequestGroupingDataParamChangedEventArgs> RequestGroupingDataParamChangedEvent;
            public void ChangeGroupingDataParam(IGroupingData objGroupingData) { }
        }

        [Fact]
        public void MenuChoiceSetsTheGroupAndTheUnitsValueMovesTheCheck()
        {
            GroupingData objData = new GroupingData();
            GroupingBtnViewModel vm = new GroupingBtnViewModel(objData);
            Assert.Equal(5, vm.ItemViewModels.Count);
            Assert.Equal("None", vm.HeaderText);

            // the menu item's command with its Index, as GroupingBtnView's ContextMenu sends it
            MenuItemViewModel item = vm.ItemViewModels[2];
            item.MenuCommand.Execute(item.Index);
            Assert.Equal(2, objData.GroupingNo);
            Assert.Equal("Gr 2", vm.HeaderText);
            Assert.True(item.IsChecked);

            // a reply from the unit (ApplyEditData raises GroupingNo) moves the check
            objData.GroupingNo = 3;
            Assert.False(item.IsChecked);
            Assert.True(vm.ItemViewModels[3].IsChecked);
            Assert.Equal("Gr 3", vm.HeaderText);
        }
    }
}
