using System.Collections.Generic;
using System.Collections.ObjectModel;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.FlowMainView
{
	/// <summary>
	/// フローメインビュー ViewModelクラス
	/// チャンネル種別毎のBOXラベル列とモジュール列、マトリクスBOX、コンテンツビューを保持する
	/// </summary>
	public class FlowMainViewModel : ViewModelBase, IMainViewModel
	{
		/// <summary>
		/// Holds one entry per channel kind. Dictionaries don't raise change notifications, so the
		/// add methods notify by property name.
		/// </summary>
		private Dictionary<ChKind, BoxLabelModuleViewModel> _BoxLabelModuleViewModels = new Dictionary<ChKind, BoxLabelModuleViewModel>();
		private Dictionary<ChKind, ObservableCollection<FlowModuleViewModelBase>> _ModuleViewModels = new Dictionary<ChKind, ObservableCollection<FlowModuleViewModelBase>>();
		private IBoxViewModel _MatrixBoxViewModel;
		private IContentsViewModel _ContentsViewModel;

		/// <summary>
		/// [プロパティ]チャンネル種別毎のBOXラベルモジュール
		/// </summary>
		public Dictionary<ChKind, BoxLabelModuleViewModel> BoxLabelModuleViewModels
		{
			get { return _BoxLabelModuleViewModels; }
		}

		/// <summary>
		/// [プロパティ]チャンネル種別毎のモジュールViewModelコレクション
		/// </summary>
		public Dictionary<ChKind, ObservableCollection<FlowModuleViewModelBase>> ModuleViewModels
		{
			get { return _ModuleViewModels; }
		}

		/// <summary>
		/// [プロパティ]マトリクスBOX ViewModel
		/// </summary>
		public IBoxViewModel MatrixBoxViewModel
		{
			get { return _MatrixBoxViewModel; }
		}

		/// <summary>
		/// [プロパティ]表示中のコンテンツビュー ViewModel
		/// </summary>
		public IContentsViewModel ContentsViewModel
		{
			get { return _ContentsViewModel; }
		}

		/// <summary>
		/// BOXラベルモジュールの追加（種別毎に一つ）
		/// </summary>
		public void AddBoxLabelModuleViewModel(ChKind nKind, BoxLabelModuleViewModel viewmodel)
		{
			// A second call with the same kind replaces the earlier entry.
			_BoxLabelModuleViewModels[nKind] = viewmodel;
			OnPropertyChanged("BoxLabelModuleViewModels");
		}

		/// <summary>
		/// モジュールViewModelの追加（呼び出し順に並ぶ）
		/// </summary>
		public void AddModuleViewModel(ChKind nKind, FlowModuleViewModelBase viewmodel)
		{
			// The property is notified only when a kind gets its first collection. Later adds
			// notify through the ObservableCollection itself.
			if (_ModuleViewModels.ContainsKey(nKind) == false)
			{
				_ModuleViewModels.Add(nKind, new ObservableCollection<FlowModuleViewModelBase>());
				OnPropertyChanged("ModuleViewModels");
			}
			// Items keep call order, and that order is the display order.
			_ModuleViewModels[nKind].Add(viewmodel);
		}

		/// <summary>
		/// マトリクスBOX ViewModelの設定
		/// </summary>
		public void SetMatrixBoxViewModel(IBoxViewModel viewmodel)
		{
			// Setting the same instance again still raises the notification.
			_MatrixBoxViewModel = viewmodel;
			OnPropertyChanged("MatrixBoxViewModel");
		}

		/// <summary>
		/// コンテンツビューの切替
		/// </summary>
		public void SetContentsView(IContentsViewModel viewmodel)
		{
			// Replaces the reference; it does not add to a list. Only one contents view is held at
			// a time.
			_ContentsViewModel = viewmodel;
			OnPropertyChanged("ContentsViewModel");
		}
	}
}
