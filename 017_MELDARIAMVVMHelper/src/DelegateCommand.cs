using System;
using System.Windows.Input;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// 委派命令 (引數なし)
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        /// <summary>
        /// Without a predicate, the command is always enabled.
        /// </summary>
        public DelegateCommand(Action execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// 可否執行 (WPF の再評価要求に從う)
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // WPF re-queries CanExecute on its own triggers via RequerySuggested. Nothing here
            // raises the event directly.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute()
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute()
        {
            _execute();
        }

        /// <summary>
        /// The explicit interface members ignore the command parameter.
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute();
        }

        void ICommand.Execute(object parameter)
        {
            Execute();
        }
    }
}
