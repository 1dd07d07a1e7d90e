/*
 * Code-behind for the ARC panel view; it only loads its XAML and has no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ARCパネルビュー
    /// </summary>
    public partial class ARCPanelView : UserControl
    {
        #region コンストラクタ
        /// <summary>
        /// ARCパネルビューのコンストラクタ
        /// </summary>
        public ARCPanelView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
