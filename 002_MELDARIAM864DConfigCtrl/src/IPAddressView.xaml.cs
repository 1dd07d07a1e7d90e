using System;
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.ConfigCtrl {

    /// <summary>
    /// IPAddressView.xaml の相互作用ロジック
    /// </summary>
	public partial class IPAddressView : UserControl {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
		public IPAddressView() {
			this.InitializeComponent();
		}

        #region イベント処理
        /// <summary>
        /// TextBoxがフォーカスを受け取った時に、テキストを全選択状態にする
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">
        /// RoutedEventArgs
        ///  ・RoutedEvent routedEvent
        ///  ・object source
        ///  ・object originalSource
        ///  ・object target
        /// </param>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e){
            try {
                // This handler is shared by the four octet boxes. Selecting all lets typed digits
                // replace the whole octet within the three-character limit.
                TextBox textBox = sender as TextBox;

                // A sender that is not a TextBox is ignored.
                if (null != textBox) {
                    textBox.SelectAll();
                }
            }
            catch (Exception ex) {
                WPFHelper.LoggingHelper.ErrorLog(ex);
            }     
        }
        #endregion

    }
}
