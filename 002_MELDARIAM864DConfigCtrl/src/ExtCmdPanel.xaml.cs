/*
 * Supplies one tab of command parameter items. It holds the tab index and the items shown on that
 * tab, derives the tab's header range from the index, and reports whether the tab's controls are
 * editable from the global online flag.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    public class CmdParameterItemListViewModel
    {
        //--------- コンストラクタ ---------//

        public CmdParameterItemListViewModel(int nTabIndex, ObservableCollection<CmdParameterItemViewModel> colParamItemViewModel)
        {
            try
            {
                this.TabIndex = nTabIndex;
                this.CmdParamItemViewModels = colParamItemViewModel;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        //--------- プロパティ ---------//

        private int TabIndex { get; set; }
        public string HeaderText
        {
            // Each tab covers ten numbers starting at 1; for example TabIndex 0 gives "1 - 10" and
            // TabIndex 2 gives "21 - 30".
            get { return string.Format("{0} - {1}", TabIndex * 10 + 1, TabIndex * 10 + 10); }
        }

        public ObservableCollection<CmdParameterItemViewModel> CmdParamItemViewModels { get; private set; }

        public bool IsEnableCtrl
        {
            get
            {
                // Editing is allowed only while offline, and the flag is read again on every
                // access.
                return !(MELDARIA.M864D.Data.DataDynamic.IsOnline);
            }
        }
    }
}
