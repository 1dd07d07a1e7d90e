/*
 * Supplies the box and section view models for a mono matrix channel's data object. Each view
 * model is created on first read and then cached, so every caller shares one instance.
 */
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Manager
{
    public class AssignCtrlManager : SignalProcessingViewManagerBase
    {
        #region constructor

        public AssignCtrlManager(MatrixMonoChDataObj objData)
            : base(objData)
        {
        }

        #endregion constructor

        #region public property

        public override IBoxViewModel BoxViewModel
        {
            get
            {
                if (_BoxViewModel == null)
                {
                    // The constructor accepts only a MatrixMonoChDataObj, so this cast gets the
                    // object handed to the base constructor, as long as the base keeps it in
                    // _objData.
                    _BoxViewModel = new MatrixCtrl.AssignBoxViewModel(_objData as MatrixMonoChDataObj);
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
                    _SubViewModel = new MatrixCtrl.AssignSectionViewModel(_objData as MatrixMonoChDataObj);
                }
                return _SubViewModel;
            }
        }

        #endregion public property
    }
}
