/*
 * Holds the list of preset-memory item view models, one for each memory number that
 * DataConst.MemoryNoEnumeration yields, built once in the constructor in that order. It also
 * tracks which list position is selected. The selection is exposed both as a zero-based index and
 * as a memory number one higher. RecreateMemoryItemViewModelList pushes a change-safe flag down to
 * every item.
 */
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MainWindowComponents
{
    /// <summary>
    /// PresetMemory専用ViewModelクラス
    /// </summary>
    public class PresetMemoryExtensionViewModel : ViewModelBase
    {
        /// <summary>
        /// PresetMemory項目ViewModelリスト変数
        /// </summary>
        private ObservableCollection<PresetMemoryItemViewModel> _MemoryItemViewModelList = new ObservableCollection<PresetMemoryItemViewModel>();
        /// <summary>
        /// リスト選択番号変数
        /// </summary>
        private int _SelectedIndexNo;
        /// <summary>
        /// PresetMemory専用ViewModelクラスコンストラクタ
        /// </summary>
        public PresetMemoryExtensionViewModel()
        {
            try
            {
                //PresetMemory項目ViewModelリスト作成
                foreach (int nMemoryNo in DataConst.MemoryNoEnumeration())
                {
                    // Each item attaches to the preset data for its number when it is constructed,
                    // so a failure here aborts the whole list and is rethrown below.
                    _MemoryItemViewModelList.Add(new PresetMemoryItemViewModel(nMemoryNo));
                }
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// PresetMemory項目ViewModelリストプロパティ
        /// </summary>
        public ObservableCollection<PresetMemoryItemViewModel> MemoryItemViewModelList
        {
            get
            {
                return _MemoryItemViewModelList;
            }
        }
        /// <summary>
        /// 選択位置プロパティ
        /// </summary>
        public int SelectedIndexNo
        {
            get
            {
                return _SelectedIndexNo;
            }
            set
            {
                _SelectedIndexNo = value;
                OnPropertyChanged("SelectedIndexNo");
                // SelectedMemoryNo is computed from the index, so it is notified whenever the
                // index changes.
                OnPropertyChanged("SelectedMemoryNo");
            }
        }
        /// <summary>
        /// 選択プリセット番号プロパティ
        /// </summary>
        public int SelectedMemoryNo
        {
            get
            {
                // For example, index 0 gives memory number 1 and index 11 gives 12.
                return SelectedIndexNo + 1;
            }
        }
        /// <summary>
        /// 全てのメモリ項目の ChangeSafeLayerViewModel を再作成する
        /// </summary>
        public void RecreateMemoryItemViewModelList(bool bChangeSafeEnabled)
        {
            foreach (PresetMemoryItemViewModel itemViewModel in MemoryItemViewModelList)
            {
                // Each item drops its cached change-safe layer view model and builds a new one
                // carrying this flag.
                itemViewModel.RecreateChangeSafeLayerViewModel(bChangeSafeEnabled);
            }
        }
    }
}
