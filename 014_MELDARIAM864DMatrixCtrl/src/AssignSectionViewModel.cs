using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// 入力チャンネル(モノラル、ステレオ)のアサイン部のサブ画面 ViewModel
    /// Bus1～4 への送出の ON/OFF とレベルを BUS ごとの ViewModel で表示・編集する
    /// </summary>
    public class AssignSectionViewModel : DataViewModelBase, ISubViewModel, System.IDisposable, IChangeSafeSettableViewModel
    {
        public AssignSectionViewModel(MatrixMonoChDataObj objData)
            : base(objData)
        {
        }

        public string ViewName
        {
            get { return "ASSIGN"; }
        }

        public BoxEntity BoxEntity
        {
            get { return DataObj.BoxEntity; }
        }

        private MatrixMonoChDataObj DataObj
        {
            get { return _data as MatrixMonoChDataObj; }
        }

        /// <summary>
        /// プロテクト中は操作不可
        /// </summary>
        public bool IsEnabledCtrl
        {
            // Recomputed when IsProtected changes; see DataModel_NotifyPropertyChanged.
            get { return !DataObj.IsProtected; }
        }

        private MatrixItemViewModel _PartsViewModel1;
        public MatrixItemViewModel PartsViewModel1
        {
            get
            {
                // Created on first access and reused afterwards, one per bus.
                if (_PartsViewModel1 == null)
                {
                    _PartsViewModel1 = new MatrixItemViewModel(DataObj.GetMatrixItemDataObj(BusKind.Bus1));
                }
                return _PartsViewModel1;
            }
        }

        private MatrixItemViewModel _PartsViewModel2;
        public MatrixItemViewModel PartsViewModel2
        {
            get
            {
                if (_PartsViewModel2 == null)
                {
                    _PartsViewModel2 = new MatrixItemViewModel(DataObj.GetMatrixItemDataObj(BusKind.Bus2));
                }
                return _PartsViewModel2;
            }
        }

        private MatrixItemViewModel _PartsViewModel3;
        public MatrixItemViewModel PartsViewModel3
        {
            get
            {
                if (_PartsViewModel3 == null)
                {
                    _PartsViewModel3 = new MatrixItemViewModel(DataObj.GetMatrixItemDataObj(BusKind.Bus3));
                }
                return _PartsViewModel3;
            }
        }

        private MatrixItemViewModel _PartsViewModel4;
        public MatrixItemViewModel PartsViewModel4
        {
            get
            {
                if (_PartsViewModel4 == null)
                {
                    _PartsViewModel4 = new MatrixItemViewModel(DataObj.GetMatrixItemDataObj(BusKind.Bus4));
                }
                return _PartsViewModel4;
            }
        }

        /// <summary>
        /// The base handler runs first, then IsProtected is mapped to IsEnabledCtrl.
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                if (e.PropertyName == "IsProtected")
                {
                    this.OnPropertyChanged("IsEnabledCtrl");
                }
            }
            catch (System.Exception ex)
            {
                // Logged and not rethrown, so the data model's change notification is not
                // interrupted.
                WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }

        #region IChangeSafeSettableViewModel メンバ

        /// <summary>
        /// Forwarded from the data object without caching.
        /// </summary>
        public bool IsSafeTarget
        {
            get { return DataObj.IsSafeTarget; }
        }

        #endregion
    }
}
