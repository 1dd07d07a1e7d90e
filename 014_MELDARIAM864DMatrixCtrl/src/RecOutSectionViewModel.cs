/*
 * View model for the rec output section of the assign view. It exposes the box, a control enable
 * flag and the safe-target flag from its data object, plus four parts view models, one for each
 * bus from Bus1 to Bus4. Each parts view model is built on first access from the data object's
 * item for that bus and then kept. IsEnabledCtrl is the inverse of IsProtected, and
 * DataModel_NotifyPropertyChanged re-raises it whenever IsProtected changes.
 */
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.MatrixCtrl
{
    public class RecOutSectionViewModel : DataViewModelBase, ISubViewModel, System.IDisposable, IChangeSafeSettableViewModel
    {
        public RecOutSectionViewModel(MatrixRecOutChDataObj objData)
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

        private MatrixRecOutChDataObj DataObj
        {
            get { return _data as MatrixRecOutChDataObj; }
        }

        public bool IsEnabledCtrl
        {
            get { return !DataObj.IsProtected; }
        }

        private RecOutPartsViewModel _PartsViewModel1;
        public RecOutPartsViewModel PartsViewModel1
        {
            get
            {
                // Every PartsViewModel accessor follows this lazy pattern; only the bus passed to
                // GetMatrixItemDataObj differs.
                if (_PartsViewModel1 == null)
                {
                    MatrixOnOffDataObj objDataOnOff = DataObj.GetMatrixItemDataObj(BusKind.Bus1);
                    _PartsViewModel1 = new RecOutPartsViewModel(objDataOnOff);
                }
                return _PartsViewModel1;
            }
        }

        private RecOutPartsViewModel _PartsViewModel2;
        public RecOutPartsViewModel PartsViewModel2
        {
            get
            {
                if (_PartsViewModel2 == null)
                {
                    MatrixOnOffDataObj objDataOnOff = DataObj.GetMatrixItemDataObj(BusKind.Bus2);
                    _PartsViewModel2 = new RecOutPartsViewModel(objDataOnOff);
                }
                return _PartsViewModel2;
            }
        }

        private RecOutPartsViewModel _PartsViewModel3;
        public RecOutPartsViewModel PartsViewModel3
        {
            get
            {
                if (_PartsViewModel3 == null)
                {
                    MatrixOnOffDataObj objDataOnOff = DataObj.GetMatrixItemDataObj(BusKind.Bus3);
                    _PartsViewModel3 = new RecOutPartsViewModel(objDataOnOff);
                }
                return _PartsViewModel3;
            }
        }

        private RecOutPartsViewModel _PartsViewModel4;
        public RecOutPartsViewModel PartsViewModel4
        {
            get
            {
                if (_PartsViewModel4 == null)
                {
                    MatrixOnOffDataObj objDataOnOff = DataObj.GetMatrixItemDataObj(BusKind.Bus4);
                    _PartsViewModel4 = new RecOutPartsViewModel(objDataOnOff);
                }
                return _PartsViewModel4;
            }
        }

        /// <summary>
        /// Exceptions from the base handler or from raising the notification are logged and
        /// swallowed, so they don't propagate back to the data object.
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
                WPFHelper.LoggingHelper.ErrorLog(ex);
            }

        }

        #region IChangeSafeSettableViewModel メンバ

        public bool IsSafeTarget
        {
            // Read through from the data object; no change notification for it is raised in this
            // class.
            get { return DataObj.IsSafeTarget; }
        }

        #endregion
    }
}
