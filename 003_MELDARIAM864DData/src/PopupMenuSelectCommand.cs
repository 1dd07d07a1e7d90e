using System;
using System.Windows.Input;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// ポップアップメニューの項目選択コマンド。パラメタ（項目の Index）をメニューのビューモデルへ渡す
    /// </summary>
    public class PopupMenuSelectCommand : ICommand
    {
        private IPopupMenuViewModel _viewModel;

        public PopupMenuSelectCommand(IPopupMenuViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public event EventHandler CanExecuteChanged
        {
            // Tied to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own
            // schedule.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _viewModel.CanSelectMenu();
        }

        public void Execute(object parameter)
        {
            // The parameter is the item index. Convert.ToInt32 turns null into 0 and throws on a
            // non-numeric string.
            _viewModel.SetIndex(Convert.ToInt32(parameter));
        }
    }
}
