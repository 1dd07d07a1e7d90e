using System;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.PEQCtrl
{
    /// <summary>
    /// PEQ のサブビュー（EQ グラフ、ポイント選択、パネル、グルーピング）
    /// </summary>
    public class PEQSubViewModel : EQCtrlViewModel, ISubViewModel
    {
        private GroupingBtnViewModel _GrBtnViewModel;

        public PEQSubViewModel(PEQChnlDataObj objData, GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo)
            : base(objGraphMinMax, objData, objGraphLineInfo)
        {
            try
            {
                // Kept with its concrete type because BoxEntity, ViewName and the grouping button
                // need PEQChnlDataObj members.
                PEQDataObj = objData;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public PEQChnlDataObj PEQDataObj { get; private set; }

        public BoxEntity BoxEntity { get { return PEQDataObj.BoxEntity; } }

        public string ViewName { get { return "PEQ " + BoxEntity.ChInfo.ChNo.ToString(); } }

        public GroupingBtnViewModel GrBtnViewModel
        {
            get
            {
                // The grouping button is built on first access and disposed together with this
                // view model.
                if (_GrBtnViewModel == null)
                {
                    _GrBtnViewModel = new GroupingBtnViewModel(PEQDataObj);
                }
                return _GrBtnViewModel;
            }
        }

        protected override void OnDispose(bool bDisposing)
        {
            if (!_IsDisposed && bDisposing && _GrBtnViewModel != null)
            {
                _GrBtnViewModel.Dispose();
                _GrBtnViewModel = null;
            }
            base.OnDispose(bDisposing);
        }
    }
}
