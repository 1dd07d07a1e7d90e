/*
 * Coordinates the child view models of an equalizer control around three shared data objects:
 * graph ranges, channel data and graph line info. The graph window, table, selection and option
 * children are created on first read and reused after that. The panel child is rebuilt each time
 * the channel object raises its active-point event: the old panel is disposed, a new one is built
 * for the new point, a PanelViewModel change is announced, and the selection child is moved to the
 * same point. PanelViewModel stays null until that event first fires.
 */
using System;
using MELDARIA.MVVMHelper;
using System.Windows;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    public class EQCtrlViewModel : DataViewModelBase
    {
        protected EQWndViewModel _GraphWndViewModel;
        protected EQTableViewModel _TableViewModel;
        protected EQPanelViewModel _PanelViewModel;
        private EQSelPartViewModel _SelPartViewModel;
        private EQOptionViewModel _OptionViewModel;

        /// <summary>
        /// The handler is attached to the channel object here and never detached in this class, so
        /// it stays subscribed for as long as the channel object raises the event. Errors are
        /// logged and then rethrown to the caller.
        /// </summary>
        public EQCtrlViewModel(GraphMinMaxDataObj objData, EQChnlDataObj objEQChnl, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData)
        {
            try
            {
                this.ChDataObj = objEQChnl;
                this.ChDataObj.NotifyActiveEQPointChanged += new EventHandler<NotifyActiveEQPointChangedEventArgs>(this.ChDataObj_NotifyActiveEQPointChanged);

                this.GraphLineInfoObj = objGraphLineInfo;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        protected GraphMinMaxDataObj GraphDataObj
        {
            get
            {
                return this._data as GraphMinMaxDataObj;
            }
        }

        private EQChnlDataObj ChDataObj
        {
            get;
            set;
        }

        public GraphLineInfoDataObj GraphLineInfoObj
        {
            get;
            private set;
        }

        public bool IsDispTable
        {
            get { return this.GraphDataObj.IsDispTable; }
        }

        public EQWndViewModel GraphWndViewModel
        {
            get
            {
                // Built once on first read; the window child shares the same three data objects
                // held here rather than getting copies.
                if (_GraphWndViewModel == null)
                    _GraphWndViewModel = new EQWndViewModel(GraphDataObj, ChDataObj, GraphLineInfoObj);

                return _GraphWndViewModel;
            }
        }

        // テーブル（下段）
        public EQTableViewModel TableViewModel
        {
            get
            {
                // 表示非表示の切り替え可能かどうか
                if (GraphDataObj.IsEnableDispTable == false)
                    return null;

                if (_TableViewModel == null)
                    _TableViewModel = new EQTableViewModel(this.ChDataObj);

                return _TableViewModel;
            }
        }

        // パネル（上段）
        public EQPanelViewModel PanelViewModel
        {
            get
            {
                return _PanelViewModel;
            }
        }

        // 左
        public EQSelPartViewModel SelPartViewModel
        {
            get
            {
                if (this._SelPartViewModel == null)
                {
                    this._SelPartViewModel = new EQSelPartViewModel(this.ChDataObj);
                }

                return this._SelPartViewModel;
            }
        }

        // 右
        public EQOptionViewModel OptionViewModel
        {
            get
            {
                if (_OptionViewModel == null)
                    _OptionViewModel = new EQOptionViewModel(GraphDataObj);

                return _OptionViewModel;
            }
        }

        /// <summary>
        /// Errors from rebuilding the panel are logged and swallowed, so they do not propagate back
        /// into the channel object that raised the event.
        /// </summary>
        private void ChDataObj_NotifyActiveEQPointChanged(object sender, NotifyActiveEQPointChangedEventArgs e)
        {
            try
            {
                this.ChangeActiveEQPoint(e.DataObj);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// The new panel is stored before the notification is raised, so bindings that reread
        /// PanelViewModel get the new instance and not the disposed one.
        /// </summary>
        private void ChangeActiveEQPoint(EQPointDataObj objData)
        {
            // イコライザパネルの更新
            this._PanelViewModel = this.CreateEQPanelViewModel(objData);
            base.OnPropertyChanged("PanelViewModel");

            // 選択されたチャンネルリストの更新
            this.SelPartViewModel.ChangeActivePoint(objData);
        }
        /// <summary>
        /// Overridable factory. The caller overwrites the field with whatever is returned, so an
        /// override that skips this base call must dispose the previous panel itself.
        /// </summary>
        protected virtual EQPanelViewModel CreateEQPanelViewModel(EQPointDataObj objData)
        {
            // 更新前に今のパネルを破棄する
            if (this._PanelViewModel != null)
            {
                this._PanelViewModel.Dispose();
            }

            return new EQPanelViewModel(objData);
        }
    }
}
