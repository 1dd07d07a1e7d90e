/*
 * User control whose code-behind only builds its XAML-declared content through
 * InitializeComponent; no state, handlers or data access are defined here, so behavior changes
 * belong in the markup.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ﾌｪｰﾀﾞ搭載情報 ｺﾝﾌｨｸﾞ表示
    /// </summary>
    public partial class FaderConfigView : UserControl
    {
        /// <summary>
        /// ﾌｪｰﾀﾞ搭載情報 ｺﾝﾌｨｸﾞ表示
        /// </summary>
        public FaderConfigView()
        {
            InitializeComponent();
        }
    }
}
