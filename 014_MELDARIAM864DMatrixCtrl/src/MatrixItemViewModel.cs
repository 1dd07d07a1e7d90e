/*
 * View model for one level cell of the matrix grid. It gives the cell's position for a combined
 * grid layout, lazily builds two child view models over the same data object, and shows the
 * up/down control only when the app is in numerical level mode.
 */
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using System.Windows;

namespace MELDARIA.M864D.MatrixCtrl
{
    public class MatrixItemViewModel : DataViewModelBase, IMatrixItemViewModel
    {
        public MatrixItemViewModel(MatrixItemDataObj objData)
            : base(objData)
        {
        }

        public MatrixItemDataObj DataObj
        {
            get { return _data as MatrixItemDataObj; }
        }

        /// <summary>
        /// Created on first access and then kept, so bindings always see the same instance for this
        /// cell.
        /// </summary>
        private MatrixMoonViewModel _MtxMoonViewModel;
        public MatrixMoonViewModel MtxMoonViewModel
        {
            get
            {
                if (_MtxMoonViewModel == null)
                {
                    _MtxMoonViewModel = new MatrixMoonViewModel(DataObj);
                }
                return _MtxMoonViewModel;
            }
        }

        private LevelUpDownCtrlViewModel _LevelUpDownViewModel;
        public LevelUpDownCtrlViewModel LevelUpDownViewModel
        {
            get
            {
                if (_LevelUpDownViewModel == null)
                {
                    _LevelUpDownViewModel = new LevelUpDownCtrlViewModel(DataObj);
                }
                return _LevelUpDownViewModel;
            }
        }

        /// <summary>
        /// Read from the global settings on each access. Nothing here raises its change, so
        /// NotifyIsNumericalChanged must be called when the setting flips.
        /// </summary>
        public bool IsNumerical
        {
            get { return M864DAppSettings.GetInstance().IsMatrixLevelMode; }
        }

        public Visibility IsUpDownVisible
        {
            get
            {
                if (!IsNumerical)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }


        #region IntegratedView

        public int Col
        {
            // Bus value plus 2; for example, a bus value of 0 gives column 2.
            get { return (int)DataObj.ItemEntity.BusKind + 1 + 1; }
        }

        public int Row
        {
            get
            {
                // Stereo channels step by three rows: 8 + ChNo + (ChNo - 1) * 2, so ChNo 1 gives 9
                // and ChNo 2 gives 12. Rec outputs give 16 + ChNo, and other kinds fall back to
                // row 0.
                switch (DataObj.ItemEntity.InfoRow.ChKind)
                {
                    case ChKind.MonoInput:
                        return DataObj.ItemEntity.InfoRow.ChNo;
                    case ChKind.StereoInput:
                        int offset = (DataObj.ItemEntity.InfoRow.ChNo - 1) * 2;
                        return 8 + DataObj.ItemEntity.InfoRow.ChNo + offset;
                    case ChKind.RecOutput:
                        return 16 + DataObj.ItemEntity.InfoRow.ChNo;
                    default:
                        return 0;
                }
            }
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

        /// <summary>
        /// Raises both properties because IsUpDownVisible is derived from IsNumerical.
        /// </summary>
        public void NotifyIsNumericalChanged()
        {
            OnPropertyChanged("IsNumerical");
            OnPropertyChanged("IsUpDownVisible");
        }
    }
}
