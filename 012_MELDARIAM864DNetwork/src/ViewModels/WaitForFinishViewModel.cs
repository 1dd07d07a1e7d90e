using Livet;
using Livet.Messaging.Windows;

namespace MELDARIA.M864D.Network.ViewModels
{
    /// <summary>
    /// 処理中ダイアログのビューモデル
    /// ConnectSettingDlgが"ShowProgress"で表示し、CloseDialogの"Close"メッセージで閉じる
    /// </summary>
    public class WaitForFinishViewModel : ViewModel
    {
        string _message;

        //--------------------------------------------------------------------
        // <summary>
        // 表示メッセージ
        // </summary>
        //--------------------------------------------------------------------
        public string Message
        {
            get { return _message; }
            set
            {
                // Raising the change lets a dialog that is already open show the new text.
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        //--------------------------------------------------------------------
        // <summary>
        // ダイアログを閉じる（表示中のダイアログが無い場合は何もしない）
        // </summary>
        //--------------------------------------------------------------------
        public void CloseDialog()
        {
            // Sent without waiting. The "Close" key must match the message key the dialog listens
            // for.
            this.Messenger.RaiseAsync(new WindowActionMessage(WindowAction.Close, "Close"));
        }
    }
}
