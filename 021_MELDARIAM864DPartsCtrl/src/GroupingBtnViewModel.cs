using System;
using System.ComponentModel;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.PartsCtrl
{
    /// <summary>
    /// グループ番号選択ボタンの ViewModel
    /// 0 はグループなし(None)、1～MaxGroupingNo が "Gr n"
    /// </summary>
    public class GroupingBtnViewModel : MenuBtnViewModelBase
    {
        public GroupingBtnViewModel(IGroupingData objData)
            : base(objData as DataModelBase)
        {
            try
            {
                // The upper bound is inclusive. MaxGroupingNo 4 gives five items with indices 0 to
                // 4, and index 0 is "None".
                for (int nNo = 0; nNo <= objData.MaxGroupingNo; nNo++)
                {
                    _ItemViewModels.Add(new MenuItemViewModel(nNo, GetGroupingText(nNo), MenuBtnSelectCmd));
                }
                // Sets the initial check mark and header before any change notification arrives.
                RefreshCheck();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private IGroupingData DataObj
        {
            get { return _data as IGroupingData; }
        }

        /// <summary>
        /// 現在のグループ番号の表示文字列
        /// </summary>
        public override string HeaderText
        {
            get { return GetGroupingText(DataObj.GroupingNo); }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // Only GroupingNo moves the check mark. Other property changes are handled by the
                // base alone.
                if (e.PropertyName == "GroupingNo")
                {
                    RefreshCheck();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// グループ番号の変更
        /// </summary>
        public override void SelectExecute(int nParam)
        {
            // The value is stored first because the base SelectExecute calls RefreshCheck, which
            // reads DataObj.GroupingNo.
            DataObj.GroupingNo = nParam;
            base.SelectExecute(nParam);
        }

        protected override void RefreshCheck()
        {
            foreach (MenuItemViewModel itemModel in ItemViewModels)
            {
                // Item Index equals the grouping number. Exactly one item is checked while
                // GroupingNo is within 0..MaxGroupingNo, and none is checked otherwise.
                itemModel.IsChecked = (itemModel.Index == DataObj.GroupingNo);
            }
            OnPropertyChanged("HeaderText");
        }

        private static string GetGroupingText(int nGroupingNo)
        {
            if (nGroupingNo == 0)
                return "None";
            return "Gr " + nGroupingNo.ToString();
        }
    }
}
