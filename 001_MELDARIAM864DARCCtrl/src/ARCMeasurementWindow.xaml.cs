/*
 * Modal window for an ARC measurement that closes only at its view model's request. The
 * constructor binds the view model as DataContext and subscribes to its RequestClose event. Every
 * other close is canceled, including the title bar close button.
 */
using System;
using System.Windows;
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ARC計測ウィンドウ
    /// 　ガイダンスダイアログにするならGuidanceDialogViewModelBaseでおｋ
    /// 　計測ダイアログのようにstst変化に応じてUI変化は別VMが必要
    /// </summary>
    public partial class ARCMeasurementWindow : Window
    {
        /// <summary>
        /// ARC計測ステータスView モデルクラス
        /// </summary>
        private ARCMeasurementWindowViewModel _ViewModel;

        /// <summary>
        /// VMからのクローズ要求済みフラグ
        /// </summary>
        private bool _CloseRequested;

        /// <summary>
        /// ARC計測ステータスView モデルクラス
        /// </summary>
        public ARCMeasurementWindow(ARCMeasurementWindowViewModel viewModel)
        {
            try
            {
                InitializeComponent();

                _ViewModel = viewModel;   //VMセット
                this.DataContext = viewModel; //VMを対応付ける

                //画面終了処理
                //http://msdn.microsoft.com/ja-jp/library/ms789423.aspx#Y909
                _ViewModel.RequestClose += this.CloseBtnExecute;

                //画面右上の×を無効にする（VM側からのクローズ要求時のみ閉じる）
                this.Closing += new CancelEventHandler(ARCMeasurementWindow_Closing);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        void ARCMeasurementWindow_Closing(object sender, CancelEventArgs e)
        {
            if (!_CloseRequested)
            {
                // Unless CloseBtnExecute has set the flag, any close attempt is canceled.
                e.Cancel = true;
            }
        }

        private void CloseBtnExecute(object sender, EventArgs e)
        {
            // The flag must be set before Close, because Close raises Closing synchronously and
            // the handler above would otherwise cancel it.
            _CloseRequested = true;
            this.Close();
        }

    }
}
