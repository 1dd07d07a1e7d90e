using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// 外部コマンド送信先設定画面ViewModel
    /// </summary>
    public class ExtCmdTargetSettingViewModel : ViewModelBase
    {
        /// <summary>
        /// 送信先リスト
        /// </summary>
        private ObservableCollection<CmdTargetItemViewModel> _TargetViewModels = new ObservableCollection<CmdTargetItemViewModel>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="listTargetItems">送信先データ（編集用クローン）</param>
        public ExtCmdTargetSettingViewModel(List<ExtCmdTargetDataObj> listTargetItems)
        {
            try
            {
                foreach (ExtCmdTargetDataObj item in listTargetItems)
                {
                    CmdTargetItemViewModel viewmodel = new CmdTargetItemViewModel(item);
                    // 送信先ごとのエラー状態の変化を受け取る
                    viewmodel.PropertyChanged += TargetViewModel_PropertyChanged;
                    _TargetViewModels.Add(viewmodel);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ

        /// <summary>
        /// 送信先リストの取得
        /// </summary>
        public ObservableCollection<CmdTargetItemViewModel> TargetViewModels
        {
            get { return _TargetViewModels; }
        }

        /// <summary>
        /// いずれかの送信先に入力エラーがあれば真
        /// </summary>
        public bool ViewModelHasError
        {
            // Evaluated on every read. Bindings hear about a change through
            // TargetViewModel_PropertyChanged when any item's HasError changes.
            get { return _TargetViewModels.Any(x => x.HasError); }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 送信先ViewModelのプロパティ変更
        /// </summary>
        private void TargetViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only HasError is forwarded. Exceptions are logged and swallowed so a failure
                // here does not propagate back into the item raising the event.
                if (e.PropertyName == "HasError")
                {
                    OnPropertyChanged("ViewModelHasError");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 破棄操作
        /// </summary>
        protected override void OnDispose(bool bDisposing)
        {
            if (!_IsDisposed && bDisposing)
            {
                foreach (CmdTargetItemViewModel x in _TargetViewModels)
                {
                    // The handler is detached before each item is disposed so that the item no
                    // longer holds a reference back to this view model.
                    x.PropertyChanged -= TargetViewModel_PropertyChanged;
                    x.Dispose();
                }
            }
            base.OnDispose(bDisposing);
        }

        #endregion
    }
}
