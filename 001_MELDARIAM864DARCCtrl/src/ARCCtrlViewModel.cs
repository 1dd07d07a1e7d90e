/*
 * A view model for the ARC equalizer control that builds on EQCtrlViewModel and owns the
 * sub-view-models for the graph window, the all-control panel, the measurement panel and the
 * grouping buttons. Each sub-view-model is created on first read and shares the one ARCDataObj
 * passed to the constructor. The view model listens to that data object so IsEnabledCtrl follows
 * IsProtected. It creates the EQ panel with a callback that reads the current AdjustStatus
 * whenever it is called. The subscription is removed in OnDispose.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.EQCtrl;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.MVVMHelper;
using System.ComponentModel;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// <para>ARCCtrlViewModel</para>
    /// </summary>
    public class ARCCtrlViewModel : EQCtrlViewModel
    {
        #region Fields

        /// <summary>
        /// These fields stay null until their property getters are first read. Only the all-control
        /// and measurement panel models are disposed in OnDispose.
        /// </summary>
        private ARCWndViewModel _ARCGraphWndViewModel = null;
        private ARCAllCtrlPanelViewModel _AllCtrlPanelViewModel = null;
        private ARCMeasurementPanelViewModel _MeasurementPanelViewModel = null;
        private GroupingBtnViewModel _GrBtnViewModel = null;  

        #endregion // Fields

        #region ctor

        /// <summary>
        /// <para>생성자</para>
        /// </summary>
        /// <param name="objData"></param>
        /// <param name="objARCData"></param>
        public ARCCtrlViewModel(GraphMinMaxDataObj objData, ARCDataObj objARCData, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData, objARCData.ChnlDataObj, objGraphLineInfo)
        {
            try
            {
                // UI 와 Binding 될 Channle Data 
                this.ARCDataObj = objARCData;
                // Because the data object holds this handler, it keeps a reference to the view
                // model until OnDispose removes it. A null objARCData already fails at the base
                // call, before this try block is reached.
                this.ARCDataObj.PropertyChanged += this.ChDataObj_PropertyChanged;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // The exception is logged and then raised again, so a failed setup still stops
                // construction.
                throw ex;
            }

        }

        /// <summary>
        /// Disposes only the panel view models this class created. ARCDataObj came in through the
        /// constructor, so here it is only unsubscribed from and dereferenced.
        /// </summary>
        protected override void OnDispose(bool bDisposing)
        {
            // The _IsDisposed check keeps a second Dispose call from disposing the panels or
            // unsubscribing again.
            if (!_IsDisposed)
            {
                if (bDisposing)
                {
                    if (this._AllCtrlPanelViewModel != null)
                    {
                        this._AllCtrlPanelViewModel.Dispose();
                        this._AllCtrlPanelViewModel = null;
                    }

                    if (this._MeasurementPanelViewModel != null)
                    {
                        this._MeasurementPanelViewModel.Dispose();
                        this._MeasurementPanelViewModel = null;
                    }

                    // cleare reference
                    this.ARCDataObj.PropertyChanged -= this.ChDataObj_PropertyChanged;
                    // The reference is cleared only after the handler is removed, because removing
                    // the handler needs the object. Swapping these two steps would throw a
                    // NullReferenceException.
                    this.ARCDataObj = null;
                }

                // The base cleanup runs on both the disposing and finalizer paths, but only while
                // _IsDisposed is false.
                base.OnDispose(bDisposing);
            }
        }

        #endregion // ctor

        #region Properties
        /// <summary>
        /// <para>UI와 Binding 될 ARC Data Object</para>
        /// </summary>
        public ARCDataObj ARCDataObj { get; private set; }

        /// <summary>
        /// Controls are enabled exactly when the ARC data is not protected, and this value is
        /// re-announced by ChDataObj_PropertyChanged.
        /// </summary>
        public Boolean IsEnabledCtrl
        {
            get
            {
                return !this.ARCDataObj.IsProtected;
            }
        }

        /// <summary>
        /// <para>ARC 그래프 윈도우?</para>
        /// </summary>
        public ARCWndViewModel GraphWndViewModel
        {
            get
            {
                // The graph window uses the base graph data and line info together with the ARC
                // channel data, which is the same channel object passed to the base constructor.
                if (this._ARCGraphWndViewModel == null)
                {
                    this._ARCGraphWndViewModel =
                        new ARCWndViewModel(this.GraphDataObj, this.ARCDataObj.ChnlDataObj, this.GraphLineInfoObj);
                }
                return _ARCGraphWndViewModel;
            }
        }

        public ARCPanelViewModel PanelViewModel
        {
            get
            {
                // This returns null if the panel held by the base is not an ARCPanelViewModel.
                return this._PanelViewModel as ARCPanelViewModel;
            }
        }

        /// <summary>
        /// <para>ARC All Panel View Model</para>
        /// </summary>
        public ARCAllCtrlPanelViewModel AllCtrlPanelViewModel
        {
            get
            {
                if (this._AllCtrlPanelViewModel == null)
                {
                    // The panel is given the same ARCDataObj, so mode changes made there are seen
                    // by CanDefaultAdjustStatus and by the measurement panel.
                    this._AllCtrlPanelViewModel = new ARCAllCtrlPanelViewModel(this.ARCDataObj);
                }
                return this._AllCtrlPanelViewModel;
            }
        }

        /// <summary>
        /// <para>측정 패널 View Model</para>
        /// </summary>
        public ARCMeasurementPanelViewModel MeasurementPanelViewModel
        {
            get
            {
                if (this._MeasurementPanelViewModel == null)
                {
                    this._MeasurementPanelViewModel = new ARCMeasurementPanelViewModel(this.ARCDataObj);
                }
                return _MeasurementPanelViewModel;
            }
        }

        /// <summary>
        /// <para>Group Button View Model</para>
        /// </summary>
        public GroupingBtnViewModel GrBtnViewModel
        {
            get
            {
                if(this._GrBtnViewModel == null)
                {
                    this._GrBtnViewModel = new GroupingBtnViewModel(this.ARCDataObj);
                }
                return this._GrBtnViewModel;
            }
        }

        #endregion // Properties


        /// <summary>
        /// Only IsProtected matters here, because IsEnabledCtrl is its inverse. Other property
        /// names are ignored.
        /// </summary>
        private void ChDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IsProtected")
                {
                    this.OnPropertyChanged("IsEnabledCtrl");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }


        protected override EQPanelViewModel CreateEQPanelViewModel(EQPointDataObj objData)
        {
            // The previous panel is disposed before a new one is returned, so each EQ point change
            // leaves one live panel.
            if (this._PanelViewModel != null)
            {
                this._PanelViewModel.Dispose();
            }

            // Passing a delegate instead of a bool lets the panel ask for the ARC status each time
            // it checks, so later AdjustStatus changes are seen.
            Func<Boolean> CanDefaultAdjustStatus = () =>
            {
                return this.CanDefaultAdjustStatus();
            };
            // A point data object that is not an ARCPointDataObj reaches the panel as null.
            return new ARCPanelViewModel(objData as ARCPointDataObj, CanDefaultAdjustStatus);
        }

        /// <summary>
        /// <para>FrqAdjust/OutputLevelAdjust Default 값으로 설정 가능 여부 값</para>
        /// <para>ARC 상태 체크</para>
        /// </summary>
        /// <returns></returns>
        private Boolean CanDefaultAdjustStatus()
        {
            // 자동 측정 중이거나 UNKNOWN 또는 NORMAL 상태이면
            if (this.ARCDataObj.AdjustStatus == ARC_AdjustStatus.None
                || this.ARCDataObj.AdjustStatus == ARC_AdjustStatus.Init
                || this.ARCDataObj.AdjustStatus == ARC_AdjustStatus.Default)
            {
                // This follows the same status rule as the all-default command, without the
                // IsProtected check. For example, Manual returns true and Default returns false.
                return false;
            }

            return true;
        }
    }
}
