/*
 * Message carrying a touch input event plus a flag telling receivers whether the touch capture
 * should be released.
 */
using System;
using System.Windows.Input;
using MELDARIA.UsabilityHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// タッチのキャプチャ関連のメッセージクラス
    /// </summary>
    public class CaptureTouchMessage : ViewModelMessage
    {
        public CaptureTouchMessage(Object sender, InputEventArgs e, Boolean bRelease)
            : base(sender)
        {
            this.Args = e;
            this.bRelease = bRelease;
        }

        public InputEventArgs Args { get; private set; }

        public Boolean bRelease { get; private set; }
    }
}
