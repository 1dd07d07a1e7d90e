/*
 * View model for one rec output on/off cell of the matrix grid, with a lazily built on/off child
 * view model. The column is the bus value plus 2, and the row is 13 plus ChNo, so ChNo 1 gives row
 * 14.
 */
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.MatrixCtrl
{
    public class MatrixRecOutItemViewModel : DataViewModelBase, IMatrixItemViewModel
    {
        public MatrixRecOutItemViewModel(MatrixOnOffDataObj objData)
            : base(objData)
        {
        }

        public MatrixOnOffDataObj DataObj
        {
            get { return _data as MatrixOnOffDataObj; }
        }

        private MatrixOnOffMoonViewModel _MtxMoonViewModel;
        public MatrixOnOffMoonViewModel MtxMoonViewModel
        {
            get
            {
                // Built once on first access over the same data object, then reused.
                if (_MtxMoonViewModel == null)
                {
                    _MtxMoonViewModel = new MatrixOnOffMoonViewModel(DataObj);
                }
                return _MtxMoonViewModel;
            }
        }

        #region IntegratedView

        public int Col
        {
            get { return (int)DataObj.ItemEntity.BusKind + 1 + 1; }
        }

        public int Row
        {
            get { return 12 + DataObj.ItemEntity.InfoRow.ChNo + 1; }
        }

        public int ColSpan
        {
            get { return 1; }
        }

        public int RowSpan
        {
            get { return 1; }
        }

        #endregion
    }
}
