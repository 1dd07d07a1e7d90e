/*
 * Code-behind for the level monitor user control; its constructor just loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// LevelMonitorView.xaml の相互作用ロジック
    /// </summary>
    public partial class LevelMonitorView : UserControl {
        #region コンストラクタ
        public LevelMonitorView() {
            InitializeComponent();
        }
        #endregion
    }
}
