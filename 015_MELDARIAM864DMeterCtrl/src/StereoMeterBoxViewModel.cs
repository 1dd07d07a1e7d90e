/*
 * Builds the view model for a two-channel meter box. The constructor derives the level area from
 * the box's channel kind, then builds left and right area infos for the same channel. It fetches
 * one level status object for each side. Failures are logged and rethrown, so no half-built
 * instance is returned.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MeterCtrl
{
    public class StereoMeterBoxViewModel : MeterBoxViewModelBase
    {
        public LevelStatusObj _DataObjL;
        public LevelStatusObj _DataObjR;

        public StereoMeterBoxViewModel(BoxEntity entBox)
            : base(entBox)
        {
            try
            {
                // The area must be resolved first, because both infos are built from it.
                LevelArea area = DataConst.GetRelationLevelArea(base.BoxEntity.ChKind);
                LevelAreaInfo infoL = LevelAreaInfo.GetLevelAreaInfo(area, base.BoxEntity.Channel, StereoLR.ST_L);
                LevelAreaInfo infoR = LevelAreaInfo.GetLevelAreaInfo(area, base.BoxEntity.Channel, StereoLR.ST_R);
                _DataObjL = DataDynamic.Instance.GetLevelStatusObj(infoL);
                _DataObjR = DataDynamic.Instance.GetLevelStatusObj(infoR);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public string ViewName { get { return "StereoMeter"; } }
        public LevelStatusObj DataObjL { get { return _DataObjL; } }
        public LevelStatusObj DataObjR { get { return _DataObjR; } }
    }
}
