/*
 * Code-behind for a WPF user control; its constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// MatrixItemView.xaml の相互作用ロジック
    /// </summary>
    public partial class MatrixItemView : UserControl
    {
        public MatrixItemView()
        {
            InitializeComponent();
        }
    }
}
