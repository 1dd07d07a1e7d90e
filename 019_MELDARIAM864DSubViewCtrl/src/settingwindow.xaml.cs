/*
 * Window for a SettingDialogViewModel, owned by and centred on the main window. When the view
 * model raises RequestClose, the window sets DialogResult to true and closes; pressing the left
 * mouse button on the window drags it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.CodeDom;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.SubViewCtrl
{
    /// <summary>
    /// 比較機能見本デザイン用に追加.
    /// </summary>
    public partial class SettingWindow : Window
    {
        public SettingWindow(SettingDialogViewModel vmSetting)
        {
            try
            {
                InitializeComponent();

                Owner = Application.Current.MainWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;

                this.DataContext = vmSetting;

                // Dialog close 用
                vmSetting.RequestClose += (sender,args) =>
                    {
                        // Setting DialogResult is valid only for a window opened with ShowDialog;
                        // otherwise WPF throws InvalidOperationException.
                        DialogResult = true;
                        Close();
                    };
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Window の MouseLeftbutttonDown イベント.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NoneStyleWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws InvalidOperationException unless the left button is pressed;
                // that case is logged and ignored.
                DragMove();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
