/*
 * Contract for a page: boolean hooks for activation, enablement and back, next and finish steps,
 * plus a settable parent sheet and a read-only title.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.WPFHelper
{
    #region PropertyPage Interface
    public interface IPropertyPage
    {
        bool OnSetActive();
        bool OnWizardBack();
        bool OnWizardNext();
        bool OnWizardFinish();
        bool IsPageEnabled();
        PropertySheet ParentSheet { get; set; }
        String SheetTitle { get; }
    }
    #endregion
}
