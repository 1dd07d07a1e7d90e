/*
 * Code-behind for a user control that only loads its XAML; it sets no DataContext, so it takes one
 * from its parent element.
 */
using System.Windows;

using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ExtCmdTargetSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ExtCmdTargetSettingView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExtCmdTargetSettingView()
        {
            InitializeComponent();
        }
    }
}
