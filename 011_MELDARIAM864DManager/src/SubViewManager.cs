/*
 * Holds the view model shown in the sub view and swaps it when the target box changes.
 * ChangeContents asks a supplied delegate for the manager of the new box and takes that manager's
 * SubViewModel, or null. When the popup sub view is visible, it raises
 * NotifySubViewModelChangedEvent through ShowPopup so that listeners receive the new model.
 */
using System;

using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.Manager;

namespace MELDARIA.M864D.Manager
{
    public class SubViewManager : ISubViewModel, IDisposable
    {
        /// <summary>
        /// Supplied by the owner and called once per ChangeContents; a null result clears the sub
        /// view.
        /// </summary>
        private Func<BoxEntity, ISPViewManager> m_dlgGetSPVManager;

        #region Contructor and Destructor

        public SubViewManager(Func<BoxEntity, ISPViewManager> dlgGetSPVManager)
        {
            try
            {
                m_dlgGetSPVManager = dlgGetSPVManager;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public void Dispose()
        {
            OnDispose();
        }

        /// <summary>
        /// Empty hook for derived classes; Dispose only forwards to it.
        /// </summary>
        protected virtual void OnDispose()
        {
            
        }

        #endregion

        #region Public Events
        public event EventHandler<NotifySubViewModelChangedEventArgs> NotifySubViewModelChangedEvent;
        #endregion

        #region ISubViewModel Members

        public ISubViewModel SubViewModel
        {
            get;
            private set;
        }

        public string ViewName
        {
            get
            {
                // Returns an empty string instead of null while no sub view model is set.
                if (SubViewModel != null)
                {
                    return SubViewModel.ViewName;
                }

                return string.Empty;
            }
        }

        #endregion

        #region ISubViewManager Members

        public BoxEntity BoxEntity 
        { 
            get
            {
                return null;
            }
        }

        #endregion

        #region Public property

        private bool IsPopupEnable
        {
            get
            {
                //Viewの状態情報を取得
                return ViewSettings.Instance.GetViewStateData(ManagedViewKind.PopupSub).Visible;
            }
        }

        #endregion

        #region Public method

       
        //ターゲットボックス変更時にSubViewのコンテンツを変更
        public void ChangeContents(BoxEntity entBox)
        {
            // entBox is read below only when a manager is found, so a null entBox passes only if
            // the delegate returns null for it.
            ISPViewManager objSPV = m_dlgGetSPVManager(entBox);
            if (objSPV != null)
            {
                //SPVを非アクティブへ
                if (SubViewModel != null)
                {
                    SubViewModel = null;
                }

                // Main In用の初期化
                if ((entBox.BoxType == BoxType.AUTOMUTE) && (entBox.Channel == 1))
                {
                    // S/M/L ch の気の利いた切り替え
                    AutoMuteCtrl.AutoMuteContentsViewModel objReq = objSPV.SubViewModel as AutoMuteCtrl.AutoMuteContentsViewModel;
                    if (objReq != null)
                    {
                        // For auto-mute on channel 1, the stereo input selection is set to SI2
                        // before the model is shown; other boxes and channels are left as they
                        // are.
                        objReq.InputCtrlViewModel.InputCtrlViewModel.ActiveSI = StereoInputKind.SI2;
                    }
                }

                // このまま代入でOK
                SubViewModel = objSPV.SubViewModel;
            }
            else
            {
                SubViewModel = null;
            }

            // Popup visibility is read at call time, so changes made while the popup is hidden
            // raise no event; ShowPopup can be called directly to push the current model.
            if (IsPopupEnable)
            {
                ShowPopup();
            }
        }

        public void ShowPopup()
        {
            if (NotifySubViewModelChangedEvent != null)
            {
                // The argument carries the current SubViewModel, which is null when no manager was
                // found.
                NotifySubViewModelChangedEvent(this, new NotifySubViewModelChangedEventArgs(SubViewModel));
            }
        }
        
        #endregion
    }
}
