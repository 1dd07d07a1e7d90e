/*
 * User control whose code-behind only builds its XAML-declared content through
 * InitializeComponent, so its layout and any display behavior are defined in the markup.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ｱｻｲﾝﾐﾝｸﾞﾊﾟﾗﾒｰﾀ ﾀｲﾄﾙ表示
    /// </summary>
    public partial class AssignTitleView : UserControl
    {
        /// <summary>
        /// ｱｻｲﾝﾐﾝｸﾞﾊﾟﾗﾒｰﾀ ﾀｲﾄﾙ表示
        /// </summary>
        public AssignTitleView()
        {
            InitializeComponent();
        }
    }
}
