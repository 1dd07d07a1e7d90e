using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// メータコントロールのデータテンプレートセレクター
    /// </summary>
    public class MeterTemplateSelector : DataTemplateSelector {
        /// <summary>
        /// Mono inputs and rec outputs share one bar meter template, mono outputs use the second one,
        /// and stereo inputs use the stereo one. Every other kind, and any other item, gets null. The three keys must be
        /// found from the container, or FindResource throws.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            FrameworkElement frmElement = container as FrameworkElement;
            if (frmElement == null || item == null || !(item is MeterBoxViewModelBase)) {
                return null;
            }

            MeterBoxViewModelBase vmBase = item as MeterBoxViewModelBase;
            if (vmBase != null) {
                switch (vmBase.BoxEntity.ChKind) {
                    case ChKind.MonoInput:
                    case ChKind.RecOutput:
                        return frmElement.FindResource("OperationBarMeter_DataTemplate") as DataTemplate;
                    case ChKind.MonoOutput:
                        return frmElement.FindResource("OperationBarMeter_DataTemplate2") as DataTemplate;
                    case ChKind.StereoInput:
                        return frmElement.FindResource("OperationStereoBarMeter_DataTemplate") as DataTemplate;
                    default:
                        return null;
                }
            }
            return null;
        }
    }
}
