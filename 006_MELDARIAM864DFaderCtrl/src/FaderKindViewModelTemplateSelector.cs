/*
 * Three selectors pick a WPF DataTemplate for a fader view model by looking up a resource key from
 * the container element, each for a different display (fader control, flow box, operation
 * monitor). Each one sends a FrontFaderCtrlViewModel to its front-fader template and any other
 * FaderKindViewModel to its general fader template.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.FaderCtrl
{
	/// <summary>
	/// FaderKindViewModel に対する DataTemplateSelector
	/// </summary>
	public class FaderKindViewModelTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// コンテキストを取得し、適切な DataTemplate を返す
		/// </summary>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// FindResource needs a FrameworkElement, so other containers get no template.
			FrameworkElement frameworkElement = container as FrameworkElement;
			// Null items and items that are not FaderKindViewModel get null, which leaves the
			// choice to WPF's default presentation.
			if ((frameworkElement != null) && (item != null) && (item is FaderKindViewModel))
			{
				// The front-fader test must come first: a FrontFaderCtrlViewModel that reaches
				// this point is also a FaderKindViewModel, so testing the general type first would
				// give it the plain fader template.
				if(item is FrontFaderCtrlViewModel)
					return frameworkElement.FindResource("FrontFaderCtrl_DataTemplate") as DataTemplate;
				else if (item is FaderKindViewModel)
					return frameworkElement.FindResource("FaderCtrl_DataTemplate") as DataTemplate;
			}
			return null;
		}

	}//FaderKindViewModelTemplateSelector

	//================================================================================

	/// <summary>
	/// FaderKindViewModel に対する DataTemplateSelector
	/// </summary>
	public class FlowBoxFaderKindTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// コンテキストを取得し、適切な DataTemplate を返す
		/// </summary>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			FrameworkElement frameworkElement = container as FrameworkElement;
			if ((frameworkElement != null) && (item != null) && (item is FaderKindViewModel))
			{
				// As above, the front-fader type is tested before the general fader type.
				if (item is FrontFaderCtrlViewModel)
					return frameworkElement.FindResource("BoxFrontFaderSource") as DataTemplate;
				else if (item is FaderKindViewModel)
					return frameworkElement.FindResource("BoxFaderSource") as DataTemplate;
			}
			return null;
		}

	}//FlowBoxFaderKindTemplateSelector

	//================================================================================

	/// <summary>
	/// FaderKindViewModel に対する DataTemplateSelector
	/// </summary>
	public class OperationMonitorFaderKindTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// コンテキストを取得し、適切な DataTemplate を返す
		/// </summary>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// FindResource searches up from the container and throws if the key is not found.
			FrameworkElement frameworkElement = container as FrameworkElement;
			if ((frameworkElement != null) && (item != null) && (item is FaderKindViewModel))
			{
				// As above, the front-fader type is tested before the general fader type.
				if (item is FrontFaderCtrlViewModel)
					return frameworkElement.FindResource("FrontFaderKindMonitor_DataTemplate") as DataTemplate;
				else if (item is FaderKindViewModel)
					return frameworkElement.FindResource("FaderKindMonitor_DataTemplate") as DataTemplate;
			}
			return null;
		}

	}//OperationMonitorFaderKindTemplateSelector
}
