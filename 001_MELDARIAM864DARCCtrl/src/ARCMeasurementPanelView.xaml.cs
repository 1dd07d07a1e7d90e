/*
 * A code-behind for the ARC measurement panel that fills its labels, buttons and border tooltips
 * with localized strings from the shared resources.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// <para>ARC 측정/실행 Panel</para>
    /// </summary>
    public partial class ARCMeasurementPanelView : UserControl
    {
        /// <summary>
        /// <para>생성자</para>
        /// </summary>
        public ARCMeasurementPanelView()
        {
            InitializeComponent();
            // The named elements exist only after InitializeComponent, so every resource
            // assignment has to come after that call.
            m_txtStartFreq.Text = Data.Properties.Resources.ARC_PARAM_STARTFREQ;
            m_txtStopFreq.Text = Data.Properties.Resources.ARC_PARAM_STOPFREQ;
            m_txtSweepTime.Text = Data.Properties.Resources.ARC_PARAM_SWEEPTIME;
            m_txtOutputLevelAdjust.Text = Data.Properties.Resources.ARC_PARAM_OUTPUTLEVELADJUST;

            m_btnTest.Content = Data.Properties.Resources.ARC_MEAS_TESTSOUND;
            m_btnMeasure.Content = Data.Properties.Resources.ARC_MEAS_MEASURE;
            m_btnInitialize.Content = Data.Properties.Resources.ARC_MEAS_INITIALIZE;

            //ToolTip설정
            ToolTip tp = new ToolTip();
            tp.Content = Data.Properties.Resources.ARC_ToolTip_MATRIXASSIGN;
            this.m_bdMeasurement.ToolTip = tp;

            ToolTip tp1 = new ToolTip();
            tp1.Content = Data.Properties.Resources.ARC_ToolTip_INITIALIZE;
            this.m_bdInitialize.ToolTip = tp1;
        }
    }
}
