using System.Windows.Controls;

namespace MELDARIA.M864D.Network.Views
{
    /// <summary>
    /// IPSettingCtrl.xaml の相互作用ロジック（接続設定ダイアログのIP設定ページ）
    /// </summary>
    public partial class IPSettingCtrl : UserControl
    {
        public IPSettingCtrl()
        {
            // Only loads the XAML; content and bindings come from the markup.
            InitializeComponent();
        }
    }
}
