/*
 * Base for view models that host an ISettingViewModel content. The content is given once to the
 * constructor, its ViewName is exposed as LabelText, and it is cleared on dispose. RequestClose
 * lets the owning window close itself when the view model asks.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.SubViewCtrl
{
    /// <summary>
    /// 設定ビュー系 .
    /// </summary>
    public abstract class SettingViewModelBase : ViewModelBase
    {
        public SettingViewModelBase(ISettingViewModel vmContent)
        {
            try
            {
                this.ViewContent = vmContent;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Rethrown after logging, so a failed construction reaches the caller.
                throw ex;
            }
        }

        protected override void OnDispose(bool bDisposing)
        {
            if (_IsDisposed == false)
            {
                if (bDisposing)
                {
                    // After dispose, LabelText falls back to an empty string.
                    this.ViewContent = null;
                }
            }

            // 基底クラスのDisposeを呼び出します。「base.Dispose(); を呼ぶのは最後にすること。
            base.OnDispose(bDisposing);
        }

        /// <summary>
        /// ViewContent プロパティ
        /// </summary>
        public ISettingViewModel ViewContent
        {
            get;
            // The private setter means only the constructor and dispose change the content.
            private set;
        }

        public string LabelText
        {
            get
            {
                if (this.ViewContent != null)
                {

                    return ViewContent.ViewName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }


        /// <summary>
        /// 親からダイアログを閉じる要求
        /// </summary>
        public event EventHandler RequestClose;
        /// <summary>
        /// ダイアログを閉じる要求
        /// </summary>
        protected void OnRequestClose()
        {
            // With no subscriber, the close request is silently dropped.
            if (RequestClose != null)
            {
                RequestClose(this, EventArgs.Empty);
            }
        }
    }
}
