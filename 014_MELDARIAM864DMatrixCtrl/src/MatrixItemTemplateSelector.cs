/*
 * Chooses the data template for each cell of the matrix grid by its view model type, looking the
 * template up by key in the container's resources.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MatrixCtrl
{
    public class MatrixItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;

            if (element != null && item != null)
            {
                // Only items implementing IMatrixItemViewModel are considered; inside that branch,
                // the concrete type picks the key. FindResource throws if a key is missing. An
                // unmatched type, or a null item or container, falls through to null.
                if (item is IMatrixItemViewModel)
                {
                    MatrixItemViewModel mi = item as MatrixItemViewModel;
                    if (mi != null)
                    {
                        return element.FindResource("MatrixItemTemplate") as DataTemplate;
                    }
                    else if (item is MatrixNameLabelItemViewModel)
                    {
                        return element.FindResource("NumberItemTemplate") as DataTemplate;
                    }
                    else if (item is MatrixStereoChViewModel)
                    {
                        return element.FindResource("MatrixStereoChItemTemplate") as DataTemplate;
                    }
                    else if (item is MatrixRecOutItemViewModel)
                    {
                        return element.FindResource("MatrixRecOutItemTemplate") as DataTemplate;
                    }
                }

            }

            return null;
        }
    }
}
