/*
 * Wraps the preset data for one memory number for display. It exposes the number, the name and a
 * formatted fade time from the preset data object passed to the base class, and places the item in
 * a grid of four rows filled column by column. The change-safe layer view model for the memory is
 * built lazily from the shared change-safe configuration and is cached until
 * RecreateChangeSafeLayerViewModel drops it. Cross-fade changes from the data model are re-raised
 * as FadeTimeText.
 */
using System;
using System.ComponentModel;
using MELDARIA.M864D.ConfigCtrl;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MainWindowComponents
{
    /// <summary>
    /// PresetMemory項目ViewModelクラス
    /// </summary>
    public class PresetMemoryItemViewModel : DataViewModelBase
    {
        /// <summary>
        /// ChangeSafe状態のレイヤ情報ViewModel
        /// </summary>
        private ChangeSafeLayerViewModel _SafeLayerViewModel;

        /// <summary>
        /// プリセットメモリ項目ViewModelクラスコンストラクタ
        /// </summary>
        /// <param name="nMemoryNo">メモリ番号</param>
        public PresetMemoryItemViewModel(int nMemoryNo) : base(DataStatic.Instance.GetPresetDataObj(nMemoryNo, false))
        {
            try
            {
                MemoryNo = nMemoryNo;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// メモリ番号
        /// </summary>
        public int MemoryNo { get; private set; }
        /// <summary>
        /// プリセットデータ参照プロパティ
        /// </summary>
        public PresetDataObj DataObj
        {
            get
            {
                // The cast uses as, so this is null if the base data is not a PresetDataObj.
                return _data as PresetDataObj;
            }
        }
        /// <summary>
        /// メモリ番号文字列表示プロパティ
        /// </summary>
        public string MemoryNoText
        {
            get
            {
                return MemoryNo.ToString();
            }
        }
        /// <summary>
        /// プリセット名称プロパティ
        /// </summary>
        public string NameText
        {
            get
            {
                return DataObj.NameText;
            }
            set
            {
                DataObj.NameText = value;
            }
        }
        /// <summary>
        /// フェードタイム文字列表示プロパティ
        /// </summary>
        public string FadeTimeText
        {
            get
            {
                double fadeTime = Convert.ToDouble(DataObj.CrossFadeTime) / 10;
                // CrossFadeTime is in tenths: for example, 25 becomes 2.5 and shows as "2.5". The
                // third format section prints zero as "0.0".
                return fadeTime.ToString("0.0;-0.0;0.0");
            }
        }
        /// <summary>
        /// ChangeSafe状態のレイヤ情報ViewModelプロパティ
        /// </summary>
        public ChangeSafeLayerViewModel SafeLayerViewModel
        {
            get
            {
                if (_SafeLayerViewModel == null)
                {
                    ChangeSafeConfigDataObj safeConfigDataObj = DataStatic.Instance.GetChangeSafeConfigDataObj();
                    // Memory numbers above 8 use the layer set selected by true, and numbers 1 to
                    // 8 the one selected by false; memory 9, for example, passes true.
                    ChangeSafeLayerSetDataObj layerSetDataObj = safeConfigDataObj.GetLayerSetDataObj(MemoryNo > 8);
                    ChangeSafeLayerDataObj layerDataObj = layerSetDataObj.GetLayerDataObj(MemoryNo);
                    _SafeLayerViewModel = new ChangeSafeLayerViewModel(layerDataObj);
                }
                return _SafeLayerViewModel;
            }
        }
        /// <summary>
        /// 行番号
        /// </summary>
        public int Row
        {
            get
            {
                // There are four rows, filled down each column: memory 1 is row 0, col 0; memory 6
                // is row 1, col 1; memory 9 is row 0, col 2.
                return (MemoryNo - 1) % 4;
            }
        }
        /// <summary>
        /// 列番号
        /// </summary>
        public int Col
        {
            get
            {
                return (MemoryNo - 1) / 4;
            }
        }
        /// <summary>
        /// DataModelプロパティ変更通知ハンドラ
        /// </summary>
        /// <param name="sender">イベント元</param>
        /// <param name="e">イベント引数</param>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "CrossFadeTime")
                {
                    // FadeTimeText is computed from CrossFadeTime, so it is raised here or
                    // bindings would keep the old text. The base handler then processes the event.
                    OnPropertyChanged("FadeTimeText");
                }
                base.DataModel_NotifyPropertyChanged(sender, e);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the data model raising the event is
                // not affected.
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// ChangeSafeLayerViewModelの再作成
        /// </summary>
        public void RecreateChangeSafeLayerViewModel(bool bChangeSafeEnabled)
        {
            _SafeLayerViewModel = null;
            // Clearing the cache and raising the notice makes the next read, including the ones
            // just below, build a fresh view model from the current configuration.
            OnPropertyChanged("SafeLayerViewModel");
            // The flag is set on the new instance, and its NotifyPropertyChanged is called
            // afterwards.
            SafeLayerViewModel.IsChangeSafeEnabled = bChangeSafeEnabled;
            SafeLayerViewModel.NotifyPropertyChanged();
        }
    }
}
