using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// MATRIX クロスポイントの ON/OFF とレベル表示の ViewModel
    /// </summary>
    public class MatrixMoonViewModel : DataViewModelBase
    {
        /// <summary>
        /// This class holds no state of its own. Reads and writes go straight to the item data, and
        /// the base relays its change notices under the same names.
        /// </summary>
        public MatrixMoonViewModel(MatrixItemDataObj objData)
            : base(objData)
        {
        }

        protected MatrixItemDataObj DataObj
        {
            get { return _data as MatrixItemDataObj; }
        }

        /// <summary>
        /// 変更はデータオブジェクトから同名で通知される
        /// </summary>
        public bool IsOn
        {
            get { return DataObj.IsOn; }
            set { DataObj.IsOn = value; }
        }

        /// <summary>
        /// No range check is done here; the value is passed through as given.
        /// </summary>
        public int Level
        {
            get { return DataObj.Level; }
            set { DataObj.Level = value; }
        }
    }
}
