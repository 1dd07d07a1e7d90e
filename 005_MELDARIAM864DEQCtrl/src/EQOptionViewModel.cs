using System;
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// EQ 画面右側のオプション（ロック、分解能、Q 表示形式、テーブル表示）
    /// </summary>
    public class EQOptionViewModel : DataViewModelBase
    {
        public EQOptionViewModel(GraphMinMaxDataObj objData)
            : base(objData)
        {
            try
            {
                // EQSettings is a shared instance that outlives this view model. OnDispose
                // unsubscribes so this object is not kept alive by the handler.
                EQSettings.GetInstance().PropertyChanged += EQSettings_PropertyChanged;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private GraphMinMaxDataObj GraphDataObj { get { return _data as GraphMinMaxDataObj; } }

        public bool IsEnableLock { get { return GraphDataObj.IsEnableLock; } }
        public bool IsEnableLock_Freq { get { return GraphDataObj.IsEnableLock_Freq; } }
        public bool IsEnableFine { get { return GraphDataObj.IsEnableFine; } }
        public bool IsEnableDispTable { get { return GraphDataObj.IsEnableDispTable; } }

        // テーブルの表示
        public bool IsDispTable
        {
            get { return GraphDataObj.IsDispTable; }
            // Writes to the data model and raises no notification itself.
            set { GraphDataObj.IsDispTable = value; }
        }

        // ロック
        public bool IsFreqLock
        {
            get { return EQSettings.GetInstance().IsFreqLock; }
            // No OnPropertyChanged here. EQSettings raises it, and EQSettings_PropertyChanged
            // re-raises it under the same name.
            set { EQSettings.GetInstance().IsFreqLock = value; }
        }

        public bool IsGainLock
        {
            get { return EQSettings.GetInstance().IsGainLock; }
            set { EQSettings.GetInstance().IsGainLock = value; }
        }

        // 分解能（微調整）
        public bool IsFineFreq
        {
            get { return M864DAppSettings.GetInstance().IsFineFreq; }
            set
            {
                // M864DAppSettings changes are not relayed here, so this setter raises its own
                // notification.
                M864DAppSettings.GetInstance().IsFineFreq = value;
                OnPropertyChanged("IsFineFreq");
            }
        }

        public bool IsFineGain
        {
            get { return M864DAppSettings.GetInstance().IsFineGain; }
            set
            {
                M864DAppSettings.GetInstance().IsFineGain = value;
                OnPropertyChanged("IsFineGain");
            }
        }

        // Q 表示形式
        public QDispMode QDispMode
        {
            get { return EQSettings.GetInstance().QDispMode; }
            set { EQSettings.GetInstance().QDispMode = value; }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // Lock and fine-adjust availability depend on the graph type, so they are
                // refreshed when it changes.
                if (e.PropertyName == "GraphType")
                {
                    OnPropertyChanged("IsEnableLock");
                    OnPropertyChanged("IsEnableLock_Freq");
                    OnPropertyChanged("IsEnableFine");
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so a failing handler does not break the model that raised
                // the event.
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void EQSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Forwards the name unchanged. This works because these properties share their
                // names with EQSettings.
                OnPropertyChanged(e.PropertyName);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        protected override void OnDispose(bool bDisposing)
        {
            // Skipped if already disposed, so the handler is removed only once.
            if (!_IsDisposed)
            {
                EQSettings.GetInstance().PropertyChanged -= EQSettings_PropertyChanged;
            }
            base.OnDispose(bDisposing);
        }
    }
}
