/*
 * Builds paged view models from a list of parameter data objects. Each parameter is wrapped in its
 * own item view model and sorted into a group of ten by its parameter number. Each group then
 * becomes one page view model, numbered from zero. The page list is filled once in the constructor
 * and exposed read-only through ParamItemListViewModels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// 外部制御プリセットのパラメータ設定画面ViewModel
    /// </summary>
    public class ExtCmdParamSettingViewModel : ViewModelBase
    {
        private List<CmdParameterItemListViewModel> _ParamItemListViewModels = new List<CmdParameterItemListViewModel>();

        /// <summary>
        /// パラメータ
        /// </summary>
        public List<CmdParameterItemListViewModel> ParamItemListViewModels
        {
            get
            {
                return _ParamItemListViewModels;
            }
        }

        public ExtCmdParamSettingViewModel(List<ExtCmdParamDataObj> colParamItems)
        {
            try
            {
                //10個づつに区切る
                List<ObservableCollection<CmdParameterItemViewModel>> colParamVM = new List<ObservableCollection<CmdParameterItemViewModel>>();

                // One empty collection is created for each value that DataConst.NoEnumeration(12)
                // yields, and the group index computed below must stay within that count.
                foreach (int idx in DataConst.NoEnumeration(12))
                {
                    colParamVM.Add(new ObservableCollection<CmdParameterItemViewModel>());
                }

                foreach (ExtCmdParamDataObj objParam in colParamItems)
                {
                    // Parameter numbers are 1-based: ParamNo 1 to 10 gives group 0, 11 to 20 gives
                    // group 1, and 25 gives 24/10 = 2. A number whose group has no collection
                    // makes the indexer throw, which is logged and rethrown below.
                    int nGrpIdx = (objParam.ParamNo - 1) / 10;
                    colParamVM[nGrpIdx].Add(new CmdParameterItemViewModel(objParam));
                }

                int nPageNo = 0;

                // Every group becomes a page, including empty ones, so each page number equals its
                // group index.
                foreach (ObservableCollection<CmdParameterItemViewModel> x in colParamVM)
                {
                    _ParamItemListViewModels.Add(new CmdParameterItemListViewModel(nPageNo, x));
                    nPageNo++;
                }

            }
            catch (Exception ex)
            {
                // Failures are logged before being passed on to the caller, so construction fails
                // as a whole.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
    }
}
