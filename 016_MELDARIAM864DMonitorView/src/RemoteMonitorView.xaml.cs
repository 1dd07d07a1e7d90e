/*
 * Code-behind for the remote monitor user control; its constructor just loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// RemoteMonitorView.xaml の相互作用ロジック
    /// </summary>
    public partial class RemoteMonitorView : UserControl {
        #region コンストラクタ
        public RemoteMonitorView() {
            InitializeComponent();
        }
        #endregion
    }
}
