using System;
using Livet.Commands;

namespace MELDARIA.M864D.Network.ViewModels
{
    /// <summary>
    /// 画面から実行するコマンド（ViewModelCommandと同じ形）
    /// </summary>
    public class ViewCommand : ViewModelCommand
    {
        /// <summary>
        /// Adds no behaviour; without canExecute the command is always executable.
        /// </summary>
        public ViewCommand(Action execute)
            : base(execute)
        {
        }

        public ViewCommand(Action execute, Func<bool> canExecute)
            : base(execute, canExecute)
        {
        }
    }
}
