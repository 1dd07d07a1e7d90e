/*
 * Code-behind for the stereo input module view, which only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.OperationMainView
{
    /// <summary>
    /// OperationModuleStereoInputView.xaml の相互作用ロジック
    /// </summary>
    public partial class OperationModuleStereoInputView : UserControl
    {
        public OperationModuleStereoInputView()
        {
            InitializeComponent();
        }
    }
}
