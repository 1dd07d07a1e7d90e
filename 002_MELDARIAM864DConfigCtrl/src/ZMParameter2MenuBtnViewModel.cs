using System.ComponentModel;
using System.Linq;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// Parameter2用メニューボタンのViewModel
    /// </summary>
    public class ZMParameter2MenuBtnViewModel : MenuBtnViewModelBase
    {
        /// <summary>
        /// DataObj
        /// </summary>
        private ZMFuncDataObj DataObj { get { return _data as ZMFuncDataObj; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">対象とするDataObj</param>
        public ZMParameter2MenuBtnViewModel(ZMFuncDataObj objData)
            : base(objData)
        {
            try
            {
                // メニュー項目を構築する
                RefreshControls();
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ

        public override string HeaderText
        {
            get
            {
                switch (DataObj.Function)
                {
                    case ZMFunction.STLineSourceSelect:
                        // ソースはA～C
                        if (DataObj.Parameter2 < ContactDataObj.tbLineSourceText.Length)
                        {
                            // The check against the table length means a stored index beyond the
                            // table gives an empty header instead of throwing.
                            return ContactDataObj.tbLineSourceText[DataObj.Parameter2];
                        }
                        return string.Empty;

                    case ZMFunction.ChannelOnOff:
                    case ZMFunction.EXTVolumeUpDown:
                    case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                    case ZMFunction.MatrixAssign:
                    case ZMFunction.MatrixGain:
                    case ZMFunction.MatrixGain_CrosspointSelect:
                    case ZMFunction.RemoteCommand:
                        // 0始まりの番号を1始まりで表示
                        return (DataObj.Parameter2 + 1).ToString();
                }
                return string.Empty;
            }
        }

        public override bool IsEnabledBtn
        {
            get
            {
                // 上下ボタンの下側はParameter1と同じく操作不可
                if (DataObj.IsDownFunctionButton(ZMFunction.EXTVolumeUpDown) ||
                    DataObj.IsDownFunctionButton(ZMFunction.MatrixGain))
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region Public Functions(Override)

        /// <summary>
        /// ビジネスクラス側でプロパティが変更されたときに呼び出される
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Base handling runs first. The list is rebuilt on a Function or Parameter1 change
                // because together they decide how many items exist.
                base.DataModel_NotifyPropertyChanged(sender, e);

                // チャンネル数はParameter1のチャンネル種別で変わる
                if (e.PropertyName == "Function" || e.PropertyName == "Parameter1")
                {
                    RefreshControls();
                }
                if (e.PropertyName == "Parameter2")
                {
                    RefreshCheck();
                }
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// メニュー項目選択
        /// </summary>
        public override void SelectExecute(int nParam)
        {
            // Parameter2 is stored first so that the base selection handling and LinkedItemCare
            // both see the new value.
            DataObj.Parameter2 = System.Convert.ToUInt32(nParam);
            base.SelectExecute(nParam);
            DataObj.LinkedItemCare(DataObj.FuncIndex);
        }

        /// <summary>
        /// チェック対象を再構築する
        /// </summary>
        protected override void RefreshCheck()
        {
            foreach (MenuItemViewModel viewmodel in base.ItemViewModels)
            {
                // Only the item whose Index equals Parameter2 is checked. If no item matches, none
                // is checked.
                viewmodel.IsChecked = (viewmodel.Index == (int)DataObj.Parameter2);
            }

            // The header text and button state depend on Parameter2 and Function, so both are
            // raised again whenever the checks change.
            OnPropertyChanged("HeaderText");
            OnPropertyChanged("IsEnabledBtn");
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// メニュー項目を更新する
        /// </summary>
        private void RefreshControls()
        {
            // Items are rebuilt from scratch. A function not listed below leaves the menu empty.
            _ItemViewModels.Clear();

            int nCount = 0;
            switch (DataObj.Function)
            {
                case ZMFunction.STLineSourceSelect:
                    {
                        int index = 0;
                        foreach (string value in ContactDataObj.tbLineSourceAccessText)
                        {
                            AddItem(index, value);
                            index++;
                        }
                    }
                    break;

                case ZMFunction.ChannelOnOff:
                case ZMFunction.EXTVolumeUpDown:
                case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                    // ボリューム位置のチャンネル選択は項目なし
                    if (DataObj.Function != ZMFunction.EXTVolumeUpDown_ChannelSelect || DataObj.IsVolume == false)
                    {
                        // The channel count follows the channel kind tied to the position held in
                        // Parameter1.
                        ChKind kind = ContactDataObj.GetPositionRelatedChKind((int)DataObj.Parameter1);
                        nCount = ChannelInfo.ChannelInfoEnumeration(kind).Count();
                    }
                    break;

                case ZMFunction.MatrixAssign:
                case ZMFunction.MatrixGain:
                case ZMFunction.MatrixGain_CrosspointSelect:
                    if (DataObj.Function != ZMFunction.MatrixGain_CrosspointSelect || DataObj.IsVolume == false)
                    {
                        nCount = ChannelInfo.ChannelInfoEnumeration(ChKind.Matrix).Count();
                    }
                    break;

                case ZMFunction.RemoteCommand:
                    // 外部コマンドは32個
                    nCount = 32;
                    break;
            }

            // NoEnumeration yields numbers from 1, which are stored as indexes from 0 to match
            // Parameter2; for example, RemoteCommand adds indexes 0 to 31. With a count of 0, as
            // for STLineSourceSelect, nothing is added here.
            foreach (int value in DataConst.NoEnumeration(nCount))
            {
                // 表示のため1カウント下げておく
                AddItem(value - 1, DataConst.tbNoAccessKeyText[value]);
            }

            RefreshCheck();

            OnPropertyChanged("ItemViewModels");
        }

        /// <summary>
        /// メニュー項目を追加する
        /// </summary>
        private void AddItem(int nIndex, string strText)
        {
            // Each item shares the button's select command.
            MenuItemViewModel viewmodel = new MenuItemViewModel(nIndex, strText);
            viewmodel.MenuCommand = MenuBtnSelectCmd;
            _ItemViewModels.Add(viewmodel);
        }

        #endregion
    }
}
