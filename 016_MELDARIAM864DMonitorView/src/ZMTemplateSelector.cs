/*
 * Chooses the data template for a ZM view model by the RMType of its data, with one resource key
 * for each of the five handled types.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZMコントロールのデータテンプレートセレクター
    /// </summary>
    public class ZMTemplateSelector : DataTemplateSelector {
        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            FrameworkElement element = container as FrameworkElement;
            // Null is returned for a container that is not a FrameworkElement, for any item that
            // is not a ZMViewModel, and for a type with no branch below.
            if(element==null || item==null || !(item is ZMViewModel)) {
                return null;
            }
            ZMViewModel nViewModel=item as ZMViewModel;
            if(nViewModel ==null) {
                return null;
            }
            if(nViewModel.DataObj.RMType==ZMType.None) {
                // FindResource throws if the key is not found from the element; the choice is made
                // only when WPF calls the selector, not again on a later RMType change.
                return element.FindResource("ZMNoneDataTemplate") as DataTemplate;
            }
            if(nViewModel.DataObj.RMType==ZMType.ZM9011) {
                return element.FindResource("ZM9011DataTemplate") as DataTemplate;
            }
            if(nViewModel.DataObj.RMType==ZMType.ZM9012) {
                return element.FindResource("ZM9012DataTemplate") as DataTemplate;
            }
            if(nViewModel.DataObj.RMType==ZMType.ZM9013) {
                return element.FindResource("ZM9013DataTemplate") as DataTemplate;
            }
            if(nViewModel.DataObj.RMType==ZMType.ZM9014) {
                return element.FindResource("ZM9014DataTemplate") as DataTemplate;
            }

            return null;
        }
    }
}
