/*
 * Supplies the auto-mute view models for one data object, creating each on first read and caching
 * it in fields inherited from the base class. The box view model wraps only the data object, while
 * the sub and contents view models also get the matrix data passed to the constructor.
 * SubViewModel and ContentsViewModel each build their own AutoMuteContentsViewModel, so the two
 * properties return different instances over the same data.
 */
using System;
using MELDARIA.M864D.AutoMuteCtrl;

using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public class AutoMuteCtrlManager : SignalProcessingViewManagerBase
    {
        public AutoMuteCtrlManager(IBoxDataObjBase objData, MatrixDataObj  objMatrixData): base(objData)
        {
            try
            {
                MatrixObj = objMatrixData;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        
        private MatrixDataObj MatrixObj { get; set; }

        public override IBoxViewModel BoxViewModel
        {
            get
            {
                if (_BoxViewModel == null)
                {
                    // If the data object is not an AutoMuteDataObj, the as-cast yields null and
                    // that null is what the view model receives.
                    _BoxViewModel = new AutoMuteBoxViewModel(_objData as AutoMuteDataObj);
                }
                return _BoxViewModel;
            }
        }

        public override ISubViewModel SubViewModel
        {
            get{
                if (_SubViewModel == null)
                {
                    _SubViewModel = new AutoMuteContentsViewModel(_objData as AutoMuteDataObj, MatrixObj);
                }
                return _SubViewModel;
            }
        }

        public override IContentsViewModel ContentsViewModel
        {
            get
            {
                if (_ContentsViewModel == null)
                {
                    _ContentsViewModel = new AutoMuteContentsViewModel(_objData as AutoMuteDataObj, MatrixObj);
                }
                return _ContentsViewModel;
            }
        }
    }
}
