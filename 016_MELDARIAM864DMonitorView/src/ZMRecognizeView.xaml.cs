/*
 * Code-behind for the ZM recognition user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZMRecognizeView.xaml の相互作用ロジック
    /// </summary>
    public partial class ZMRecognizeView : UserControl {
        #region コンストラクタ
        public ZMRecognizeView() {
            InitializeComponent();
        }
        #endregion
    }
}
