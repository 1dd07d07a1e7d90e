/*
 * Window hosting a managed sub-view, owned by and centred on the main window when it is built.
 * Once loaded, it binds its Height, Width, Left and Top two-way to the view model's RectDataobj,
 * and its WindowState to StateDataObj. Stored geometry from ViewSettings is applied to the window
 * that way, and the user's moves, resizes and state changes are written back into those shared
 * objects.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.CodeDom;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.SubViewCtrl
{
    /// <summary>
    /// ウィンドウのサブビュー
    /// 
    /// （ファーストビューなどのサブビュー）
    /// </summary>
    public partial class ViewWindow : Window
    {

        #region --- コンストラクタ ---

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="vmSetting">ManagedViewWindowViewModel</param>
        public ViewWindow(ManagedViewWindowViewModel vmSetting)
        {
            try
            {
                InitializeComponent();

                Owner = Application.Current.MainWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // ダイアログのビューモデルが は 
                // SettingViewModel のサブクラス
                this.DataContext = vmSetting;

                // The bindings are attached in Loaded, after InitializeComponent and the
                // DataContext assignment have run.
                this.Loaded += new RoutedEventHandler(ViewWindow_Loaded);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion


        #region --- ハンドメソッド ---

        /// <summary>
        /// ビューモデルからのウィンドウ表示,位置の取得/登録用バインディングの作成
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">EventArgs</param>
        private void ViewWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //ビューモデルがWindowサイズ/位置の取得の時に使われる
                Binding objSizingHeightBinding = new Binding("RectDataobj.Height");
                objSizingHeightBinding.Mode = BindingMode.TwoWay;
                // Source is fixed to the DataContext as it is now, so a later DataContext change
                // does not retarget this binding.
                objSizingHeightBinding.Source = this.DataContext;
                // With TwoWay mode, each resize of the window writes the new height back into the
                // rectangle data object.
                BindingOperations.SetBinding(this, Window.HeightProperty, objSizingHeightBinding);

                Binding objSizingWidthBinding = new Binding("RectDataobj.Width");
                objSizingWidthBinding.Mode = BindingMode.TwoWay;
                objSizingWidthBinding.Source = this.DataContext;
                BindingOperations.SetBinding(this, Window.WidthProperty, objSizingWidthBinding);

                Binding objSizingLeftBinding = new Binding("RectDataobj.Left");
                objSizingLeftBinding.Mode = BindingMode.TwoWay;
                objSizingLeftBinding.Source = this.DataContext;
                BindingOperations.SetBinding(this, Window.LeftProperty, objSizingLeftBinding);

                Binding objSizingTopBinding = new Binding("RectDataobj.Top");
                objSizingTopBinding.Mode = BindingMode.TwoWay;
                objSizingTopBinding.Source = this.DataContext;
                BindingOperations.SetBinding(this, Window.TopProperty, objSizingTopBinding);

                //ビューモデルのWindowStateは文字列型もあって、文字列比較とEnumとのコンバータは
                //誰かが作っていると思うが、やりたくないので比較はしない
                Binding objWindowStateBinding = new Binding("StateDataObj.WindowState");
                objWindowStateBinding.Mode = BindingMode.TwoWay;
                objWindowStateBinding.Source = this.DataContext;
                // No converter is given, so WPF's default conversion between the data object's
                // property type and WindowState applies; a value that cannot convert is not
                // applied and raises no exception.
                BindingOperations.SetBinding(this, Window.WindowStateProperty, objWindowStateBinding);
            }
            catch (Exception ex)
            {
                // If building the bindings fails, the error is logged and the window stays at the
                // centred position set in the constructor.
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion
    }
}
