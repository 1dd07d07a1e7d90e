using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// ON/OFF のみの MATRIX クロスポイント(RecOut)の ViewModel
    /// </summary>
    public class MatrixOnOffMoonViewModel : DataViewModelBase
    {
        /// <summary>
        /// This cell exposes only On/Off. It passes straight through to the data object, whose
        /// notices the base relays under the same name.
        /// </summary>
        public MatrixOnOffMoonViewModel(MatrixOnOffDataObj objData)
            : base(objData)
        {
        }

        protected MatrixOnOffDataObj DataObj
        {
            get { return _data as MatrixOnOffDataObj; }
        }

        public bool IsOn
        {
            get { return DataObj.IsOn; }
            set { DataObj.IsOn = value; }
        }
    }
}
