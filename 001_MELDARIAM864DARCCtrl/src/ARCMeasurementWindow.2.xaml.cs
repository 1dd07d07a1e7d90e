/*
 * A dialog window for running ARC measurements. It binds to the given view model, sits centered on
 * the application's main window, and closes with a true dialog result when the view model raises
 * RequestClose.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// <para>ARC 실행/측정 Window</para>
    /// </summary>
    public partial class ARCMeasurementWindow : Window
    {
        #region 생성자 / 소멸자

        /// <summary>
        /// <para>생성자</para>
        /// </summary>
        public ARCMeasurementWindow(ARCMeasurementWindowViewModel vm)
        {
            InitializeComponent();

            this.DataContext = vm;
            // The window listens for RequestClose, and onClose removes the handler before closing
            // so the view model holds no reference to a closed window.
            vm.RequestClose += this.onClose;
                

            this.Owner = Application.Current.MainWindow;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            m_btnStart.Content = Data.Properties.Resources.ARC_MEAS_START;
            m_btnStop.Content = Data.Properties.Resources.ARC_MEAS_STOP;

        }

        /// <summary>
        /// <para>화면을 닫는 명령</para>
        /// </summary>
        private void onClose(object sender, EventArgs args)
        {
            ARCMeasurementWindowViewModel vm = (ARCMeasurementWindowViewModel)this.DataContext;
            vm.RequestClose -= this.onClose;

            // Setting DialogResult in WPF requires the window to have been opened with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }

        #endregion // 생성자 / 소멸자

        #region Mouse Drag Event Handler

        // Popup 창을 마우스로 Drag 할 수 있도록함.
        private void NoneStyleWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws if the left button is not pressed at the moment it runs, and
                // that exception is logged instead of crashing the window.
                this.DragMove();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion Mouse Drag Event Handler
    }
}
