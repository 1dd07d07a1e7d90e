using System.Windows;

namespace MELDARIA.M864D.UsabilityHelper
{
    /// <summary>
    /// メイン画面に所有されるフローティングウィンドウ。表示内容は DataContext から。
    /// </summary>
    public partial class FloatingWindow : Window
    {
        public FloatingWindow()
        {
            // This loads the XAML layout and must run before any element is used.
            InitializeComponent();
        }
    }
}
