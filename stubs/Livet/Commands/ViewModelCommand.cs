// Small stand-in for the Livet MVVM library with only the members that this program calls.
using System;
using System.Windows;
using System.Windows.Input;

namespace Livet.Commands
{
    /// <summary>
    /// Runs a view model method, enabled while the optional canExecute delegate returns true.
    /// </summary>
    public class ViewModelCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public ViewModelCommand(Action execute)
            : this(execute, null)
        {
        }

        public ViewModelCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute()
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute()
        {
            if (CanExecute())
            {
                _execute();
            }
        }

        /// <summary>
        /// Tells bound controls to ask CanExecute again, on the UI thread.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            var dispatcher = Application.Current != null ? Application.Current.Dispatcher : null;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(RaiseCanExecuteChanged));
                return;
            }
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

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
