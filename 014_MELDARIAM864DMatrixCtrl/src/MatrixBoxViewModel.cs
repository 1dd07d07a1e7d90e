using System;
using System.Collections.ObjectModel;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// MATRIX BOX ViewModelクラス
    /// 入力チャンネル(モノラル、ステレオのL/R)とBus1～4のクロスポイントのON/OFFを点で表示する
    /// </summary>
    public class MatrixBoxViewModel : BoxViewModelBase
    {
        #region private変数
        /// <summary>クロスポイントのViewModel一覧</summary>
        private ObservableCollection<IMatrixBoxCrossPointViewModel> _CrossPointViewModels = new ObservableCollection<IMatrixBoxCrossPointViewModel>();
        #endregion

        /// <summary>
        /// Cells are added row by row. A mono row adds one cell per bus in BusKind order. A stereo
        /// row is bus-major, L then R (Bus1 L, Bus1 R, Bus2 L, ...). Other channel kinds from the
        /// row enumeration add nothing.
        /// </summary>
        public MatrixBoxViewModel(MatrixDataObj objData)
            : base(objData)
        {
            try
            {
                foreach (ChannelInfo ci in ChannelInfo.MatrixRowChannelInfoEnumeration())
                {
                    if (ci.ChKind == ChKind.MonoInput)
                    {
                        MatrixMonoChDataObj objMono = objData.GetMatrixMonoChDataObj(ci.Channel);
                        foreach (BusKind nBus in Enum.GetValues(typeof(BusKind)))
                        {
                            _CrossPointViewModels.Add(new MatrixBoxCrossPointViewModel(objMono.GetMatrixItemDataObj(nBus)));
                        }
                    }
                    else if (ci.ChKind == ChKind.StereoInput)
                    {
                        // ステレオはL/Rの2行に同じBUSデータを表示する
                        MatrixStereoChDataObj objStereo = objData.GetMatrixStereoChDataObj(ci.Channel);
                        foreach (BusKind nBus in Enum.GetValues(typeof(BusKind)))
                        {
                            foreach (StereoLR nLR in new StereoLR[] { StereoLR.ST_L, StereoLR.ST_R })
                            {
                                // L and R wrap the same bus item data, so a change to that item
                                // shows on both rows.
                                MatrixBoxStereoCrossPointViewModel vmStereo = new MatrixBoxStereoCrossPointViewModel(objStereo.GetMatrixItemDataObj(nBus), nLR, objStereo.IsMono);
                                // モノラル/ステレオ切替で表示する点が変わる
                                objStereo.NotifyMatrixStereoIsMonoChanged += vmStereo.StereoChDataObj_PropertyChanged;
                                _CrossPointViewModels.Add(vmStereo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private MatrixDataObj DataObj
        {
            get { return _data as MatrixDataObj; }
        }

        /// <summary>
        /// クロスポイントのViewModel一覧(Col:BUS、Row:入力チャンネル)
        /// </summary>
        public ObservableCollection<IMatrixBoxCrossPointViewModel> CrossPointViewModels
        {
            get { return _CrossPointViewModels; }
        }

        #region IDisposable 実装
        protected override void OnDispose(bool bDisposing)
        {
            // Children are disposed once, and only on an explicit Dispose.
            if (!_IsDisposed && bDisposing)
            {
                foreach (IMatrixBoxCrossPointViewModel vm in _CrossPointViewModels)
                {
                    MatrixBoxStereoCrossPointViewModel vmStereo = vm as MatrixBoxStereoCrossPointViewModel;
                    if (vmStereo != null)
                    {
                        // The handler is removed from every stereo channel because the cell does
                        // not record which channel it joined. Removing a handler that was never
                        // added has no effect.
                        foreach (int nCh in DataConst.MaxChannelEnumeration(ChKind.StereoInput))
                        {
                            DataObj.GetMatrixStereoChDataObj(nCh).NotifyMatrixStereoIsMonoChanged -= vmStereo.StereoChDataObj_PropertyChanged;
                        }
                    }
                    ((IDisposable)vm).Dispose();
                }
                // The list is emptied so disposed cells can no longer be bound.
                _CrossPointViewModels.Clear();
            }
            base.OnDispose(bDisposing);
        }
        #endregion
    }
}
