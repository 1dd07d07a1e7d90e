/*
 * Drives a drop-down menu button for a contact terminal's control setting. The menu's items depend
 * on the terminal's Function, and the checked item and the header follow its Control value. The
 * constructor, and every change notice for Function, rebuild the items through RefreshControls,
 * which then calls RefreshCheck to tick the item whose Index equals Control. Choosing an item
 * writes its index into Control before the base SelectExecute runs. Each item's Index is its
 * position in the chosen text table, so Control is a zero-based position into whichever table the
 * Function picked.
 */
using System;

using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.ComponentModel;

namespace MELDARIA.M864D.ConfigCtrl
{
    public class ControlMenuBtnViewModel : MenuBtnViewModelBase
    {
        #region プロパティ

        // テキスト
        public override string HeaderText
        {
            // RefreshCheck raises a change notice for this property, so bindings re-read the text
            // after each check update.
            get { return DataObj.ControlText; }
        }

        #endregion

        public ControlMenuBtnViewModel(ContactTerminalDataObjBase objData)
            : base(objData)
        {
            try
            {
                // Builds the menu once at creation, so the button has items before any
                // property-change notice arrives.
                this.RefreshControls();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Typed view of the base class's _data; it yields null if the data is not a
        /// ContactTerminalDataObjBase.
        /// </summary>
        private ContactTerminalDataObjBase DataObj
        {
            get { return _data as ContactTerminalDataObjBase; }
        }

        #region コールバック

        /// <summary>
        /// データプロパティ変更時
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                // Only a Function change alters which text table applies, so only it triggers a
                // rebuild; other properties get only the base handling.
                if (e.PropertyName == "Function")
                {
                    this.RefreshControls();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failed rebuild does not propagate back
                // into the data object's notifier.
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion コールバック

        /// <summary>
        /// 反映
        /// </summary>
        private void RefreshControls()
        {
            // Items are cleared first, so switching Function never mixes entries from two tables.
            this._ItemViewModels.Clear();

            // Counts positions in the chosen table; for example the third text gets Index 2, which
            // is the value later stored in Control.
            int nIndex = 0;
            switch (DataObj.Function)
            {
                // Both of these functions share one text table.
                case ContactFunction.OF_Break:
                case ContactFunction.OF_Make:
                    foreach (string strText in ContactDataObj.tbMakePulseAccessText)
                    {
                        MenuItemViewModel itemModel = new MenuItemViewModel(nIndex, strText);

                        itemModel.MenuCommand = this.MenuBtnSelectCmd;

                        this._ItemViewModels.Add(itemModel);

                        ++nIndex;
                    }
                    break;
                case ContactFunction.IF_ChannelOnOff:
                    foreach (string strText in ContactDataObj.tbMomentaryLatchAccessText)
                    {
                        MenuItemViewModel itemModel = new MenuItemViewModel(nIndex, strText);

                        itemModel.MenuCommand = this.MenuBtnSelectCmd;

                        this._ItemViewModels.Add(itemModel);

                        ++nIndex;
                    }
                    break;
                // Any other function leaves the menu empty, and then no item is checked.
                default:
                    break;
            }

            // Checking runs after the list is rebuilt, so the tick matches the current Control
            // value among the new items.
            this.RefreshCheck();

            // Raised after the collection is refilled, so bindings re-read ItemViewModels.
            OnPropertyChanged("ItemViewModels");
        }

        public override void SelectExecute(int nParam)
        {
            // Control is stored before the base call, so anything the base call triggers already
            // sees the new value.
            DataObj.Control = nParam;

            base.SelectExecute(nParam);
        }

        // チェック更新
        protected override void RefreshCheck()
        {
            // Only the item whose Index equals Control is checked; if Control matches no item, all
            // items end up unchecked.
            foreach (MenuItemViewModel itemModel in this.ItemViewModels)
            {
                if (itemModel.Index == DataObj.Control)
                {
                    itemModel.IsChecked = true;
                }
                else
                {
                    itemModel.IsChecked = false;
                }
            }

            // プロパティ更新
            OnPropertyChanged("HeaderText");
        }
    }
}
