/*
 * View model for one ZM function slot. It wraps a ZMFuncDataObj together with a separate
 * NameDataObj for the slot's name. It creates on demand function, parameter-1 and parameter-2
 * menu-button view models over the same function object, and disposes them when it is disposed
 * itself. The titles and visibility of the two parameter menus follow Function; for the two
 * ..._Select functions they also follow IsVolume. When the function object reports a Function
 * change, the override re-announces both visibility flags and both titles before handing the event
 * to the base handler.
 */
using System;
using System.Windows.Media;

using MELDARIA.M864D.Data;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.PartsCtrl.Properties;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ZM Assign ViewModel
    /// </summary>
    public class ZMAssignViewModel : DataViewModelBase
    {
        /// <summary>
        /// ファンクションメニューボタンのViewModel
        /// </summary>
        private ZMFunctionMenuBtnViewModel _FunctionMenuViewModel;

        /// <summary>
        /// パラメータ1メニューボタンのViewModel
        /// </summary>
        private ZMParameter1MenuBtnViewModel _Parameter1MenuViewModel;

        /// <summary>
        /// パラメータ2メニューボタンのViewModel
        /// </summary>
        private ZMParameter2MenuBtnViewModel _Parameter2MenuViewModel;

        /// <summary>
        /// ZM Assign ViewModel コンストラクタ
        /// </summary>
        public ZMAssignViewModel(ZMFuncDataObj objData, NameDataObj objName)
            : base(objData)
        {
            try
            {
                // The name object is kept separate from the function data. NameText reads and
                // writes only this object.
                this.NameObj = objName;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Dispose処理
        /// </summary>
        protected override void OnDispose(bool bDisposing)
        {
            // Children are disposed only on an explicit dispose, when bDisposing is true, and only
            // if they were created. base.OnDispose runs in every case.
            if (!this._IsDisposed)
            {
                if (bDisposing)
                { // 追加したVMは自身でDispose
                    if (this._FunctionMenuViewModel != null)
                    {
                        this._FunctionMenuViewModel.Dispose();
                        this._FunctionMenuViewModel = null;
                    }
                    if (this._Parameter1MenuViewModel != null)
                    {
                        this._Parameter1MenuViewModel.Dispose();
                        this._Parameter1MenuViewModel = null;
                    }
                    if (this._Parameter2MenuViewModel != null)
                    {
                        this._Parameter2MenuViewModel.Dispose();
                        this._Parameter2MenuViewModel = null;
                    }
                }
            }
            // The base runs after the children are disposed, so they are released while this
            // object's data is still in place.
            base.OnDispose(bDisposing);
        }

        #region プロパティ

        /// <summary>
        /// ファンクション番号文字列取得
        /// </summary>
        public string FuncNoText
        {
            get
            {
                // FuncIndex counts from 0 and is shown plus one, so 0 shows "1" and 7 shows "8".
                // Index 8 is the one exception: it shows "1" instead of "9".
                if (this.DataObj.FuncIndex == 8)
                {
                    return "1";
                }
                return (this.DataObj.FuncIndex + 1).ToString();
            }
        }

        /// <summary>
        /// ZMファンクション DataObject 取得
        /// </summary>
        public ZMFuncDataObj DataObj
        {
            get { return (this._data as ZMFuncDataObj); }
        }

        /// <summary>
        /// 名称 DataObject 取得
        /// </summary>
        private NameDataObj NameObj { get; set; }

        /// <summary>
        /// パラメータ1タイトル
        /// </summary>
        public string Param1TitleText
        {
            get
            {
                // Each title returned here matches IsParameter1Visible. A case that breaks, or a
                // function that is not listed such as None or RemoteCommand, returns an empty
                // string, and the menu is hidden in those same cases.
                switch (this.DataObj.Function)
                {
                    case ZMFunction.ChannelOnOff:
                    case ZMFunction.EXTVolumeUpDown:
                    case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                        // This is true for ChannelOnOff and EXTVolumeUpDown whatever IsVolume is.
                        // For EXTVolumeUpDown_ChannelSelect it is true only while IsVolume is
                        // false.
                        if ((this.DataObj.Function != ZMFunction.EXTVolumeUpDown_ChannelSelect) || (!this.DataObj.IsVolume))
                        {
                            return Properties.Resources.ZM_TITLE_ChKind;
                        }
                        break;
                    // ST line source select, preset load and contact output each have a single,
                    // fixed first title.
                    case ZMFunction.STLineSourceSelect:
                        return Properties.Resources.ZM_TITLE_ChannelNo;
                    case ZMFunction.MatrixAssign:
                    case ZMFunction.MatrixGain:
                    case ZMFunction.MatrixGain_CrosspointSelect:
                        // This is the same IsVolume rule as above, applied to the matrix functions
                        // and MatrixGain_CrosspointSelect.
                        if ((this.DataObj.Function != ZMFunction.MatrixGain_CrosspointSelect) || (!this.DataObj.IsVolume))
                        {
                            return Properties.Resources.ZM_TITLE_InputCh;
                        }
                        break;
                    case ZMFunction.PresetMemoryLoad:
                        return Properties.Resources.ZM_TITLE_PresetNo;
                    case ZMFunction.ContactClosureOutput:
                        return Properties.Resources.ZM_TITLE_ContactOutNo;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// パラメータ2タイトル
        /// </summary>
        public string Param2TitleText
        {
            get
            {
                // For the second title, PresetMemoryLoad and ContactClosureOutput fall through to
                // empty, while RemoteCommand gets only a second title. This matches
                // IsParameter2Visible.
                switch (this.DataObj.Function)
                {
                    case ZMFunction.ChannelOnOff:
                    case ZMFunction.EXTVolumeUpDown:
                    case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                        if ((this.DataObj.Function != ZMFunction.EXTVolumeUpDown_ChannelSelect) || (!this.DataObj.IsVolume))
                        {
                            return Properties.Resources.ZM_TITLE_ChannelNo;
                        }
                        break;
                    case ZMFunction.STLineSourceSelect:
                        return Properties.Resources.ZM_TITLE_SourceNo;
                    case ZMFunction.MatrixAssign:
                    case ZMFunction.MatrixGain:
                    case ZMFunction.MatrixGain_CrosspointSelect:
                        if ((this.DataObj.Function != ZMFunction.MatrixGain_CrosspointSelect) || (!this.DataObj.IsVolume))
                        {
                            return Properties.Resources.ZM_TITLE_OutputCh;
                        }
                        break;
                    case ZMFunction.RemoteCommand:
                        return Properties.Resources.ZM_TITLE_CommandNo;
                }
                return string.Empty;
            }
        }

        #region Setting Item

        /// <summary>
        /// NameText
        /// </summary>
        public string NameText
        {
            // The name is read from and written to the name object, not the function data object.
            get { return this.NameObj.NameText; }
            set { this.NameObj.NameText = value; }
        }

        /// <summary>
        /// Function ファンクションメニューボタンのViewModelへのアクセス
        /// </summary>
        public ZMFunctionMenuBtnViewModel FunctionMenuViewModel
        {
            get
            {
                if (this._FunctionMenuViewModel == null)
                {
                    // Each child is created on first access and reused, and all of them work on
                    // this slot's ZMFuncDataObj. OnDispose releases whichever ones exist.
                    this._FunctionMenuViewModel =
                        new ZMFunctionMenuBtnViewModel(this.DataObj);
                }
                return this._FunctionMenuViewModel;
            }
        }

        /// <summary>
        /// Parameter1 パラメータ1メニューボタンのViewModelへのアクセス
        /// </summary>
        public ZMParameter1MenuBtnViewModel Parameter1MenuViewModel
        {
            get
            {
                if (this._Parameter1MenuViewModel == null)
                {
                    this._Parameter1MenuViewModel =
                        new ZMParameter1MenuBtnViewModel(this.DataObj);
                }
                return this._Parameter1MenuViewModel;
            }
        }

        /// <summary>
        /// Parameter2 パラメータ2メニューボタンのViewModelへのアクセス
        /// </summary>
        public ZMParameter2MenuBtnViewModel Parameter2MenuViewModel
        {
            get
            {
                if (this._Parameter2MenuViewModel == null)
                {
                    this._Parameter2MenuViewModel =
                        new ZMParameter2MenuBtnViewModel(this.DataObj);
                }
                return this._Parameter2MenuViewModel;
            }
        }
        /// <summary>
        /// パラメータ1ビジブル
        /// </summary>
        public bool IsParameter1Visible
        {
            get
            {
                // None and RemoteCommand hide parameter 1, and the two select functions hide it
                // while IsVolume is true. Every other value, including any not listed here, shows
                // it.
                switch (this.DataObj.Function)
                {
                    case ZMFunction.None:
                    case ZMFunction.RemoteCommand:
                        return false;
                    case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                    case ZMFunction.MatrixGain_CrosspointSelect:
                        if (this.DataObj.IsVolume)
                        { return false; }
                        else
                        { return true; }
                    default:
                        return true;
                }
            }
        }
        /// <summary>
        /// パラメータ2ビジブル
        /// </summary>
        public bool IsParameter2Visible
        {
            get
            {
                switch (this.DataObj.Function)
                {
                    case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                    case ZMFunction.MatrixGain_CrosspointSelect:
                        // This is the same IsVolume rule as for parameter 1. With IsVolume false,
                        // the select functions show both parameters.
                        if (this.DataObj.IsVolume)
                        { return false; }
                        else
                        { return true; }
                    // Only the listed functions show parameter 2. The default hides it for None,
                    // PresetMemoryLoad, ContactClosureOutput and any other value.
                    case ZMFunction.ChannelOnOff:
                    case ZMFunction.EXTVolumeUpDown:
                    case ZMFunction.STLineSourceSelect:
                    case ZMFunction.MatrixAssign:
                    case ZMFunction.MatrixGain:
                    case ZMFunction.RemoteCommand:
                        return true;
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// バックグラウンド
        /// </summary>
        public System.Windows.Media.Brush BackGroundBrush
        {
            get
            {
                // Index 1, shown as "2", gets Free_Gray_Stop_Brush, and index 0, shown as "1",
                // gets 2012C_DarkGrayBrush. Even displayed numbers therefore get the same brush
                // that ContactAssignViewModel gives to even contact numbers.
                if ((this.DataObj.FuncIndex % 2) == 1)
                {
                    return System.Windows.Application.Current.MainWindow.FindResource("Free_Gray_Stop_Brush") as System.Windows.Media.Brush;
                }
                else
                {
                    return System.Windows.Application.Current.MainWindow.FindResource("2012C_DarkGrayBrush") as System.Windows.Media.Brush;
                }
            }
        }
        #endregion

        #endregion

        #region メソッド

        /// <summary>
        /// コントロール系プロパティを再度更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // The titles and visibility depend on Function, so all four are re-announced when
                // it changes. Every property name still reaches the base handler.
                if (e.PropertyName == "Function")
                {
                    this.OnPropertyChanged("IsParameter1Visible");
                    this.OnPropertyChanged("IsParameter2Visible");
                    this.OnPropertyChanged("Param1TitleText");
                    this.OnPropertyChanged("Param2TitleText");
                }

                // 同じプロパティ更新ハンドラを呼ぶ
                base.DataModel_NotifyPropertyChanged(sender, e);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so whoever raised the event never sees
                // them.
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion
    }
}
