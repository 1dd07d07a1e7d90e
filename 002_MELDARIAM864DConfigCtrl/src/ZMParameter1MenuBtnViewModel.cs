/*
 * Builds the Parameter1 drop-down for a ZMFuncDataObj, where the items, the header text and the
 * enabled state all depend on the object's Function. Each menu item stores the number that a
 * selection writes to Parameter1. HeaderText turns that same number back into a label for each
 * Function, so the numbering in RefreshControls and HeaderText must agree. A Function change
 * rebuilds the items. A Parameter1 change only re-checks them and refreshes the header and enabled
 * state. A selection writes Parameter1, lets the base class run, and then calls LinkedItemCare
 * with the object's FuncIndex.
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
    public class ZMParameter1MenuBtnViewModel : MenuBtnViewModelBase
    {
        /// <summary>
        /// These texts label the two stereo-input items, and RefreshControls indexes them at value
        /// - 1. Each one puts the underscore before a different letter. WPF treats the letter after
        /// an underscore as the access key, so the two items get different keys.
        /// </summary>
        private static readonly string[] tbStereoInput12AccessText = new string[] { "_Stereo In", "S_tereo In" };

        /// <summary>
        /// DataObj
        /// </summary>
        private ZMFuncDataObj DataObj { get { return _data as ZMFuncDataObj; } }
        public override string HeaderText
        {
            get 
            {
                string retstr = string.Empty;
                switch (DataObj.Function)
                {
                    case ZMFunction.ChannelOnOff:
                    case ZMFunction.EXTVolumeUpDown:
                    case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                        {
                            // Parameter1 is treated as a position and mapped to a channel kind,
                            // and the kind's ToStringExt text becomes the header.
                            ChKind kind = ContactDataObj.GetPositionRelatedChKind((int)DataObj.Parameter1);
                            retstr = kind.ToStringExt();
                        }
                        break;

                    case ZMFunction.STLineSourceSelect:
                        {
                            // Parameter1 is zero-based here, so 0 shows as "ST 1", matching the
                            // menu items numbered from 0.
                            retstr = "ST " + (DataObj.Parameter1 + 1).ToString();
                        }
                        break;

                    case ZMFunction.MatrixAssign:
                    case ZMFunction.MatrixGain:
                    case ZMFunction.MatrixGain_CrosspointSelect:
                        {
                            // Values 0 to 7 are the mono inputs and 8 and up the stereo inputs;
                            // 9 shows as stereo input 2.
                            bool bStIn = (DataObj.Parameter1 < 8) ? false : true;

                            // Value 3 is below 8, so it shows as mono input 4. Value 8 is the
                            // first stereo input, so ch is 0 and it shows as stereo input 1.
                            uint ch = bStIn ? (DataObj.Parameter1 - 8) : DataObj.Parameter1;

                            retstr = ((bStIn) ? ChKind.StereoInput : ChKind.MonoInput).ToStringExt() + " " + (ch + 1).ToString();
                        }
                        break;

                    case ZMFunction.PresetMemoryLoad:
                        {
                            // The memory number is shown as stored, not shifted, which matches the
                            // Index of the menu items.
                            retstr = DataObj.Parameter1.ToString();
                        }
                        break;

                    case ZMFunction.ContactClosureOutput:
                        {
                            // The stored value is zero-based and the header adds one back, so 0
                            // shows as "1". This matches the value - 1 stored by the menu items.
                            retstr = (DataObj.Parameter1 + 1).ToString();
                        }
                        break;
                    case ZMFunction.RemoteCommand:
                        {
                            // Parameter1 indexes tbControlTargetText directly. A value past the
                            // end of the table throws, and this getter does not catch it.
                            retstr = ContactDataObj.tbControlTargetText[DataObj.Parameter1];
                        }
                        break;

                    // Any other Function gives an empty header.
                    default:
                        break;
                }
                return retstr;
            }
        }
        public override bool IsEnabledBtn
        {
            get 
            {
                // The button is disabled when either IsDownFunctionButton check returns true.
                // Otherwise it is enabled, whatever the Function.
                if (DataObj.IsDownFunctionButton(ZMFunction.EXTVolumeUpDown) ||
                    DataObj.IsDownFunctionButton(ZMFunction.MatrixGain))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">対象とするDataObj</param>
        public ZMParameter1MenuBtnViewModel(ZMFuncDataObj objData)
            : base(objData)
        {
            try
            {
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
        
        #region Public Functions(Override)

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

                if (e.PropertyName == "Function")
                {
                    // メニュー項目を構築し、Ch番号を設定する
                    RefreshControls();
                }
                // A Parameter1 change only needs the checks and header refreshed, because the item
                // list stays the same. A Function change reaches RefreshCheck through
                // RefreshControls.
                if (e.PropertyName == "Parameter1")
                {
                    RefreshCheck();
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
            // The list is cleared first, so any Function not listed below ends with an empty menu
            // and nothing checked.
            _ItemViewModels.Clear();


            // 表示が必要な項目を Functionごとに設定する
            int index = 0;
            switch (DataObj.Function)
            {
                case ZMFunction.ChannelOnOff:
                case ZMFunction.EXTVolumeUpDown:
                case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                    // Items are listed unless the Function is EXTVolumeUpDown_ChannelSelect with
                    // IsVolume true, which leaves the menu empty. ChannelOnOff and EXTVolumeUpDown
                    // always pass this test.
                    if (DataObj.Function != ZMFunction.EXTVolumeUpDown_ChannelSelect || DataObj.IsVolume == false)
                    {
                        // The Index is the position in tbChKindAccessText, starting at 0.
                        // HeaderText passes this same value to GetPositionRelatedChKind.
                        foreach (string value in ContactDataObj.tbChKindAccessText)
                        {
                            MenuItemViewModel viewmodel = new MenuItemViewModel(index, value);
                            viewmodel.MenuCommand = MenuBtnSelectCmd;
                            _ItemViewModels.Add(viewmodel);

                            index++;
                        }
                    }
                    break;

                case ZMFunction.STLineSourceSelect:
                    {
                        // Items are numbered by table position from 0, so HeaderText shows index 0
                        // as "ST 1".
                        foreach (string value in ContactDataObj.tbSTChNoAccessText)
                        {
                            MenuItemViewModel viewmodel = new MenuItemViewModel(index, value);
                            viewmodel.MenuCommand = MenuBtnSelectCmd;
                            _ItemViewModels.Add(viewmodel);

                            index++;
                        }
                    }
                    break;

                case ZMFunction.MatrixAssign:
                case ZMFunction.MatrixGain:
                case ZMFunction.MatrixGain_CrosspointSelect:
                    // The same test as above applies: MatrixGain_CrosspointSelect with IsVolume
                    // true leaves the menu empty, while MatrixAssign and MatrixGain always list
                    // the items.
                    if (DataObj.Function != ZMFunction.MatrixGain_CrosspointSelect || DataObj.IsVolume == false)
                    {
                        foreach (int value in DataConst.NoEnumeration(8))
                        {
                            // The eight mono inputs take values 0 to 7, which match the header rule
                            // for values below 8.
                            MenuItemViewModel viewmodel = new MenuItemViewModel(value - 1, ChKind.MonoInput.ToStringExt() + " _" + value.ToString());
                            viewmodel.MenuCommand = MenuBtnSelectCmd;
                            _ItemViewModels.Add(viewmodel);
                        }
                        foreach (int value in DataConst.NoEnumeration(2))
                        {
                            // The stereo items follow the mono ones and store 8 + value - 1, which
                            // gives 8 and 9. This matches HeaderText, which treats 8 and up as
                            // stereo inputs.
                            MenuItemViewModel viewmodel = new MenuItemViewModel(8 + value - 1, tbStereoInput12AccessText[value - 1] + " " + value.ToString());
                            viewmodel.MenuCommand = MenuBtnSelectCmd;
                            _ItemViewModels.Add(viewmodel);
                        }
                    }
                    break;

                case ZMFunction.PresetMemoryLoad:
                    {
                        foreach (int value in DataConst.MemoryNoEnumeration())
                        {
                            // The Index is the memory number itself, not shifted, which is the
                            // value HeaderText prints.
                            MenuItemViewModel viewmodel = new MenuItemViewModel(value, DataConst.tbNoAccessKeyText[value]);
                            viewmodel.MenuCommand = MenuBtnSelectCmd;
                            _ItemViewModels.Add(viewmodel);
                        }
                    }
                    break;

                case ZMFunction.ContactClosureOutput:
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

                case ZMFunction.RemoteCommand:
                    {

                        foreach (string value in ContactDataObj.tbRemoteAccessText)
                        {
                            // Items are numbered by their position in tbRemoteAccessText, while
                            // HeaderText looks the same number up in tbControlTargetText.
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
            // Parameterを書き換えてから、通知処理を有効にする(通知処理を抑止中)
            DataObj.Parameter1 = System.Convert.ToUInt32(nParam);        // Selectionは通知処理を行う(ContactInputTerminalDataObjにて)
            base.SelectExecute(nParam);
            // LinkedItemCare is called last, after Parameter1 has been written and the base class
            // has handled the selection.
            DataObj.LinkedItemCare(DataObj.FuncIndex);
        }

        /// <summary>
        /// チェック対象を再構築する
        /// </summary>
        protected override void RefreshCheck()
        {
            // チェック対象のパラメータを決定する
            foreach (MenuItemViewModel viewmodel in base.ItemViewModels)
            {
                // Parameter1 is cast to int to compare it with Index. If nothing matches, every
                // item ends unchecked, which is always the case for an empty menu.
                if (viewmodel.Index == (int)DataObj.Parameter1)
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
