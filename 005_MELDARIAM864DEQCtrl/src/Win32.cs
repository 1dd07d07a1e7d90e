using System;
using System.Runtime.InteropServices;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// ドラッグ表示用ウィンドウで使う user32 の関数と定数
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// These match the Windows SDK values for the extended-style index and the transparent and
        /// layered style bits.
        /// </summary>
        public const int GWL_EXSTYLE = -20;
        public const int WS_EX_TRANSPARENT = 0x00000020;
        public const int WS_EX_LAYERED = 0x00080000;

        /// <summary>
        /// Sequential layout is needed so the struct marshals as the native POINT with X before Y.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetCursorPos(out POINT lpPoint);
    }
}
