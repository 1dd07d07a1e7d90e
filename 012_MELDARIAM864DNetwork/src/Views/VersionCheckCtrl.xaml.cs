using System.Windows.Controls;

namespace MELDARIA.M864D.Network.Views
{
    /// <summary>
    /// VersionCheckCtrl.xaml の相互作用ロジック（接続設定ダイアログのバージョン確認ページ）
    /// </summary>
    public partial class VersionCheckCtrl : UserControl
    {
        public VersionCheckCtrl()
        {
            // Only loads the XAML; content and bindings come from the markup.
            InitializeComponent();
        }
    }
}
