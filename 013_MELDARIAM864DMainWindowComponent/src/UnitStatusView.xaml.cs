/*
 * Code-behind for a WPF user control whose content is defined entirely in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.MainWindowComponents
{
    /// <summary>
    /// Interaction logic for UnitStatusView.xaml
    /// </summary>
    public partial class UnitStatusView : UserControl
    {
        public UnitStatusView()
        {
            // Loads and builds the element tree declared in the XAML.
            InitializeComponent();
        }
    }
}
