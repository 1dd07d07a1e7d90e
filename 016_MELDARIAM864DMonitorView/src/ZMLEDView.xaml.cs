/*
 * Code-behind for the ZM LED user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZMLEDView.xaml の相互作用ロジック
    /// </summary>
    public partial class ZMLEDView : UserControl {
        #region コンストラクタ
        public ZMLEDView() {
            InitializeComponent();
        }
        #endregion
    }
}
