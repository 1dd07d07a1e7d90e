/*
 * Backs a channel name editor: the view model wraps the name data object that DataStatic returns
 * for a channel and clone flag, passes name edits straight through to it, and formats the
 * channel's kind and number for display. It subscribes to DataStatic's static
 * SecuritySettingChanged event when built and unsubscribes in OnDispose, so each instance must be
 * disposed. On that event it raises IsEnabledCtrl again so bound controls re-query the security
 * check.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    public abstract class ChNameViewModelBase : DataViewModelBase
    {
        /// <summary>
        /// The data object is fetched and handed to the base constructor before ChInfo is assigned,
        /// so ChInfo is still null while the base constructor runs.
        /// </summary>
        protected ChNameViewModelBase(ChannelInfo nChInfo, bool bClone)
            : base(DataStatic.Instance.GetChNameObj(nChInfo, bClone))
        {
            try
            {
                ChInfo = nChInfo;
                // A handler on a static event keeps this view model reachable until OnDispose
                // removes it.
                DataStatic.SecuritySettingChanged += new EventHandler(DataStatic_SecuritySettingChanged);
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        public ChannelInfo ChInfo { get; private set; }

        public bool IsStereo
        {
            get { return DataConst.IsStereoChKind(ChInfo.ChKind); }
        }

        public NameDataObj DataObj
        {
            // Yields null when the wrapped object is not a NameDataObj, and NameText then throws
            // on access.
            get { return _data as NameDataObj; }
        }

        public virtual string NameText
        {
            get 
            { 
                return DataObj.NameText; 
            }
            set 
            {
                DataObj.NameText = value; 
            }
        }

        public string ChKindText
        {
            get { return M864DStringHelper.GetChKindString(ChInfo.ChKind); }
        }

        public string ChNoText
        {
            get { return M864DStringHelper.GetChNoString(ChInfo); }
        }

        public virtual bool IsEnabledCtrl
        {
            get
            {
                // Controls are disabled only when user levels are switched on and the level
                // required for the Config target compares above the logged-on level; in every
                // other case they stay enabled.
                if (DataStatic.Instance.IsUserLevelOn() &&
                    DataStatic.Instance.GetSecurityLevel(SecurityTarget.Config) > DataDynamic.UserLogonLevel)
                {
                    return false;
                }
                return true;
            }
        }

        protected override void OnDispose(bool bDisposing)
        {
            if (!_IsDisposed)
            {
                // A newly created delegate still removes the handler added in the constructor,
                // because delegates compare equal by target and method.
                DataStatic.SecuritySettingChanged -= new EventHandler(DataStatic_SecuritySettingChanged);
            }
            base.OnDispose(bDisposing);
        }

        private void DataStatic_SecuritySettingChanged(object sender, EventArgs e)
        {
            try
            {
                // Catching here keeps an exception from propagating out of DataStatic's event
                // raise, where it would skip the remaining handlers.
                OnPropertyChanged("IsEnabledCtrl");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
