/*
 * Code-behind for the all-channel ARC control panel. After loading its XAML, it fills the three
 * adjustment buttons with localized captions and tooltips from the shared data resources.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ARC ALL コントロールビュー
    /// </summary>
    public partial class ARCAllCtrlPanelView : UserControl
    {
        /// <summary>
        /// ARC ALL コントロールビュークラスのコンストラクタ
        /// </summary>
        public ARCAllCtrlPanelView()
        {
            InitializeComponent();

            // These assignments must follow InitializeComponent, because the buttons exist only
            // once the XAML has been loaded.
            m_btnModerate.Content = MELDARIA.M864D.Data.Properties.Resources.ARC_ADJ_SUBTLE;
            m_btnModerate.ToolTip = MELDARIA.M864D.Data.Properties.Resources.ARC_TT_SUBTLE;

            m_btnNormal.Content = MELDARIA.M864D.Data.Properties.Resources.ARC_ADJ_NORMAL;
            m_btnNormal.ToolTip = MELDARIA.M864D.Data.Properties.Resources.ARC_TT_NORMAL;
          
            m_btnAggressive.Content = MELDARIA.M864D.Data.Properties.Resources.ARC_ADJ_AGGRESSIVE;
            m_btnAggressive.ToolTip = MELDARIA.M864D.Data.Properties.Resources.ARC_TT_AGGRESSIVE;
        }
    }
}
