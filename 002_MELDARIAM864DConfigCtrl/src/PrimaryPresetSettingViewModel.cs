/*
 * Edits the primary preset reference, which is either Resume (item 0) or one of the memory
 * numbers. The constructor works on a clone taken from DataStatic. Picking an entry in
 * SelectionItems writes its number straight into that clone through the SelectionItem setter. The
 * clone only reaches DataStatic when OKExecute stores it. Outside change-safe mode, memory entries
 * that the change-safe configuration uses as layer-set presets are disabled.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using P = MELDARIA.M864D.ConfigCtrl.Properties;


namespace MELDARIA.M864D.ConfigCtrl
{
    public class PrimaryPresetSettingViewModel : DataViewModelBase, ISettingViewModel
    {
        public PrimaryPresetSettingViewModel(bool bChangeSafeSetting)
            : base(DataStatic.Instance.GetPrimaryPresetDataObjClone())
        {
            try
            {
                this.IsChangeSafeSetting = bChangeSafeSetting;

                // Resume goes in first, so list position 0 matches reference 0.
                _SelectionItems.Add(new SelectionItemViewModel(0, "Resume"));

                foreach (var MemoryNO in DataConst.MemoryNoEnumeration())
                {
                    _SelectionItems.Add(new SelectionItemViewModel(MemoryNO, "Memory " + MemoryNO.ToString()));
                }

                // This indexes the list by the stored reference, so a position must equal its item
                // number. Reference 3 picks the fourth entry, which is Memory 3 only if memory
                // numbers run 1, 2, 3 with no gaps. Assigning through the property also writes the
                // value back into the clone.
                this.SelectionItem = _SelectionItems[(int)DataObj.PrimaryReference];

                // In change-safe mode the message is shown and no entries are disabled.
                if (!this.IsChangeSafeSetting)
                {
                    this.InitializeCtrl();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }

        }

        #region Property

        private PrimaryPresetReferenceDataObj DataObj
        {
            get { return _data as PrimaryPresetReferenceDataObj; }
        }


        public string ViewName { get { return P.Resources.PRESET_PRIMARYREFERENCE_TITLE; } }

        private bool IsChangeSafeSetting { get; set; }


        public Visibility ChangeSafeMessageVisible
        {
            get
            {
                if (IsChangeSafeSetting) { return Visibility.Visible; }
                else { return Visibility.Collapsed; }
            }
        }

        public string ChangeSafeMessage { get { return P.Resources.MES_CHANGESAFE_PWONMEMORY; } }



        private SelectionItemViewModel _SelectionItem;
        public SelectionItemViewModel SelectionItem
        {
            get
            {
                return _SelectionItem;
            }
            set
            {
                _SelectionItem = value;
                // Keeps the clone in step with the selection, so OKExecute saves whatever was
                // picked last.
                DataObj.PrimaryReference = Convert.ToUInt32(SelectionItem.ItemNo);

                OnPropertyChanged("SelectionItem");
            }
        }

        private ObservableCollection<SelectionItemViewModel> _SelectionItems = new ObservableCollection<SelectionItemViewModel>();
        public ObservableCollection<SelectionItemViewModel> SelectionItems
        {
            get { return _SelectionItems; }
        }
        #endregion




        /// <summary>
        /// Greys out each entry whose number is a layer-set preset in the change-safe
        /// configuration. Resume (0) is hit only if 0 appears there. Nothing is disabled while
        /// change-safe is off.
        /// </summary>
        private void InitializeCtrl()
        {
            if (DataStatic.Instance.IsChangeSafeEnabled)
            {
                var ObjChangeSafeConfig = DataStatic.Instance.GetChangeSafeConfigDataObj();
                var LstLS = ObjChangeSafeConfig.LayerSetPresetNoEnumeration();
                foreach (var ItemLs in LstLS)
                {
                    foreach (var ItemV in _SelectionItems)
                    {
                        if (ItemLs == ItemV.ItemNo)
                        {
                            ItemV.IsEnabledCtrl = false;
                            break;
                        }
                    }
                }
            }
        }

        public PrimaryPresetReferenceDataObj GetData() { return DataObj; }

        #region ICommand実装

        /// <summary>
        /// Hands the edited clone back to DataStatic, the only place the selection leaves this view
        /// model.
        /// </summary>
        public void OKExecute()
        {
            DataStatic.Instance.SetPrimaryPresetDataObj(DataObj);
        }

        public bool CanOKExecute() { return true; }

        #endregion



    }

}
