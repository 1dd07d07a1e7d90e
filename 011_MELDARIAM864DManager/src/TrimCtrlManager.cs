/*
 * Creates the trim box, sub view and contents view models from the trim data object on first
 * request, then returns the cached instance on later requests.
 */
using MELDARIA.M864D.Data;
using MELDARIA.M864D.TrimCtrl;


namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// Trim関係のViewを管理
    /// </summary>
    public class TrimCtrlManager : SignalProcessingViewManagerBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrimCtrlManager(TrimDataObj objData)
            : base(objData)
        {
        }

        #region ISPViewManager Members

        /// <summary>
        /// BoxViewModel
        /// </summary>
        public override IBoxViewModel BoxViewModel
        {
            get
            {
                if (_BoxViewModel == null)
                {
                    // Created at most once per manager and cached in the inherited field.
                    _BoxViewModel = new TrimBoxViewModel(_objData as TrimDataObj);
                }

                return _BoxViewModel;
            }
        }

        /// <summary>
        /// SubViewModel
        /// </summary>
        public override ISubViewModel SubViewModel
        {
            get
            {
                if (_SubViewModel == null)
                {
                    // SubViewModel and ContentsViewModel each build their own
                    // TrimContentsViewModel, so the two getters return different objects over the
                    // same data.
                    _SubViewModel = new TrimContentsViewModel(_objData as TrimDataObj);
                }

                return _SubViewModel;
            }
        }

        /// <summary>
        /// ContentsViewModel
        /// </summary>
        public override IContentsViewModel ContentsViewModel
        {
            get
            {
                if (_ContentsViewModel == null)
                {
                    _ContentsViewModel = new TrimContentsViewModel(_objData as TrimDataObj);
                }

                return _ContentsViewModel;
            }
        }

        #endregion
    }
}
