using System;
using System.Windows.Input;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// 委派命令 (引數つき)
    /// </summary>
    public class ComposableCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public ComposableCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// 可否執行 (WPF の再評価要求に從う)
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Subscribers attach to CommandManager.RequerySuggested, so WPF re-queries on its own
            // triggers. This class has no way to raise the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // A null predicate means the command is always enabled.
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // _execute must be non-null; it is called without a check.
            _execute(parameter);
        }
    }
}
