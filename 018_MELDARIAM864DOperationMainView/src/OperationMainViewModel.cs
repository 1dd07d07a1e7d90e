/*
 * Holds the ordered list of module view models shown by the main operation view, plus the brush
 * used to colour the modules. Modules are appended through AddModuleViewModel, and because the
 * list is an ObservableCollection, each addition notifies bound item controls, which then add an
 * entry in the same order.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.OperationMainView
{
    /// <summary>
    /// OperationMainView ViewModelクラス
    /// </summary>
    public class OperationMainViewModel : IMainViewModel
    {
        /// <summary>
        /// The getter always returns this one instance, so bindings stay attached to it, and no
        /// member here removes or clears entries.
        /// </summary>
        private ObservableCollection<OperationModuleViewModelBase> _ModuleViewModels = new ObservableCollection<OperationModuleViewModelBase>();

        /// <summary>
        /// [プロパティ]モジュールViewModelコレクション
        /// </summary>
        public ObservableCollection<OperationModuleViewModelBase> ModuleViewModels
        {
            get { return _ModuleViewModels; }
        }

        /// <summary>
        /// [プロパティ]オペレーションモジュール発色ブラシ
        /// </summary>
        public Brush OperationModuleColorBrush
        {
            // Fetched from ColorAttribute on every read, and no change notification is raised for
            // it.
            get { return ColorAttribute.GetOperationModuleColorAttribute(); }
        }

        /// <summary>
        /// モジュールViewModelの追加
        /// </summary>
        /// <param name="viewmodel">追加するモジュールViewModel</param>
        public void AddModuleViewModel(OperationModuleViewModelBase viewmodel)
        {
            _ModuleViewModels.Add(viewmodel);
        }
    }
}
