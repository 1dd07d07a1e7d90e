/*
 * Manages the tone control view models for one channel. The constructor builds one graph min/max
 * object in tone mode and one graph line info object for the entity's channel. The box, sub and
 * contents view models are each created on first access and cached, and all three receive these
 * same graph line info instance. The sub and contents view models also share the min/max instance.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;
using MELDARIA.M864D.ToneCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public class ToneCtrlManager : SignalProcessingViewManagerBase
    {
        private GraphMinMaxDataObj _objGraphMinMax;
        private GraphLineInfoDataObj _objGraphLineInfo;

        public ToneCtrlManager(ToneChnlDataObj objData)
            : base(objData)
        {
            // A null objData fails here at objData.BoxEntity; the error is logged and rethrown, so
            // no manager is returned.
            try
            {
                _objGraphMinMax = new GraphMinMaxDataObj(GraphTypeMode.Tone, false);
                _objGraphLineInfo = new GraphLineInfoDataObj(objData.BoxEntity.Channel);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex; // rethrow
            }
        }

        public override IBoxViewModel BoxViewModel
        {
            get
            {
                if (_BoxViewModel == null)
                {
                    // The box view model gets only the line info and not the min/max object.
                    _BoxViewModel = new ToneBoxViewModel(_objData as ToneChnlDataObj, _objGraphLineInfo);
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
                    // Passing the shared graph objects keeps the sub and contents views working on
                    // the same graph state.
                    _SubViewModel = new ToneSubViewModel(_objData as ToneChnlDataObj, _objGraphMinMax, _objGraphLineInfo);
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
                    _ContentsViewModel = new ToneContentsViewModel(_objData as ToneChnlDataObj, _objGraphMinMax, _objGraphLineInfo);
                }
                return _ContentsViewModel;
            }
        }
    }
}
