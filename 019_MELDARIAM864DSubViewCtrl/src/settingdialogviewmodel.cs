/*
 * View model for a setting dialog wrapping an ISettingViewModel content. The OK button's enabled
 * state and its action both defer to the content; after the action, the dialog asks its window to
 * close through RequestClose. With no content, OK is always enabled and only closes the dialog.
 */
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.SubViewCtrl
{
    public class SettingDialogViewModel : SettingViewModelBase
    {
        private ICommand _OKCommand;
        /// <summary>
        /// SettingDilog の ViewModel クラス
        /// </summary>
        /// <param name="vmContent">SettingDialog に SettingWindow を表示する SettingViewModel のサブクラスのインスタンス</param>
        public SettingDialogViewModel(ISettingViewModel vmContent)
            : base(vmContent)
        {
        }

        protected override void OnDispose(bool bDisposing)
        {
            if (_IsDisposed == false)
            {
                if (bDisposing)
                {
                    // Only the command is dropped here; the base class clears the content
                    // reference.
                    this._OKCommand = null;
                }
            }

            // 基底クラスのDisposeを呼び出します。「base.Dispose(); を呼ぶのは最後にすること。
            base.OnDispose(bDisposing);
        }

        /// <summary>
        /// OK ボタンコマンド
        /// </summary>
        public ICommand OKCmd
        {
            get
            {
                if (_OKCommand == null)
                {
                    // CanOKExecute is passed as the command's can-execute check, so the button's
                    // enabled state follows the content.
                    _OKCommand = new DelegateCommand(OKExecute, CanOKExecute);
                }
                return _OKCommand;
            }
        }

        /// <summary>
        /// "OK"
        /// </summary>
        public string OKString { get { return MELDARIA.M864D.Data.Properties.Resources.DIALOG_OK; } }
        /// <summary>
        /// "キャンセル"
        /// </summary>
        public string CancelString { get { return MELDARIA.M864D.Data.Properties.Resources.DIALOG_CANCEL; } }

        #region コマンド

        /// <summary>
        /// OK が押されたときのハンドラ
        /// </summary>
        public void OKExecute()
        {
            // 内容の OK を実行する（内部でエラーがあったら、エラーメッセージをセットする）
            if (this.ViewContent != null)
            {
                // The content does its own OK work first; the close request below follows whatever
                // the content did, unless that call throws.
                this.ViewContent.OKExecute();
            }

            // SettingWindow answers this by setting DialogResult to true and closing.
            this.OnRequestClose();
        }
        /// <summary>
        /// OK ボタン用 IsEnabled メソッド
        /// </summary>
        /// <returns>判定結果</returns>
        public bool CanOKExecute()
        {
            // A missing content counts as valid, so OK stays enabled.
            if(this.ViewContent == null || this.ViewContent.CanOKExecute())
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
