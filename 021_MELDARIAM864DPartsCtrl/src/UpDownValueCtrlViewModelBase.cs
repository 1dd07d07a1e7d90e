using System;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.PartsCtrl
{
    /// <summary>
    /// アップダウン＋数値入力ポップアップのコントロールの ViewModel 基底クラス
    /// 値ボタンで数値入力ポップアップ(ValueViewModel)を開閉する
    /// </summary>
    public abstract class UpDownValueCtrlViewModelBase : UpDownCtrlViewModelBase
    {
        #region フィールド
        /// <summary>数値入力ポップアップの ViewModel（派生クラスで生成する）</summary>
        protected SingleValueViewModelBase _ValueViewModel;
        /// <summary>値ボタン用コマンド</summary>
        private ICommand _ValueBtnCommand;
        /// <summary>数値入力ポップアップの開閉状態</summary>
        private bool _IsValuePopupOpen = false;
        #endregion

        #region コンストラクタ
        protected UpDownValueCtrlViewModelBase(DataModelBase objData)
            : base(objData)
        {
        }
        #endregion

        #region IDisposable 実装
        protected override void OnDispose(bool bDisposing)
        {
            // The popup view model is released only on the first explicit dispose. base.OnDispose
            // still runs on every call.
            if (!_IsDisposed)
            {
                if (bDisposing)
                {
                    if (_ValueViewModel != null)
                    {
                        // This class owns the popup view model that the derived class creates, and
                        // disposes it here.
                        _ValueViewModel.Dispose();
                        _ValueViewModel = null;
                    }
                }
            }
            base.OnDispose(bDisposing);
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 数値入力ポップアップの ViewModel
        /// </summary>
        public abstract SingleValueViewModelBase ValueViewModel { get; }

        /// <summary>
        /// 数値入力ポップアップの開閉状態
        /// 開くときは入力文字列を現在値に戻す
        /// </summary>
        public bool IsValuePopupOpen
        {
            get { return _IsValuePopupOpen; }
            set
            {
                // Only on opening is the input text reset to the current value, so text left from
                // an earlier entry that was closed without OK is discarded.
                if (value && ValueViewModel != null)
                {
                    ValueViewModel.RefreshOldValueString();
                }
                // The flag changes after the refresh so the popup opens showing the reset text.
                _IsValuePopupOpen = value;
                OnPropertyChanged("IsValuePopupOpen");
            }
        }

        /// <summary>
        /// 値ボタンのコマンド
        /// </summary>
        public ICommand ValueBtnCmd
        {
            get
            {
                if (_ValueBtnCommand == null)
                    _ValueBtnCommand = new DelegateCommand(ValueBtnExecute, ValueBtnCanExecute);
                return _ValueBtnCommand;
            }
        }
        #endregion

        #region コマンド
        /// <summary>
        /// 値ボタン　数値入力ポップアップを開閉する
        /// （ValueViewModel には閉じる処理として渡される）
        /// </summary>
        public void ValueBtnExecute()
        {
            // Toggles the popup. Pressing the button while the popup is open closes it without
            // applying the typed text.
            IsValuePopupOpen = !IsValuePopupOpen;
        }

        /// <summary>
        /// 値ボタンが有効か
        /// </summary>
        public abstract bool ValueBtnCanExecute();
        #endregion
    }
}
