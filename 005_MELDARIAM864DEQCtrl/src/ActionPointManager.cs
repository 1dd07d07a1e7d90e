using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using MELDARIA.UsabilityHelper;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// 操作中の入力デバイスと、その操作対象の要素・押下位置を保持する
    /// </summary>
    public class ActionPointManager
    {
        /// <summary>
        /// Single shared instance; the private constructor prevents others.
        /// </summary>
        private static ActionPointManager _Instance = new ActionPointManager();

        private ActionPointManager()
        {
        }

        public static ActionPointManager Instance
        {
            get { return _Instance; }
        }

        /// <summary>入力デバイス → 操作中の要素</summary>
        public Dictionary<InputDevice, FrameworkElement> m_dicInputFE = new Dictionary<InputDevice, FrameworkElement>();

        /// <summary>押下位置（メインウィンドウ座標）</summary>
        public Point DeviceDownPointRelativeToMainWindow { get; private set; }

        public void SetDeviceDownPointRelativeToMainWindow(InputEventArgs Args)
        {
            // Stored in main-window coordinates, whatever element raised the event.
            DeviceDownPointRelativeToMainWindow = InputDeviceHelper.GetDevicePointRelativeToMainWindow(Args);
        }

        public void ClearDeviceDownPoint()
        {
            // Resets to (0,0), so a cleared point looks the same as a press at the window origin.
            DeviceDownPointRelativeToMainWindow = new Point();
        }
    }
}
