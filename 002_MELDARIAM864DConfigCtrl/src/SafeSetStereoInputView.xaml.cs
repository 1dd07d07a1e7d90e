/*
 * Code-behind for a WPF user control; its layout is defined in the paired XAML, and the
 * constructor only loads it.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

#endregion

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// Interaction logic for SafeSetStereoInputView.xaml
    /// </summary>
    public partial class SafeSetStereoInputView : UserControl
    {
        /// <summary>
        /// インスタンスを初期化するコンストラクタです。
        /// </summary>
        public SafeSetStereoInputView()
        {
            // Builds the XAML-declared element tree; named child elements are unset until this
            // runs.
            this.InitializeComponent();
        }
    }
}
