/*
 * Drives a function-selection menu button for a ZM button slot: it builds a menu of functions,
 * ticks the one stored in the data object, and writes the chosen function back. The menu differs
 * between volume and non-volume slots and gains the ChannelSelect and CrosspointSelect entries
 * when IsZM9014 is set. For EXTVolumeUpDown and MatrixGain, IsDownFunctionButton decides the Up or
 * Down header and disables the button. Selection ends by handing the previous function to
 * UpDownBtnCare. The menu is built only at construction; Function change notices refresh only the
 * check, the header and the enabled state.
 */
using System;

using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.ComponentModel;

namespace MELDARIA.M864D.ConfigCtrl
{
    public class ZMFunctionMenuBtnViewModel : MenuBtnViewModelBase
    {
        #region プロパティ

        // テキスト
        public override string HeaderText
        {
            get
            {
                // Non-volume slots holding a paired function show the Up or Down text depending on
                // IsDownFunctionButton, so MatrixGain on a down button shows the Down text; volume
                // slots always use the function's own display text.
                if ((DataObj.IsVolume == false) && (DataObj.Function == ZMFunction.EXTVolumeUpDown))
                {
                    if (DataObj.IsDownFunctionButton(ZMFunction.EXTVolumeUpDown) == false)
                    {
                        return MELDARIA.M864D.Data.Properties.Resources.CF_EXTVolumeUp;
                    }
                    else
                    {
                        return MELDARIA.M864D.Data.Properties.Resources.CF_EXTVolumeDown;
                    }
                }
                else if ((DataObj.IsVolume == false) && (DataObj.Function == ZMFunction.MatrixGain))
                {
                    if (DataObj.IsDownFunctionButton(ZMFunction.MatrixGain) == false)
                    {
                        return MELDARIA.M864D.Data.Properties.Resources.ZM_MATRIX_GAIN_Up;
                    }
                    else
                    {
                        return MELDARIA.M864D.Data.Properties.Resources.ZM_MATRIX_GAIN_Down;
                    }
                }
                else
                {
                    return DataObj.Function.ToStringExt();
                }
            }
        }

        // 有効/無効ボタンの有効/無効
        public override bool IsEnabledBtn
        {
            get
            {
                // このZMボタンの機能が上下ボタンで、既にもう一方も設定してある場合は、無効にする
                if (DataObj.IsDownFunctionButton(ZMFunction.EXTVolumeUpDown))
                {
                    return false;
                }
                if (DataObj.IsDownFunctionButton(ZMFunction.MatrixGain))
                {
                    return false;
                }

                return true;
            }
        }

        // メニューサイズ
        public override double ItemWidth
        {
            get { return 190; }
        }

        #endregion

        public ZMFunctionMenuBtnViewModel(ZMFuncDataObj objData)
            : base(objData)
        {
            try
            {
                // The menu is built before RefreshCheck, so the check has items to mark.
                InitializeFunctionMenu();
                this.RefreshCheck();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private ZMFuncDataObj DataObj
        {
            // Typed view of the base class's _data; it yields null if the data is not a
            // ZMFuncDataObj.
            get { return _data as ZMFuncDataObj; }
        }

        #region コールバック

        /// <summary>
        /// データプロパティ変更時
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);

            // The menu depends on IsVolume, IsZM9014 and the last-button test, which this handler
            // does not revisit, so a Function change refreshes only the check, the header and the
            // enabled state.
            if (e.PropertyName == "Function")
            {
                this.RefreshCheck();
            }
        }

        #endregion コールバック

        /// <summary>
        /// 反映
        /// </summary>
        public void InitializeFunctionMenu()
        {
            this._ItemViewModels.Clear();

            // 上下ボタンか
            bool bIsPair = true;
            // 最後のボタンが判定
            if (DataObj.IsLastButton(DataObj.FuncIndex))
            {
                // bIsPair is passed only to the up/down entries, so on the last button those
                // entries get false and elsewhere they get true.
                bIsPair = false;
            }

            if (DataObj.IsVolume == false)
            {
                // Each item's Index is the ZMFunction value cast to int, which RefreshCheck
                // compares with Function and SelectExecute casts back.
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.None, MELDARIA.M864D.Data.Properties.Resources.CF_None_));
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.ChannelOnOff, MELDARIA.M864D.Data.Properties.Resources.CF_ChannelOnOff_));
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.EXTVolumeUpDown, MELDARIA.M864D.Data.Properties.Resources.ZM_EXTVolumeUpDown_, null, bIsPair));
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.STLineSourceSelect, MELDARIA.M864D.Data.Properties.Resources.CF_STLineSourceSelect_));
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.MatrixAssign, MELDARIA.M864D.Data.Properties.Resources.ZM_MATRIX_ASSIGN_));
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.MatrixGain, MELDARIA.M864D.Data.Properties.Resources.ZM_MATRIX_GAIN_, null, bIsPair));
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.PresetMemoryLoad, MELDARIA.M864D.Data.Properties.Resources.CF_PresetMemoryLoad_));
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.ContactClosureOutput, MELDARIA.M864D.Data.Properties.Resources.CF_RemoteSwitchedOut_));
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.RemoteCommand, MELDARIA.M864D.Data.Properties.Resources.CF_RemoteCommand_));

                // The extra entries depend on IsZM9014 as it reads when the menu is built.
                if (DataObj.IsZM9014)
                {
                    this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.EXTVolumeUpDown_ChannelSelect, MELDARIA.M864D.Data.Properties.Resources.ZM_EXTVolumeUpDown + " CS(_H)"));
                    this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.MatrixGain_CrosspointSelect, MELDARIA.M864D.Data.Properties.Resources.ZM_MATRIX_GAIN + " CS(_E)"));
                }
            }
            else
            {
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.None, MELDARIA.M864D.Data.Properties.Resources.CF_None_));
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.EXTVolumeUpDown, MELDARIA.M864D.Data.Properties.Resources.ZM_EXTVolumeUpDown_, null, bIsPair));
                // In volume slots MatrixGain uses the two-argument form, so only EXTVolumeUpDown
                // receives bIsPair here.
                this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.MatrixGain, MELDARIA.M864D.Data.Properties.Resources.ZM_MATRIX_GAIN_));

                if (DataObj.IsZM9014)
                {
                    this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.EXTVolumeUpDown_ChannelSelect, MELDARIA.M864D.Data.Properties.Resources.ZM_EXTVolumeUpDown + " CS(_H)"));
                    this._ItemViewModels.Add(new MenuItemViewModel((int)ZMFunction.MatrixGain_CrosspointSelect, MELDARIA.M864D.Data.Properties.Resources.ZM_MATRIX_GAIN + " CS(_E)"));
                }
            }

            // Commands are wired after both branches, so every entry, including the optional ones,
            // uses the same select command.
            foreach (MenuItemViewModel itemModel in this._ItemViewModels)
            {
                itemModel.MenuCommand = this.MenuBtnSelectCmd;
            }

            OnPropertyChanged("ItemViewModels");
        }

        public override void SelectExecute(int nParam)
        {
            ZMFunction oldFunction = DataObj.Function;      // 選択前のFunctionを保持
            DataObj.Function = (ZMFunction)nParam;

            // UpDownBtnCare runs after the base call and receives the saved old function, while
            // the new one is already stored in Function.
            base.SelectExecute(nParam);

            // 上下ボタン対応
            DataObj.UpDownBtnCare(DataObj.FuncIndex, oldFunction);
        }

        // チェック更新
        protected override void RefreshCheck()
        {
            foreach (MenuItemViewModel itemModel in this.ItemViewModels)
            {
                // A Function that has no entry in this menu, such as ChannelOnOff on a volume
                // slot, leaves every item unchecked.
                if (itemModel.Index == (int)DataObj.Function)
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
            // IsEnabledBtn depends on Function through IsDownFunctionButton, so it is announced
            // together with the header.
            OnPropertyChanged("IsEnabledBtn");
        }
    }
}
