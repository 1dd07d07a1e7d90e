/*
 * A user control that turns any left mouse press inside it into its own bubbling
 * EQSelPointViewSelect routed event. Ancestors can react to the selection without knowing the
 * control's inner elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
	/// <summary>
	/// EQSelPointView.xaml ̑ƘAh b N̒
	/// </summary>
	public partial class EQSelPointView : UserControl
	{
		#region --// Contructor //--

		public EQSelPointView()
		{
			try {
				InitializeComponent();
				// The preview event tunnels down, so this control sees it before its child
				// elements do. A press anywhere inside is caught even if a child handles the
				// normal event.
				PreviewMouseLeftButtonDown += new MouseButtonEventHandler(EQSelPointView_PreviewMouseLeftButtonDown);
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		#endregion

		#region --// Public Event //--

		public event RoutedEventHandler EQSelPointViewSelect
		{
			add { AddHandler(EQSelPointViewSelectEvent, value); }
			remove { RemoveHandler(EQSelPointViewSelectEvent, value); }
		}

		#endregion

		#region --// Public Event Definition//--

		// Ird[Cxg`
		public static readonly RoutedEvent EQSelPointViewSelectEvent = 
			EventManager.RegisterRoutedEvent(
				"EQSelPointViewSelect",
				RoutingStrategy.Bubble,
				typeof(RoutedEventHandler),
				typeof(EQSelPointView)
			);
		#endregion

		#region --// Event Handler //--

		private void EQSelPointView_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try {
				// _CAO
				RaiseEvent(new RoutedEventArgs(EQSelPointViewSelectEvent));
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion

	}
}
