/*
 * Base for meter box managers that keep a BoxEntity and expose its channel kind and number. All
 * three view models return null unless a subclass overrides BoxViewModel, the only virtual one.
 */
using System;

using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;


namespace MELDARIA.M864D.Manager
{
    public abstract class MeterViewManagerBase : ISPViewManager
    {
        #region Field

        /// <summary>
        /// Left for subclasses to fill; nothing in this class reads or sets it.
        /// </summary>
        protected IBoxViewModel _BoxViewModel;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// entBox is stored as given; ChKind and Channel read through it, so a null entBox makes
        /// them throw NullReferenceException.
        /// </summary>
        protected MeterViewManagerBase(BoxEntity entBox)
        {
            try
            {
                BoxEntity = entBox;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion

        #region SPViewManagerBase Members

        public BoxEntity BoxEntity
        {
            get;
            private set;
        }

        public ChKind ChKind
        {
            get
            {
                return BoxEntity.ChKind;
            }
        }

        public int Channel
        {
            get
            {
                return BoxEntity.Channel;
            }
        }
        #endregion

        #region ISPViewManager Members
        
        public virtual IBoxViewModel BoxViewModel
        {
            get
            {
                return null;
            }
        }

        public ISubViewModel SubViewModel
        {
            get
            {
                return null;
            }
        }

        public IContentsViewModel ContentsViewModel
        {
            get
            {
                return null;
            }
        }

        #endregion
    }
}
