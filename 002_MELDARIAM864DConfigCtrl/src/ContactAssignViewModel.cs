/*
 * View model for one contact terminal row. It wraps a ContactTerminalDataObjBase and exposes the
 * contact number, a colour for input or output, and a background that alternates by row. It also
 * builds five menu-button view models on demand, all sharing the same data object. The owner
 * passes in two delegates: the function menu gets the ext-volume up/down one, and the position and
 * selection menus share the linked-item one. The parameter, control, position and selection menus
 * are shown or hidden by DataObj.Function. When the data object reports a Function change, the
 * override re-announces those four flags before handing the event to the base handler.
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
    /// Contact Assign ViewModel
    /// </summary>
    public class ContactAssignViewModel : DataViewModelBase
    {
        /// <summary>
        /// デリゲート　ExtチャンネルボリュームDown⇔Up相互関係監視
        /// </summary>
        System.Action<int, bool> _dlgExtVolUpDownCare;
        /// <summary>
        /// デリゲート　選択項目と連動項目とのdata監視
        /// </summary>
        System.Action<int> _dlgLinkedItemCare;

        /// <summary>
        /// ファンクションメニューボタンのViewModel
        /// </summary>
        private FunctionMenuBtnViewModel _FunctionMenuViewModel;

        /// <summary>
        /// パラメータメニューボタンのViewModel
        /// </summary>
        private ParameterMenuBtnViewModel _ParameterMenuViewModel;

        /// <summary>
        /// コントロールメニューボタンのViewModel
        /// </summary>
        private ControlMenuBtnViewModel _ControlMenuViewModel;

        /// <summary>
        /// ポジションメニューボタンのViewModel
        /// </summary>
        private PositionMenuBtnViewModel _PositionMenuViewModel;

        /// <summary>
        /// セレクションメニューボタンのViewModel
        /// </summary>
        private SelectionMenuBtnViewModel _SelectionMenuViewModel;

        /// <summary>
        /// Contact Assign ViewModel コンストラクタ
        /// </summary>
        public ContactAssignViewModel(
            ContactTerminalDataObjBase objData,
            System.Action<int, bool> dlgExtVolUpDownCare,
            System.Action<int> dlgLinkedItemCare)
            : base(objData)
        {
            // The delegates are stored without a null check. Each child menu view model receives
            // them as they are, at the moment it is first created.
            try
            {
                this._dlgExtVolUpDownCare = dlgExtVolUpDownCare;
                this._dlgLinkedItemCare = dlgLinkedItemCare;
            }
            catch (Exception ex)
            {
                // Construction errors are logged here and then passed on to the caller.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ

        /// <summary>
        /// Contact DataObject 取得
        /// </summary>
        public ContactTerminalDataObjBase DataObj
        {
            // Every other property reads the data through this cast of the base class's _data
            // field.
            get { return this._data as ContactTerminalDataObjBase; }
        }

        /// <summary>
        /// コンタクト番号文字列取得
        /// </summary>
        public string ContactNoText
        {
            // The number is shown exactly as stored, with no offset added.
            get { return (this.DataObj.ContactNo.ToString()); }
        }

        /// <summary>
        /// コンタクト番号フォアグラウンド
        /// </summary>
        public System.Windows.Media.Brush ContactNoBrush
        {
            // ColorAttribute picks the foreground from whether this contact is an output.
            get { return ColorAttribute.GetContactInOutColorAttribute(this.DataObj.IsOutput); }
        }

        #region Setting Item

        /// <summary>
        /// ファンクションメニューボタンのViewModelへのアクセス
        /// </summary>
        public FunctionMenuBtnViewModel FunctionMenuViewModel
        {
            get
            {
                // Each child is created on first access, usually by binding, and then reused, so
                // its menu state lasts as long as this view model. Only the function menu receives
                // the ext-volume up/down delegate.
                if (this._FunctionMenuViewModel == null)
                {
                    this._FunctionMenuViewModel =
                        new FunctionMenuBtnViewModel(this.DataObj, this._dlgExtVolUpDownCare);
                }
                return this._FunctionMenuViewModel;
            }
        }

        /// <summary>
        /// パラメータメニューボタンのViewModelへのアクセス
        /// </summary>
        public ParameterMenuBtnViewModel ParameterMenuViewModel
        {
            get
            {
                if (this._ParameterMenuViewModel == null)
                {
                    // The parameter and control menus get only the data object and no delegate.
                    this._ParameterMenuViewModel = new ParameterMenuBtnViewModel(this.DataObj);
                }
                return this._ParameterMenuViewModel;
            }
        }

        /// <summary>
        /// コントロールメニューボタンのViewModelへのアクセス
        /// </summary>
        public ControlMenuBtnViewModel ControlMenuViewModel
        {
            get
            {
                if (this._ControlMenuViewModel == null)
                {
                    this._ControlMenuViewModel = 
                        new ControlMenuBtnViewModel(this.DataObj);
                }
                return this._ControlMenuViewModel;
            }
        }

        /// <summary>
        /// ポジションメニューボタンのViewModelへのアクセス
        /// </summary>
        public PositionMenuBtnViewModel PositionMenuViewModel
        {
            get
            {
                if (this._PositionMenuViewModel == null)
                {
                    // The position and selection menus share the linked-item delegate.
                    // PositionMenuBtnViewModel calls it with the contact number once a selection
                    // is stored.
                    this._PositionMenuViewModel =
                        new PositionMenuBtnViewModel(this.DataObj, this._dlgLinkedItemCare);
                }
                return this._PositionMenuViewModel;
            }
        }

        /// <summary>
        /// セレクションメニューボタンのViewModelへのアクセス
        /// </summary>
        public SelectionMenuBtnViewModel SelectionMenuViewModel
        {
            get
            {
                if (this._SelectionMenuViewModel == null)
                {
                    this._SelectionMenuViewModel =
                        new SelectionMenuBtnViewModel(this.DataObj, this._dlgLinkedItemCare);
                }
                return this._SelectionMenuViewModel;
            }
        }

        /// <summary>
        /// パラメータ
        /// </summary>
        public bool IsParameterVisible
        {
            get
            {
                // These four visibility switches decide which menu buttons a function shows. They
                // must stay in step with the notifications raised when Function changes.
                // IF_ChannelOnOff shows control, position and selection together.
                switch (this.DataObj.Function)
                {
                    // Six functions, three input and three output, show the parameter menu.
                    // IF_ChannelOnOff and every other function fall to the default case and hide
                    // it.
                    case ContactFunction.IF_STLineSourceSelect:
                    case ContactFunction.IF_PresetMemoryLoad:
                    case ContactFunction.IF_RemoteCommand:
                    case ContactFunction.OF_STLineSourceSelect:
                    case ContactFunction.OF_PresetMemoryLoad:
                    case ContactFunction.OF_RemoteSwitchedOut:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// コントロール
        /// </summary>
        public bool IsControlVisible
        {
            get
            {
                switch (this.DataObj.Function)
                {
                    // The control menu is shown only for these three functions.
                    case ContactFunction.IF_ChannelOnOff:
                    case ContactFunction.OF_Break:
                    case ContactFunction.OF_Make:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// ポジション
        /// </summary>
        public bool IsPositionVisible
        {
            get
            {
                switch (this.DataObj.Function)
                {
                    // This is the same set of functions PositionMenuBtnViewModel.RefreshControls
                    // uses to fill its items. So whenever the position menu is visible, it has
                    // entries.
                    case ContactFunction.IF_ChannelOnOff:
                    case ContactFunction.IF_EXTVolumeUpDown:
                    case ContactFunction.OF_ChannelOnOff:
                    case ContactFunction.OF_FaderTally:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// セレクション
        /// </summary>
        public bool IsSelectionVisible
        {
            get
            {
                switch (this.DataObj.Function)
                {
                    // The selection menu uses the position set plus ST line source select for both
                    // input and output.
                    case ContactFunction.IF_ChannelOnOff:
                    case ContactFunction.IF_EXTVolumeUpDown:
                    case ContactFunction.IF_STLineSourceSelect:
                    case ContactFunction.OF_ChannelOnOff:
                    case ContactFunction.OF_FaderTally:
                    case ContactFunction.OF_STLineSourceSelect:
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
                // Rows alternate by the parity of the contact number. Contact 4 gives 4 % 2 = 0
                // and gets Free_Gray_Stop_Brush; contact 3 gives 1 and gets 2012C_DarkGrayBrush.
                // The lookup goes through Application.Current.MainWindow on every read.
                if ((this.DataObj.ContactNo % 2) == 0)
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
                // The four visibility flags depend only on Function, so they are re-announced only
                // for that property name. Every name still reaches the base handler below.
                if (e.PropertyName == "Function")
                {
                    this.OnPropertyChanged("IsParameterVisible");
                    this.OnPropertyChanged("IsControlVisible");
                    this.OnPropertyChanged("IsPositionVisible");
                    this.OnPropertyChanged("IsSelectionVisible");
                }

                // 同じプロパティ更新ハンドラを呼ぶ
                base.DataModel_NotifyPropertyChanged(sender, e);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failure here does not reach whoever
                // raised the data object's event.
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion
    }
}
