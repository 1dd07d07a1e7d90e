/*
 * Backs the menu's bindings. It reads and changes the visibility and floating state of the
 * Contents view and the PopupSub view, which are held by the shared ViewSettings singleton. It
 * also reports the auto-connect status and the protection level of whichever box is the current
 * target. Two outside objects feed it through PropertyChanged subscriptions: the auto-connect
 * status given at construction and the target box swapped in by SetTargetBoxProtectionLevel. Their
 * changes are re-raised under this class's own property names so the menu bindings refresh.
 */
using System;
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MainWindowComponents
{
    /// <summary>
    /// メニューViewModelクラス
    /// </summary>
    public class MenuViewModel : ViewModelBase
    {
        /// <summary>
        /// メニューViewModelクラスコンストラクタ
        /// </summary>
        /// <param name="objAutoConnectData">オートコネクトState情報</param>
        public MenuViewModel(IStatusNotifyDataObj objAutoConnectData)
        {
            try
            {
                AutoConnectDataObj = objAutoConnectData;
                //Stateメッセージ変更通知ハンドラ登録
                if (AutoConnectDataObj != null)
                {
                    // The handler is subscribed only when the argument is non-null. With a null
                    // argument no notification arrives, and IsAutoConnect needs a non-null object
                    // to be read.
                    AutoConnectDataObj.PropertyChanged += AutoConnectDataObj_PropertyChanged;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// オートコネクトState情報
        /// </summary>
        private IStatusNotifyDataObj AutoConnectDataObj { get; set; }
        /// <summary>
        /// Contents表示Stateデータ参照プロパティ
        /// </summary>
        private ViewStateDataObj ContentsStateObj
        {
            get
            {
                // The state object is fetched from ViewSettings on every access instead of being
                // cached, so reads and writes go to whatever object the singleton holds at that
                // moment.
                return ViewSettings.Instance.GetViewStateData(ManagedViewKind.Contents);
            }
        }
        /// <summary>
        /// PopupSub表示Stateデータ参照プロパティ
        /// </summary>
        private ViewStateDataObj PopupSubStateObj
        {
            get
            {
                return ViewSettings.Instance.GetViewStateData(ManagedViewKind.PopupSub);
            }
        }
        /// <summary>
        /// Contents表示Floatingフラグプロパティ
        /// </summary>
        public bool IsContentsViewFloating
        {
            get
            {
                return ContentsStateObj.IsFloating;
            }
            set
            {
                ContentsStateObj.IsFloating = value;
                OnPropertyChanged("IsContentsViewFloating");
                // The display string is derived from the flag, so its notification is raised
                // together with the flag's.
                OnPropertyChanged("ContentsViewFloatingString");
            }
        }
        /// <summary>
        /// Contents表示Floatingフラグ文字列表示プロパティ
        /// </summary>
        public string ContentsViewFloatingString
        {
            get
            {
                if (IsContentsViewFloating)
                {
                    return "Floating";
                }
                else
                {
                    return "Docking";
                }
            }
        }
        /// <summary>
        /// Contents表示可視フラグプロパティ
        /// </summary>
        public bool IsContentsViewVisible
        {
            get
            {
                return ContentsStateObj.Visible;
            }
            set
            {
                //ContentsViewが不可視の場合、PopupSubViewが不可視にできない。
                if ((!value) && (!IsPopupSubViewEnable))
                {
                    // Keeps at least one of the two views shown: hiding Contents while PopupSub is
                    // disabled first enables PopupSub. That nested set passes true, so the
                    // PopupSub setter's own guard does not fire and the two setters do not call
                    // each other in a loop.
                    IsPopupSubViewEnable = true;
                }
                ContentsStateObj.Visible = value;
                OnPropertyChanged("IsContentsViewVisible");
                OnPropertyChanged("ContentsViewVisibleString");
            }
        }
        /// <summary>
        /// Contents表示可視フラグ文字列表示プロパティ
        /// </summary>
        public string ContentsViewVisibleString
        {
            get
            {
                if (IsContentsViewVisible)
                {
                    return "Show";
                }
                else
                {
                    return "Hide";
                }
            }
        }
        /// <summary>
        /// PopupSub表示可能フラグプロパティ
        /// </summary>
        public bool IsPopupSubViewEnable
        {
            get
            {
                return PopupSubStateObj.Visible;
            }
            set
            {
                //PopupSubViewを無効にするとき、ContentsViewを表示にする。
                if ((!value) && (!IsContentsViewVisible))
                {
                    // This mirrors the Contents setter. For example, with Contents hidden, setting
                    // PopupSub to false first shows Contents, so the result is Contents true and
                    // PopupSub false.
                    IsContentsViewVisible = true;
                }
                PopupSubStateObj.Visible = value;
                OnPropertyChanged("IsPopupSubViewEnable");
                OnPropertyChanged("PopupSubViewEnableString");
            }
        }
        /// <summary>
        /// PopupSub表示可能フラグ文字列表示プロパティ
        /// </summary>
        public string PopupSubViewEnableString
        {
            get
            {
                if (IsPopupSubViewEnable)
                {
                    return "Enable";
                }
                else
                {
                    return "Disable";
                }
            }
        }
        /// <summary>
        /// オートコネクト設定プロパティ
        /// </summary>
        public bool IsAutoConnect
        {
            get
            {
                // The value is read straight from the status object each time, and its change
                // notice arrives through AutoConnectDataObj_PropertyChanged.
                return AutoConnectDataObj.IsStatusOn;
            }
        }
        /// <summary>
        /// プロテクションレベルプロパティ
        /// </summary>
        public ProtectionLevel ProtectionLevel
        {
            get
            {
                // With no target box selected, the level shown falls back to None (unprotected).
                if (TargetDataObj != null)
                {
                    return TargetDataObj.ProtectionLevel;
                }
                else
                {
                    return ProtectionLevel.None;
                }
            }
        }
        /// <summary>
        /// Target情報
        /// </summary>
        private IBoxDataObjBase TargetDataObj { get; set; }
        /// <summary>
        /// オートコネクトState情報プロパティ変更通知ハンドラ
        /// </summary>
        /// <param name="sender">イベント元</param>
        /// <param name="e">イベント引数</param>
        private void AutoConnectDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                //Stateプロパティ変更
                if (e.PropertyName == "IsStatusOn")
                {
                    //Stateメッセージのプロパティ変更通知
                    OnPropertyChanged("IsAutoConnect");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so an exception here does not propagate back
                // into the object raising the event.
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// Target情報プロパティ変更通知ハンドラ
        /// </summary>
        /// <param name="sender">イベント元</param>
        /// <param name="e">イベント引数</param>
        private void TargetDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "ProtectionLevel")
                {
                    // Only a ProtectionLevel change on the target matters here, and it is
                    // re-raised under this class's property of the same name.
                    OnPropertyChanged("ProtectionLevel");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// 操作対象のボックスのプロテクション状態を設定する
        /// </summary>
        /// <param name="objData">ボックス情報</param>
        public void SetTargetBoxProtectionLevel(IBoxDataObjBase objData)
        {
            //プロパティ変更通知ハンドラの解除
            if (TargetDataObj != null)
            {
                // Unsubscribing before the target is replaced stops the old box's changes from
                // still raising ProtectionLevel here. Passing the same box twice leaves just one
                // subscription.
                TargetDataObj.PropertyChanged -= TargetDataObj_PropertyChanged;
            }
            //プロパティ登録
            TargetDataObj = objData;
            // This is raised after the assignment so bindings read the new box's level, or None
            // when null was passed.
            OnPropertyChanged("ProtectionLevel");
            //プロパティ変更通知ハンドラの登録
            if (TargetDataObj != null)
            {
                // A null objData leaves no subscription, so nothing is watched until a box is set
                // again.
                TargetDataObj.PropertyChanged += TargetDataObj_PropertyChanged;
            }
        }
    }
}
