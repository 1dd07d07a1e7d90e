/*
 * Picks the display template for each module view model from its concrete type and looks the
 * template up by resource key, starting at the container element and searching up through the
 * resource tree. The four checks are tried in a fixed order, and the first type match wins.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.OperationMainView
{
    /// <summary>
    /// OperationModuleItemTemplateSelector
    /// </summary>
    public class OperationModuleItemTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// 表示テンプレートの取得
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;

            // The selector returns null when the container is not a FrameworkElement, when the
            // item is null, or when the item is not a module view model. In that case WPF falls
            // back to its default handling of the item.
            if (element != null && item != null && item is OperationModuleViewModelBase)
            {

                // モジュール種別に応じた表示テンプレートの取得
                if (item is OperationModuleMonoInputViewModel)
                {
                    // FindResource throws when the key is not found in the element tree or the
                    // application resources, so each key must be defined in the XAML that hosts
                    // the items control.
                    return element.FindResource("OperationModuleMonoInputDataTemplate") as DataTemplate;
                }
                else if (item is OperationModuleStereoInputViewModel)
                {
                    return element.FindResource("OperationModuleStereoInputDataTemplate") as DataTemplate;
                }
                else if (item is OperationModuleMonoOutputViewModel)
                {
                    return element.FindResource("OperationModuleMonoOutputDataTemplate") as DataTemplate;
                }
                else if (item is OperationModuleRecOutputViewModel)
                {
                    return element.FindResource("OperationModuleRecOutputDataTemplate") as DataTemplate;
                }
            }

            // Also reached by any other module view model subclass, which then gets no template
            // from this selector.
            return null;
        }
    }
}
