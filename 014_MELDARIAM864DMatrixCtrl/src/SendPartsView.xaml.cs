/*
 * Code-behind for a WPF user control; its constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// SendPartsView.xaml の相互作用ロジック
    /// </summary>
    public partial class SendPartsView : UserControl
    {
        public SendPartsView()
        {
            InitializeComponent();
        }
    }
}
