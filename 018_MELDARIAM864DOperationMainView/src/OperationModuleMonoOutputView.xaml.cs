/*
 * Code-behind for the mono output module view, which only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.OperationMainView
{
    /// <summary>
    /// OperationModuleMonoOutputView.xaml の相互作用ロジック
    /// </summary>
    public partial class OperationModuleMonoOutputView : UserControl
    {
        public OperationModuleMonoOutputView()
        {
            InitializeComponent();
        }
    }
}
