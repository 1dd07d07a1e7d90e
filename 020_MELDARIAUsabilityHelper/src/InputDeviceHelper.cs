using System;
using System.Windows;
using System.Windows.Input;

namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// マウス/タッチ入力の位置取得
    /// </summary>
    public static class InputDeviceHelper
    {
        /// <summary>
        /// 入力デバイスの位置を指定要素基準で取得(タッチを優先、マウス、それ以外は原点)
        /// </summary>
        public static Point GetDevicePointRelativeToElement(InputEventArgs args, IInputElement element)
        {
            // Touch is checked first. Any event that is neither touch nor mouse yields (0,0),
            // which looks the same as a real point at the origin.
            TouchEventArgs t_args = args as TouchEventArgs;
            if (t_args != null)
            {
                return t_args.GetTouchPoint(element).Position;
            }
            MouseEventArgs m_args = args as MouseEventArgs;
            if (m_args != null)
            {
                return m_args.GetPosition(element);
            }
            return new Point();
        }

        /// <summary>
        /// 入力デバイスの位置をメインウィンドウ基準で取得
        /// </summary>
        public static Point GetDevicePointRelativeToMainWindow(InputEventArgs args)
        {
            // This needs Application.Current and its MainWindow to be set.
            return GetDevicePointRelativeToElement(args, Application.Current.MainWindow);
        }
    }
}
