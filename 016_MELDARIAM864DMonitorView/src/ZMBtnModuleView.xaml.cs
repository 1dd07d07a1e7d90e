/*
 * Code-behind for the ZM button module user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZMBtnModuleView.xaml の相互作用ロジック
    /// </summary>
    public partial class ZMBtnModuleView : UserControl {
        #region コンストラクタ
        public ZMBtnModuleView() {
            InitializeComponent();
        }
        #endregion
    }
}
