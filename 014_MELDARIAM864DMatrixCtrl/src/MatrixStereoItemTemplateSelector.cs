/*
 * Picks the stereo item template only for a left-side item that is not in mono mode. Right-side
 * items and all mono items get the mono template, and anything else gets null.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MatrixCtrl
{
    public class MatrixStereoItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;

            if (element != null && item != null)
            {
                if (item is MatrixStereoItemViewModel)
                {
                    MatrixStereoItemViewModel msItemViewModel = item as MatrixStereoItemViewModel;
                    if (msItemViewModel != null)
                    {
                        // Of a stereo pair, only the left item gets the stereo template; the right
                        // item falls to the mono template.
                        if (msItemViewModel.IsMono == false && msItemViewModel.IsLeft == true)
                        {
                            return element.FindResource("StereoStereoItemTemplate") as DataTemplate;
                        }
                        else
                        {
                            return element.FindResource("StereoMonoItemTemplate") as DataTemplate;
                        }
                    }
                }

            }

            return null;
        }
    }
}
