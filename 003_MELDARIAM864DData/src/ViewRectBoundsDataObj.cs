/*
 * Keeps the position and size of one kind of managed view as four integers, each raising its own
 * property change on set. A view kind can take its initial rectangle from GetInitRect or an
 * explicit one. The parameterless constructor leaves all four at zero and ViewKind at its default.
 * GetInitRect centres the main window on the primary screen's working area when it fits, and
 * places the other kinds at set coordinates.
 */
namespace MELDARIA.M864D.Data
{
    #region using

    using MELDARIA.WPFHelper;
    using MELDARIA.MVVMHelper;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Xml.Serialization;

    #endregion

    #region ViewRectBoundsDataObj クラス
    /// <summary>
    /// View位置情報を扱うクラス
    /// </summary>
    public class ViewRectBoundsDataObj : DataModelBase
    {
        #region プロパティの宣言と定義

        #region ViewKind プロパティ
        /// <summary>
        /// View種別を保持する
        /// </summary>
        public ManagedViewKind ViewKind { get; set; }
        #endregion
        #region Left プロパティ
        /// Left プロパティ
        private int _nLeft;
        /// <summary>
        /// MainWindowの位置情報
        /// </summary>
        public int Left
        {
            get
            {
                return this._nLeft;
            }
            set
            {
                // Stored without range checking, so negative or off-screen positions are kept.
                this._nLeft = value;
                // Call OnPropertyChanged whenever the property is updated
                this.OnNotifyPropertyChanged("Left");
            }
        }
        #endregion
        #region Top プロパティ
        /// Top プロパティ
        private int _nTop;
        /// <summary>
        /// MainWindowの位置情報
        /// </summary>
        public int Top
        {
            get
            {
                return this._nTop;
            }
            set
            {
                this._nTop = value;
                // Call OnPropertyChanged whenever the property is updated
                this.OnNotifyPropertyChanged("Top");
            }
        }
        #endregion
        #region Width プロパティ
        /// <summary>
        /// MainWindowの位置情報
        /// </summary>
        private int _nWidth;
        /// Width プロパティ
        public int Width
        {
            get
            {
                return this._nWidth;
            }
            set
            {
                // Width and Height are not checked either; zero or negative sizes are stored as
                // given.
                this._nWidth = value;
                // Call OnPropertyChanged whenever the property is updated
                this.OnNotifyPropertyChanged("Width");
            }
        }
        #endregion
        #region Height プロパティ
        /// <summary>
        /// MainWindowの位置情報
        /// </summary>
        private int _nHeight;
        /// Height プロパティ
        public int Height
        {
            get
            {
                return this._nHeight;
            }
            set
            {
                this._nHeight = value;
                // Call OnPropertyChanged whenever the property is updated
                this.OnNotifyPropertyChanged("Height");
            }
        }
        #endregion
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化を行うコンストラクタ。
        /// </summary>
        public ViewRectBoundsDataObj()
        {
        }
        /// <summary>
        /// 初期化を行うコンストラクタ。
        /// </summary>
        public ViewRectBoundsDataObj(ManagedViewKind nViewKind)
        {
            try
            {
                this.ViewKind = nViewKind;
                // Each of the four assignments below raises its own notification, so construction
                // sends four property changes in the order Left, Top, Width, Height.
                Rectangle rect = GetInitRect(nViewKind);
                this.Left = rect.Left;
                this.Top = rect.Top;
                this.Width = rect.Width;
                this.Height = rect.Height;
            }
            catch (Exception stEx)
            {
                // Logs the exception and rethrows it, so the caller still sees the failure.
                LoggingHelper.ErrorLog(stEx);
                throw stEx;
            }
        }
        /// <summary>
        /// 初期化を行うコンストラクタ。
        /// </summary>
        public ViewRectBoundsDataObj(ManagedViewKind nViewKind, Rectangle rect)
        {
            try
            {
                this.ViewKind = nViewKind;
                // Copies the rectangle's Left, Top, Width and Height as given, without checking
                // them against any screen.
                this.Left = rect.Left;
                this.Top = rect.Top;
                this.Width = rect.Width;
                this.Height = rect.Height;
            }
            catch (Exception stEx)
            {
                LoggingHelper.ErrorLog(stEx);
                throw stEx;
            }
        }

        #endregion

        #region GetInitRectメソッド
        /// <summary>
        /// ビューの初期値を返す
        /// </summary>
        public static Rectangle GetInitRect(ManagedViewKind nViewKind)
        {
            Rectangle rctInit = new Rectangle();
            int nWidth, nHeight;
            // ViewKind values other than the three named cases fall to the default 500 by 500
            // rectangle at 100,100.
            switch (nViewKind)
            {
                case ManagedViewKind.MainWindow:
                    nWidth = 1024;
                    nHeight = 768;
                    // The centred size is used only when the working area is at least 1024 wide
                    // and 768 high. Example: a working area at 0,0 of 1920 by 1040 gives left
                    // (1920 - 1024) / 2 = 448 and top (1040 - 768) / 2 = 136. Integer division
                    // drops any odd half pixel.
                    if (Screen.PrimaryScreen.WorkingArea.Width >= nWidth && Screen.PrimaryScreen.WorkingArea.Height >= nHeight)
                    {
                        rctInit = new Rectangle(Screen.PrimaryScreen.WorkingArea.Left + (Screen.PrimaryScreen.WorkingArea.Width - nWidth) / 2, Screen.PrimaryScreen.WorkingArea.Top + (Screen.PrimaryScreen.WorkingArea.Height - nHeight) / 2, nWidth, nHeight);
                    }
                    else
                    {
                        // A working area smaller in either direction, such as 1280 by 720, makes
                        // the window fill the whole working area instead.
                        rctInit = new Rectangle(Screen.PrimaryScreen.WorkingArea.Left, Screen.PrimaryScreen.WorkingArea.Top, Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
                    }
                    break;
                case ManagedViewKind.Contents:
                    rctInit = new Rectangle(100, 100, 500, 500);
                    break;
                case ManagedViewKind.MaintenanceWindow:
                    // The maintenance window starts larger than the contents view, at 800 by 600,
                    // from the same 100,100 corner.
                    rctInit = new Rectangle(100, 100, 800, 600);
                    break;
                default:
                    rctInit = new Rectangle(100, 100, 500, 500);
                    break;
            }
            return rctInit;
        }
        #endregion


    }
    #endregion
}
