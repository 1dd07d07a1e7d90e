using System;
using System.Windows;
using System.Windows.Input;

namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// 操作コマンドのパラメータ(入力イベント、操作の段階、メインウィンドウ基準の入力位置)
    /// </summary>
    public class OperationCommandParam
    {
        /// <summary>
        /// ptDevice is relative to the main window. None of the arguments is checked, so Args may
        /// be null if a caller passes null.
        /// </summary>
        public OperationCommandParam(InputEventArgs args, OperationKind kind, Point ptDevice)
        {
            this.Args = args;
            this.OperationKind = kind;
            this.ptDevice = ptDevice;
        }

        public InputEventArgs Args { get; private set; }
        public OperationKind OperationKind { get; private set; }
        public Point ptDevice { get; private set; }
    }
}
