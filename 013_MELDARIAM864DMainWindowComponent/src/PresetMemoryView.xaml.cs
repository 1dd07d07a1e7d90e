/*
 * Code-behind for a WPF user control whose content is defined entirely in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.MainWindowComponents
{
    /// <summary>
    /// Interaction logic for PresetMemoryView.xaml
    /// </summary>
    public partial class PresetMemoryView : UserControl
    {
        public PresetMemoryView()
        {
            // Loads and builds the element tree declared in the XAML.
            InitializeComponent();
        }
    }
}
