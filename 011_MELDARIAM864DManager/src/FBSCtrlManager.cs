/*
 * Builds the box and sub view models for an FBS channel. The constructor creates two graph data
 * objects: min/max settings for the FBS graph type, and line info for the box's channel. The box
 * view model receives the line info object and the sub view model receives both, and each view
 * model is created once on first read.
 */
using System;

using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Manager
{
    public class FBSCtrlManager : SignalProcessingViewManagerBase
    {
        private EQCtrl.GraphMinMaxDataObj _objGraphMinMax;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "<保留中>")]
        private EQCtrl.GraphLineInfoDataObj _objGraphLineInfo;

        public FBSCtrlManager(IBoxDataObjBase objData)
            : base(objData)
        {
            try
            {
                // Failures while creating the graph objects are logged and rethrown, so the
                // manager is never left half built.
                _objGraphMinMax = new EQCtrl.GraphMinMaxDataObj(GraphTypeMode.FBS, true);
                _objGraphLineInfo = new EQCtrl.GraphLineInfoDataObj(objData.BoxEntity.Channel);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public override IBoxViewModel BoxViewModel
        {
            get
            {
                if (_BoxViewModel == null)
                {
                    _BoxViewModel = new FBSCtrl.FBSBoxViewModel(_objData, _objGraphLineInfo);
                }
                return _BoxViewModel;
            }
        }

        public override ISubViewModel SubViewModel
        {
            get
            {
                if (_SubViewModel == null)
                {
                    // The data object is cast with "as", so if it is not an FBSChnlDataObj the sub
                    // view model receives null. The box view model gets the data object uncast.
                    _SubViewModel = new FBSCtrl.FBSSubViewModel(_objData as FBSChnlDataObj, _objGraphMinMax, _objGraphLineInfo);
                }
                return _SubViewModel;
            }
        }
    }
}
