/*
 * Code-behind for the mono input module view, which only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.OperationMainView
{
    /// <summary>
    /// OperationModuleMonoInputView.xaml の相互作用ロジック
    /// </summary>
    public partial class OperationModuleMonoInputView : UserControl
    {
        public OperationModuleMonoInputView()
        {
            InitializeComponent();
        }
    }
}
