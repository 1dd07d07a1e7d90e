/*
 * Code-behind for the ZM button user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZMBtnView.xaml の相互作用ロジック
    /// </summary>
    public partial class ZMBtnView : UserControl {
        #region コンストラクタ
        public ZMBtnView() {
            InitializeComponent();
        }
        #endregion
    }
}
