using System;
using System.Collections.ObjectModel;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// MATRIX サブ画面 ViewModel
    /// 行(入力チャンネル、REC OUT)と列(Bus1～4)のクロスポイントを一覧表示・編集する
    /// </summary>
    public class MatrixSubViewModel : SPViewModelBase, ISubViewModel
    {
        #region private変数
        /// <summary>一覧のセル(ラベル、クロスポイント)</summary>
        private ObservableCollection<IMatrixItemViewModel> _MatrixItemViewModels = new ObservableCollection<IMatrixItemViewModel>();
        #endregion

        /// <summary>
        /// The cell order is Bus column headers first, then for each row its name label followed by
        /// its cells. Mono and RecOut rows add one cell per bus. A stereo row adds a single cell
        /// spanning all buses. Grid position comes from each cell's Col/Row, not from its place in
        /// the list.
        /// </summary>
        public MatrixSubViewModel(MatrixDataObj objData)
            : base(objData)
        {
            try
            {
                // 列の見出し(Bus1～4)
                foreach (ChannelInfo ci in ChannelInfo.MatrixColChannelInfoEnumeration())
                {
                    // Column headers carry no channel data.
                    _MatrixItemViewModels.Add(new MatrixNameLabelItemViewModel(ci, null));
                }

                // 行の見出しとクロスポイント
                foreach (ChannelInfo ci in ChannelInfo.MatrixRowChannelInfoEnumeration())
                {
                    // Channel kinds other than these three add no cells for that row.
                    switch (ci.ChKind)
                    {
                        case ChKind.MonoInput:
                            MatrixMonoChDataObj objMono = objData.GetMatrixMonoChDataObj(ci.Channel);
                            _MatrixItemViewModels.Add(new MatrixNameLabelItemViewModel(ci, objMono));
                            foreach (BusKind nBus in Enum.GetValues(typeof(BusKind)))
                            {
                                _MatrixItemViewModels.Add(new MatrixItemViewModel(objMono.GetMatrixItemDataObj(nBus)));
                            }
                            break;
                        case ChKind.StereoInput:
                            MatrixStereoChDataObj objStereo = objData.GetMatrixStereoChDataObj(ci.Channel);
                            _MatrixItemViewModels.Add(new MatrixNameLabelItemViewModel(ci, objStereo));
                            _MatrixItemViewModels.Add(new MatrixStereoChViewModel(objStereo));
                            break;
                        case ChKind.RecOutput:
                            MatrixRecOutChDataObj objRecOut = objData.GetMatrixRecOutChDataObj(ci.Channel);
                            _MatrixItemViewModels.Add(new MatrixNameLabelItemViewModel(ci, objRecOut));
                            foreach (BusKind nBus in Enum.GetValues(typeof(BusKind)))
                            {
                                _MatrixItemViewModels.Add(new MatrixRecOutItemViewModel(objRecOut.GetMatrixItemDataObj(nBus)));
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// 一覧のセル(Col/Row で Grid に配置する)
        /// </summary>
        public ObservableCollection<IMatrixItemViewModel> MatrixItemViewModels
        {
            get { return _MatrixItemViewModels; }
        }

        /// <summary>
        /// 表示のたびに呼ばれる。レベルの数値表示設定(M864DAppSettings.IsMatrixLevelMode)は
        /// 変更が通知されないので、クロスポイントに読み直させる
        /// </summary>
        public void RefreshMatrixCtrlView()
        {
            try
            {
                // Only mono cells and stereo cells have a numeric mode. Labels and RecOut cells
                // are skipped. Stereo cells are reached through their inner collection.
                foreach (IMatrixItemViewModel vm in _MatrixItemViewModels)
                {
                    if (vm is MatrixItemViewModel)
                    {
                        (vm as MatrixItemViewModel).NotifyIsNumericalChanged();
                    }
                    else if (vm is MatrixStereoChViewModel)
                    {
                        foreach (MatrixStereoItemViewModel vmItem in (vm as MatrixStereoChViewModel).StereoItemViewModels)
                        {
                            vmItem.NotifyIsNumericalChanged();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so showing the view continues.
                LoggingHelper.ErrorLog(ex);
            }
        }

        #region IDisposable 実装
        protected override void OnDispose(bool bDisposing)
        {
            if (!_IsDisposed && bDisposing)
            {
                // Every cell added to this list must implement IDisposable, or this cast throws.
                foreach (IMatrixItemViewModel vm in _MatrixItemViewModels)
                {
                    ((IDisposable)vm).Dispose();
                }
                _MatrixItemViewModels.Clear();
            }
            base.OnDispose(bDisposing);
        }
        #endregion
    }
}
