using System;
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// MATRIX 一覧のステレオチャンネル 1 行分(Bus1～4)のセル ViewModel
    /// </summary>
    public class MatrixStereoChViewModel : DataViewModelBase, IMatrixItemViewModel
    {
        private ObservableCollection<MatrixStereoItemViewModel> _StereoItemViewModels = new ObservableCollection<MatrixStereoItemViewModel>();

        /// <summary>
        /// The cells are built from the current IsMono before subscribing, so the first notice is
        /// compared against cells that already exist.
        /// </summary>
        public MatrixStereoChViewModel(MatrixStereoChDataObj objData)
            : base(objData)
        {
            try
            {
                CreateStereoItemViewModels(objData.IsMono);
                objData.NotifyMatrixStereoIsMonoChanged += new EventHandler<NotifyMatrixStereoIsMonoChangedEventArgs>(DataObj_NotifyMatrixStereoIsMonoChanged);
            }
            catch (Exception ex)
            {
                WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public MatrixStereoChDataObj DataObj
        {
            get { return _data as MatrixStereoChDataObj; }
        }

        /// <summary>
        /// モノラル/ステレオ
        /// </summary>
        public bool IsMono
        {
            get { return DataObj.IsMono; }
            set { DataObj.IsMono = value; }
        }

        /// <summary>
        /// Bus1～4 のクロスポイント
        /// </summary>
        public ObservableCollection<MatrixStereoItemViewModel> StereoItemViewModels
        {
            get { return _StereoItemViewModels; }
        }

        #region IntegratedView

        public int Col
        {
            // Bus1 のセルの列から 4 列分
            get { return 2; }
        }

        /// <summary>
        /// Worked example: ChNo 1 and Channel 2 give 8 + 1 + 4 = 13. RowSpan 2 then covers the L
        /// and R rows.
        /// </summary>
        public int Row
        {
            // ステレオのチャンネル名ラベルと同じ行
            get { return 8 + DataObj.ChInfo.ChNo + DataObj.ChInfo.Channel * 2; }
        }

        public int ColSpan
        {
            get { return 4; }
        }

        public int RowSpan
        {
            get { return 2; }
        }

        #endregion

        /// <summary>
        /// テンプレート(MatrixStereoItemTemplateSelector)を選び直させるため、モノラル/ステレオの切替でセルを作り直す
        /// </summary>
        private void CreateStereoItemViewModels(bool bMono)
        {
            // Old cells are disposed before Clear so they drop their subscriptions to the item
            // data.
            foreach (MatrixStereoItemViewModel vm in _StereoItemViewModels)
            {
                vm.Dispose();
            }
            _StereoItemViewModels.Clear();
            foreach (BusKind nBus in Enum.GetValues(typeof(BusKind)))
            {
                _StereoItemViewModels.Add(new MatrixStereoItemViewModel(DataObj.GetMatrixItemDataObj(nBus), bMono));
            }
        }

        private void DataObj_NotifyMatrixStereoIsMonoChanged(object sender, NotifyMatrixStereoIsMonoChangedEventArgs e)
        {
            try
            {
                // 受信のたびに通知されるので、変わった時だけ作り直す
                if (_StereoItemViewModels[0].IsMono != e.IsMono)
                {
                    CreateStereoItemViewModels(e.IsMono);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so a failed rebuild does not propagate
                // into the data object that raised the notice.
                WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }

        protected override void OnDispose(bool bDisposing)
        {
            if (!_IsDisposed && bDisposing)
            {
                // A new delegate with the same target and method is equal to the one added in the
                // constructor, so this removes it.
                DataObj.NotifyMatrixStereoIsMonoChanged -= new EventHandler<NotifyMatrixStereoIsMonoChangedEventArgs>(DataObj_NotifyMatrixStereoIsMonoChanged);
                foreach (MatrixStereoItemViewModel vm in _StereoItemViewModels)
                {
                    vm.Dispose();
                }
                _StereoItemViewModels.Clear();
            }
            base.OnDispose(bDisposing);
        }
    }
}
