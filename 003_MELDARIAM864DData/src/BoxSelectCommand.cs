using System;
using System.Windows.Input;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// Box選択用コマンド。パラメータ true でサブ画面も開く。
    /// </summary>
    public class BoxSelectCommand : ICommand
    {
        private readonly IActiveExpressionViewModel _ViewModel;

        public BoxSelectCommand(IActiveExpressionViewModel objViewModel)
        {
            _ViewModel = objViewModel;
        }

        public event EventHandler CanExecuteChanged
        {
            // Hooking RequerySuggested lets WPF re-query CanExecute on its own schedule, and
            // CanExecute always returns true.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A null parameter means false. Anything else goes through Convert.ToBoolean, so the
            // string "True" works and an unconvertible value throws.
            _ViewModel.ActiveObj.ChangeBoxSelect(parameter != null && Convert.ToBoolean(parameter));
        }
    }
}
