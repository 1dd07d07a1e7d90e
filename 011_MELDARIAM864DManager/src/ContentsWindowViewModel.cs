using System.Collections.ObjectModel;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Contents;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// コンテンツ用フローティングウィンドウのビューモデル
    /// </summary>
    public class ContentsWindowViewModel : ViewModelBase
    {
        private ObservableCollection<IContentsViewModel> _ContentsViewModels;

        /// <summary>
        /// ウィンドウに表示するコンテンツのビューモデル
        /// </summary>
        public ObservableCollection<IContentsViewModel> ContentsViewModels
        {
            // This is null until the first change event arrives.
            get { return _ContentsViewModels; }
        }

        /// <summary>
        /// ContentsViewManager からのコンテンツ変更通知
        /// </summary>
        public void ContentsViewManager_NotifyContentsWindowChangedEvent(object sender, NotifyContentsWindowChangedEventArgs e)
        {
            // The whole collection reference is swapped, so the binding re-reads it on the
            // notification below.
            _ContentsViewModels = e.ContentsViewModels;
            OnPropertyChanged("ContentsViewModels");
        }
    }
}
