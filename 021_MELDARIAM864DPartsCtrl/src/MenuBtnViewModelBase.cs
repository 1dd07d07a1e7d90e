using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.PartsCtrl
{
    /// <summary>
    /// メニューボタンの ViewModel 基底クラス
    /// 項目(ItemViewModels)の MenuCommand に MenuBtnSelectCmd を設定すると、
    /// 選択時に項目の Index で SelectExecute が呼ばれる
    /// </summary>
    public abstract class MenuBtnViewModelBase : DataViewModelBase
    {
        #region フィールド
        /// <summary>メニュー項目</summary>
        protected ObservableCollection<MenuItemViewModel> _ItemViewModels = new ObservableCollection<MenuItemViewModel>();
        /// <summary>メニュー選択コマンド</summary>
        private ICommand _MenuBtnSelectCommand;
        #endregion

        protected MenuBtnViewModelBase(DataModelBase objData)
            : base(objData)
        {
        }

        #region プロパティ
        /// <summary>
        /// メニュー項目
        /// </summary>
        public ObservableCollection<MenuItemViewModel> ItemViewModels
        {
            get { return _ItemViewModels; }
        }

        /// <summary>
        /// ボタンに表示する文字列
        /// </summary>
        public abstract string HeaderText { get; }

        /// <summary>
        /// ボタンが有効か
        /// </summary>
        public virtual bool IsEnabledBtn
        {
            get { return true; }
        }

        /// <summary>
        /// メニューの横幅（NaN:自動）
        /// </summary>
        public virtual double ItemWidth
        {
            // NaN lets layout size the menu to its content. Derived classes can return a fixed
            // width instead.
            get { return double.NaN; }
        }

        /// <summary>
        /// メニュー選択コマンド（パラメータは項目の Index）
        /// </summary>
        public ICommand MenuBtnSelectCmd
        {
            get
            {
                // Created once on first access. Every menu item shares this single command
                // instance.
                if (_MenuBtnSelectCommand == null)
                    _MenuBtnSelectCommand = new MenuBtnSelectCommand(this);
                return _MenuBtnSelectCommand;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// メニュー項目選択　派生クラスで値を設定した後に呼ぶ
        /// </summary>
        /// <param name="nParam">選択された項目の Index</param>
        public virtual void SelectExecute(int nParam)
        {
            // The base step only re-syncs the check marks. Overrides must store the new value
            // before calling this, or the checks will show the old value.
            RefreshCheck();
        }

        /// <summary>
        /// チェック状態を現在値に合わせる
        /// </summary>
        protected abstract void RefreshCheck();
        #endregion

        #region コマンドクラス
        private class MenuBtnSelectCommand : ICommand
        {
            private MenuBtnViewModelBase _viewModel;
            public MenuBtnSelectCommand(MenuBtnViewModelBase viewModel)
            {
                _viewModel = viewModel;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                // Always executable. Any limit on the selected index is left to the SelectExecute
                // overrides.
                return true;
            }

            public void Execute(object parameter)
            {
                try
                {
                    // A null parameter converts to 0, which selects item 0. A non-numeric
                    // parameter throws, and that exception is logged and swallowed like any error
                    // from SelectExecute.
                    _viewModel.SelectExecute(Convert.ToInt32(parameter));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        #endregion
    }
}
