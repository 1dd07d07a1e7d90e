using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// メータコントロールのデータテンプレートセレクター
    /// </summary>
    public class MeterTemplateSelector : DataTemplateSelector {
        /// <summary>
        /// MIC and EX share one bar meter template, AUTO_MIC uses the second one, and ST_CHIME uses
        /// the stereo one. Every other kind, and any other item, gets null. The three keys must be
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
                    case ChKind.MIC:			// マイク
                    case ChKind.EX:				// EX
                        return frmElement.FindResource("OperationBarMeter_DataTemplate") as DataTemplate;
                    case ChKind.AUTO_MIC:					// オートマイク
                        return frmElement.FindResource("OperationBarMeter_DataTemplate2") as DataTemplate;
                    case ChKind.ST_CHIME:                   // ステレオチャイム
                        return frmElement.FindResource("OperationStereoBarMeter_DataTemplate") as DataTemplate;
                    default:
                        return null;
                }
            }
            return null;
        }
    }
}
