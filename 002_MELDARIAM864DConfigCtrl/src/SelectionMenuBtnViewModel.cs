/*
 * Builds the drop-down menu for a contact terminal's Selection. The items depend on the terminal's
 * Function and, for channel functions, on the channel kind tied to its Position. RefreshControls
 * refills the items, and RefreshCheck checks the one whose Index equals Selection, then raises
 * HeaderText and IsEnabledBtn. The items are rebuilt when Function or Position changes. A
 * Selection change only refreshes the header and the enabled state. SelectExecute writes
 * Selection, lets the base class run, and then calls the optional callback given at construction
 * with the terminal's ContactNo.
 */
using System.ComponentModel;
using System.Windows;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// Selection用メニューボタンのViewModel
    /// </summary>
    public class SelectionMenuBtnViewModel : MenuBtnViewModelBase
    {
        /// <summary>
        /// This callback is optional and may be null, which SelectExecute checks before each call.
        /// It receives DataObj.ContactNo after a selection.
        /// </summary>
        private System.Action<int> _dlgLinkedItemCare;
        /// <summary>
        /// DataObj
        /// </summary>
        private ContactTerminalDataObjBase DataObj { get { return _data as ContactTerminalDataObjBase; } }

        #region Constructor/Destructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">対象とするDataObj</param>
        public SelectionMenuBtnViewModel(ContactTerminalDataObjBase objData,System.Action<int> dlgLinkedItemCare)
            : base(objData)
        {
            try
            {
                _dlgLinkedItemCare = dlgLinkedItemCare;
                // メニュー項目を構築し、Ch番号を設定する
                RefreshControls();
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // The error is logged and then rethrown, so the caller still sees the failure.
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
                return DataObj.SelectionText;
            }
        }

        public override bool IsEnabledBtn
        {
            get 
            {
                // Only an input terminal can disable the button. Any other
                // ContactTerminalDataObjBase leaves it enabled.
                if (DataObj is ContactInputTerminalDataObj &&
                    (DataObj as ContactInputTerminalDataObj).IsVolumeDownFunctionTerminal())
                {
                    return false;
                }
                return true;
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

                // Position picks the channel kind, and the kind sets how many channel items there
                // are and what they say, so a Position change needs a full rebuild just like a
                // Function change.
                if (e.PropertyName == "Function" || e.PropertyName == "Position")
                {
                    // メニュー項目を構築し、Ch番号を設定する
                    RefreshControls();
                }

                // チャンネルが変わったら文字だけ再表示しておく
                if (e.PropertyName == "Selection")
                {
                    // ヘッダ文字の表示を切り替える
                    OnPropertyChanged("HeaderText");
                    OnPropertyChanged("IsEnabledBtn");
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
            // The list is cleared first. PresetMemoryLoad, which has an empty case, and any
            // Function not listed both end with an empty menu.
            _ItemViewModels.Clear();

            
            // ソース選択は必要な項目のみ表示、項目数、文字列を Functionごとに変更する
            int index = 0;
            switch (DataObj.Function)
            {
                case ContactFunction.IF_ChannelOnOff:
                case ContactFunction.IF_EXTVolumeUpDown:
                case ContactFunction.OF_ChannelOnOff:
                case ContactFunction.OF_FaderTally:
                    {
                        // The item count is GetMaxChannel for the channel kind tied to Position.
                        // Each item stores value - 1, so the first channel is written to Selection
                        // as 0.
                        foreach (int value in DataConst.NoEnumeration(DataConst.GetMaxChannel(
                            ContactDataObj.GetPositionRelatedChKind(DataObj.Position))))
                        {
                            int nIndex = value - 1;
                            string text = string.Empty;

                            var kind = ContactDataObj.GetPositionRelatedChKind(DataObj.Position);
                            switch (kind)
                            {
                                case ChKind.RecOutput:
                                    // RecOutput uses its own zero-based label table; other kinds
                                    // use the shared table at the 1-based value.
                                    text = ContactDataObj.tbRecOutChNoAccessText[nIndex];
                                    break;

                                default:
                                    text = DataConst.tbNoAccessKeyText[value];
                                    break;
                            }

                            // 表示のため1カウント下げておく
                            MenuItemViewModel viewmodel = new MenuItemViewModel(nIndex, text);
                            viewmodel.MenuCommand = MenuBtnSelectCmd;
                            _ItemViewModels.Add(viewmodel);
                        }
                    }
                    break;

                case ContactFunction.IF_PresetMemoryLoad:
                case ContactFunction.OF_PresetMemoryLoad:
                    {
                    }
                    break;

                case ContactFunction.IF_STLineSourceSelect:
                case ContactFunction.OF_STLineSourceSelect:
                {
                    // Items are numbered by their position in the table, starting at 0, so
                    // Selection 0 checks the first stereo entry.
                    foreach (string value in ContactDataObj.tbStereoChNoAccessText)
                    {
                        MenuItemViewModel viewmodel = new MenuItemViewModel(index, value);
                        viewmodel.MenuCommand = MenuBtnSelectCmd;
                        _ItemViewModels.Add(viewmodel);

                        index++;
                    }
                }
                    break;
            }

            // RefreshCheck runs after the refill so that it marks items in the new list.
            // ItemViewModels is raised last so that the view binds to that list.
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
            // Selectionを書き換えてから、通知処理を有効にする(通知処理を抑止中)
            DataObj.Selection = nParam;        // Selectionは通知処理を行う(ContactInputTerminalDataObjにて)
            base.SelectExecute(nParam);
            if (_dlgLinkedItemCare != null )
            {
                // The callback runs last, after Selection has been written and the base class has
                // handled the selection.
                _dlgLinkedItemCare(DataObj.ContactNo);
            }
        }

        /// <summary>
        /// チェック対象を再構築する
        /// </summary>
        protected override void RefreshCheck()
        {
            // チェック対象のCHNoを決定する
            foreach (MenuItemViewModel viewmodel in base.ItemViewModels)
            {
                // If nothing matches, every item ends unchecked. An empty menu, such as the one
                // for PresetMemoryLoad, always gives this result.
                if (viewmodel.Index == DataObj.Selection)
                {
                    viewmodel.IsChecked = true;
                    continue;
                }

                viewmodel.IsChecked = false;
            }

            // ヘッダ文字の表示を切り替える
            OnPropertyChanged("HeaderText");
            OnPropertyChanged("IsEnabledBtn");
        }

        #endregion
    }
}
