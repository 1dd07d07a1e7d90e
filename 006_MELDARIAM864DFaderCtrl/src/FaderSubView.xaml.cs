/*
 * Code-behind for the fader sub-view user control; its constructor only loads the control's XAML
 * through InitializeComponent, so any behaviour comes from that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.MeterCtrl;
using MELDARIA.M864D.Data;
using Microsoft.Win32;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.Windows.Threading;

namespace MELDARIA.M864D.FaderCtrl
{
	/// <summary>
	/// FaderSubView.xaml の相互作用ロジック
	/// </summary>
	public partial class FaderSubView : UserControl
	{
		public FaderSubView()
		{
			this.InitializeComponent();
		}
	}
}
