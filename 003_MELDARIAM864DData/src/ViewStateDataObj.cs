using System;
using System.Windows;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// レイアウトのウィンドウの状態に関する情報を格納するクラス
    /// </summary>
    public class ViewStateDataObj : DataModelBase
    {
        public ManagedViewKind ViewKind { get; set; }

        bool _bVisible;
        /// <summary>
        /// 画面の表示状態の対象になるかどうか
        /// </summary>
        public bool Visible
        {
            get
            {
                return _bVisible;
            }

            set
            {
                _bVisible = value;
                OnNotifyPropertyChanged("Visible");
            }
        }

        bool _bFloating;
        /// <summary>
        /// ウィンドウが開かれているかどうか
        /// </summary>
        public bool IsFloating
        {
            get
            {
                return _bFloating;
            }

            set
            {
                _bFloating = value;
                OnNotifyPropertyChanged("IsFloating");
            }
        }

        WindowState _nWindowState;
        /// <summary>
        /// ウィンドウの状態
        /// </summary>
        public WindowState WindowState
        {
            get
            {
                return _nWindowState;
            }

            set
            {
                _nWindowState = value;
                OnNotifyPropertyChanged("WindowState");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ViewStateDataObj()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nViewKind">画面の種類</param>
        public ViewStateDataObj(ManagedViewKind nViewKind)
        {
            try
            {
                ViewKind = nViewKind;

                // Defaults per view kind: the main window opens maximized, the layout content is
                // docked rather than floating, popups and maintenance are visible and floating,
                // and all other kinds start hidden and floating.
                bool bVisible = false;
                bool bFloating = false;
                WindowState nWindowState = WindowState.Normal;

                switch (ViewKind)
                {
                    // メインウィンドウ
                    case ManagedViewKind.MainWindow:
                        bVisible = true;
                        bFloating = true;
                        nWindowState = WindowState.Maximized;
                        break;

                    // Layoutウィンドウ そのもの
                    case ManagedViewKind.Contents:
                        bVisible = true;
                        bFloating = false;
                        nWindowState = WindowState.Normal;
                        break;

                    // ポップアップ表示用のウィンドウ
                    case ManagedViewKind.PopupSub:
                    // メンテナンスウィンドウ
                    case ManagedViewKind.MaintenanceWindow:
                        bVisible = true;
                        bFloating = true;
                        nWindowState = WindowState.Normal;
                        break;

                    default:
                        bVisible = false;
                        bFloating = true;
                        nWindowState = WindowState.Normal;
                        break;
                }

                Visible = bVisible;
                IsFloating = bFloating;
                WindowState = nWindowState;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Rethrowing with "throw ex" resets the stack trace, so the original trace
                // survives only in the log.
                throw ex;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nViewKind">画面の種類</param>
        /// <param name="bVisible">画面の表示状態の対象になるかどうか</param>
        /// <param name="bFloating">ウィンドウが開かれているかどうか</param>
        /// <param name="nWindowState">ウィンドウの状態</param>
        public ViewStateDataObj(ManagedViewKind nViewKind, bool bVisible, bool bFloating, WindowState nWindowState)
        {
            try
            {
                ViewKind = nViewKind;
                Visible = bVisible;
                IsFloating = bFloating;
                WindowState = nWindowState;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
    }
}
