/*
 * Builds the drop-down menu for a contact terminal's Parameter value. The items depend on the
 * terminal's Function, and the checked item and header follow DataObj.Parameter. RefreshControls
 * clears and refills the items, then RefreshCheck marks the item whose Index equals Parameter and
 * raises HeaderText. This runs at construction and again whenever the data object reports a
 * Function change. SelectExecute writes the chosen item's Index to Parameter before the base class
 * handles the selection.
 */
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// Parameter用メニューボタンのViewModel
    /// </summary>
    public class ParameterMenuBtnViewModel : MenuBtnViewModelBase
    {
        /// <summary>
        /// DataObj
        /// </summary>
        private ContactTerminalDataObjBase DataObj { get { return _data as ContactTerminalDataObjBase; } }


        #region Constructor/Destructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">対象とするDataObj</param>
        public ParameterMenuBtnViewModel(ContactTerminalDataObjBase objData)
            : base(objData)
        {
            try
            {
                // メニュー項目を構築し、Ch番号を設定する
                RefreshControls();


            }

            catch (System.Exception ex)
            {
                // The error is logged and then rethrown, so a view model is never left half-built
                // without the caller knowing.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion
        

        #region Public Functions(Override)

        /// <summary>
        /// ヘッダ文字列を取得する
        /// </summary>
        public override string HeaderText
        {
            get
            {
                return DataObj.ParameterText;
            }
        }

        /// <summary>
        /// ビジネスクラス側でプロパティが変更されたときに呼び出される
        /// ※　XxxDataObjクラスは本クラスの呼び出し元にしないこと
        /// </summary>
        /// <param name="sender">inherit from the ModelBase class</param>
        /// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                // Only a Function change rebuilds the items. Any other property name reaches only
                // the base handler.
                if (e.PropertyName == "Function")
                {
                    // メニュー項目を構築し、Ch番号を設定する
                    RefreshControls();
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged and not rethrown, so a failure here does not reach the data
                // object that raised the change.
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion


        #region Private Functions

        /// <summary>
        /// メニュー項目を更新する
        /// </summary>
        private void RefreshControls()
        {
            // The list is cleared first, so a Function with no case below ends with an empty menu
            // and nothing checked.
            _ItemViewModels.Clear();


            // 表示が必要な項目を Functionごとに設定する
            int index = 0;
            switch (DataObj.Function)
            {
                case ContactFunction.IF_STLineSourceSelect:
                case ContactFunction.OF_STLineSourceSelect:
                    {
                        // Items are numbered by their position in the text table, starting at 0,
                        // and Parameter stores that position.
                        foreach (string value in ContactDataObj.tbLineSourceAccessText)
                        {
                            MenuItemViewModel viewmodel = new MenuItemViewModel(index, value);
                            viewmodel.MenuCommand = MenuBtnSelectCmd;
                            _ItemViewModels.Add(viewmodel);

                            index++;
                        }
                    }
                    break;

                case ContactFunction.IF_PresetMemoryLoad:
                case ContactFunction.OF_PresetMemoryLoad:
                    {
                        foreach (int value in DataConst.MemoryNoEnumeration())
                        {
                            // Here the Index is the memory number itself, not shifted, so
                            // Parameter holds the same number that MemoryNoEnumeration yields for
                            // that memory.
                            MenuItemViewModel viewmodel = new MenuItemViewModel(value, DataConst.tbNoAccessKeyText[value]);
                            viewmodel.MenuCommand = MenuBtnSelectCmd;
                            _ItemViewModels.Add(viewmodel);
                        }
                    }
                    break;

                case ContactFunction.IF_RemoteCommand:
                    {
                        foreach (int value in DataConst.NoEnumeration(32))
                        {
                            // 表示のため1カウント下げておく
                            MenuItemViewModel viewmodel = new MenuItemViewModel(value - 1, DataConst.tbNoAccessKeyText[value]);
                            viewmodel.MenuCommand = MenuBtnSelectCmd;
                            _ItemViewModels.Add(viewmodel);
                        }
                    }
                    break;

                case ContactFunction.OF_RemoteSwitchedOut:
                    {
                        foreach (int value in DataConst.NoEnumeration(8))
                        {
                            // 表示のため1カウント下げておく
                            MenuItemViewModel viewmodel = new MenuItemViewModel(value - 1, DataConst.tbNoAccessKeyText[value]);
                            viewmodel.MenuCommand = MenuBtnSelectCmd;
                            _ItemViewModels.Add(viewmodel);
                        }
                    }
                    break;
            }

            // RefreshCheck must run after the refill, because it only marks items already in the
            // list. ItemViewModels is raised last so that the view binds to the new list.
            RefreshCheck();

            OnPropertyChanged("ItemViewModels");
        }

        #endregion


        #region Public Functions(Override)

        /// <summary>
        /// メニュー項目選択
        /// </summary>
        /// <param name="nParam">メニューボタンに付与された引数</param>
        public override void SelectExecute(int nParam)
        {
            // Parameterを書き換えてから、通知処理を有効にする(通知処理を抑止中)
            DataObj.Parameter = nParam;        // Selectionは通知処理を行う(ContactInputTerminalDataObjにて)
            base.SelectExecute(nParam);
        }

        /// <summary>
        /// チェック対象を再構築する
        /// </summary>
        protected override void RefreshCheck()
        {
            // チェック対象のパラメータを決定する
            foreach (MenuItemViewModel viewmodel in base.ItemViewModels)
            {
                // The match is on Index. For PresetMemoryLoad, Parameter must equal the memory
                // number. For RemoteCommand, Parameter 0 checks the first item. If nothing
                // matches, every item ends unchecked.
                if (viewmodel.Index == DataObj.Parameter)
                {
                    viewmodel.IsChecked = true;
                    continue;
                }

                viewmodel.IsChecked = false;
            }

            // ヘッダ文字の表示を切り替える
            OnPropertyChanged("HeaderText");
        }

        #endregion
    }
}
