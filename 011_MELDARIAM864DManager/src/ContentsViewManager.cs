/*
 * Keeps one floating window in step with the box selected elsewhere. ChangeContents asks the
 * supplied delegate for that box's view manager, takes the manager's contents view model, and puts
 * it in a single-item collection. It then announces the change through two events. The window and
 * its view model are created on the first read of ContentsWindow, which also subscribes that view
 * model to NotifyContentsWindowChangedEvent before the first announcement. NotifyContentsChanged
 * passes the current view model to one event and the collection to the other; the view model is
 * replaced by null while view settings hide the Contents view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.Contents;
using MELDARIA.M864D.UsabilityHelper;
using MELDARIA.M864D.FlowMainView;
using MELDARIA.M864D.EQCtrl;
using MELDARIA.M864D.MonitorView;

namespace MELDARIA.M864D.Manager
{
	public class ContentsViewManager
	{
		/// <summary>
		/// Stores the lookup from BoxEntity to view manager. ChangeContents uses a result only when
		/// it is a SignalProcessingViewManagerBase.
		/// </summary>
		public ContentsViewManager(Func<BoxEntity, ISPViewManager> dlgGetSPVManager)
		{
			try
			{
				_dlgGetSPVManager = dlgGetSPVManager;
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
				throw err;
			}
		}

		#region field

		private Func<BoxEntity, ISPViewManager> _dlgGetSPVManager;
		private FloatingWindow _ContentsWindow;
		private IContentsViewModel _ContentsViewModel;
		/// <summary>
		/// Holds at most one element, because ChangeContents clears it before adding the selected
		/// box's view model.
		/// </summary>
		private ObservableCollection<IContentsViewModel> _ContentsViewModels = new ObservableCollection<IContentsViewModel>();

		#endregion field

		#region property

		public ObservableCollection<IContentsViewModel> ContentsViewModels
		{
			get { return _ContentsViewModels; }
		}

		public IContentsViewModel ContentsViewModel
		{
			get { return _ContentsViewModel; }
		}

		private FloatingWindow ContentsWindow
		{
			get
			{
				if (_ContentsWindow == null)
				{
					_ContentsWindow = new FloatingWindow();

					ContentsWindowViewModel contentsWindowViewModel = new ContentsWindowViewModel();

					// The subscription is made before the window is shown and before the first
					// NotifyContentsChanged call, so the window's view model receives the first
					// list.
					this.NotifyContentsWindowChangedEvent += contentsWindowViewModel.ContentsViewManager_NotifyContentsWindowChangedEvent;
					_ContentsWindow.DataContext = contentsWindowViewModel;
					_ContentsWindow.Owner = Application.Current.MainWindow;
					_ContentsWindow.Show();
				}

				return _ContentsWindow;
			}
		}

		private bool IsContentsViewShow
		{
			get
			{
				bool result = ViewSettings.Instance.GetViewStateData(ManagedViewKind.Contents).Visible;
				if (!result) { return false; }
				return true;
			}
		}

		#endregion property

		#region event

		public event EventHandler<NotifyContentsViewChangedEventArgs> NotifyContentsViewChangedEvent;
		public event EventHandler<NotifyContentsWindowChangedEventArgs> NotifyContentsWindowChangedEvent;

		#endregion event

		#region public

		public void ChangeContents(BoxEntity entBox)
		{
			// The "as" cast gives null for any other ISPViewManager type, and that box is then
			// treated as having no contents.
			var view = _dlgGetSPVManager(entBox) as SignalProcessingViewManagerBase;
		
			// the floating window shows the selected box's contents only
			_ContentsViewModels.Clear();
			if (view != null)
			{
				_ContentsViewModel = view.ContentsViewModel;
				if (view.ContentsViewModel != null) { _ContentsViewModels.Add(view.ContentsViewModel); }
			}
			else {
				_ContentsViewModel = null;
			}

			// the floating window is created on first access
			var contentsWindow = this.ContentsWindow;
			NotifyContentsChanged();
		}

		public void CloseWindow()
		{
			// Does nothing if the window was never created.
			if (_ContentsWindow != null) { _ContentsWindow.Close(); }
		}
		#endregion public

		#region private

		private void NotifyContentsChanged()
		{
			if (this.NotifyContentsViewChangedEvent != null)
			{
				IContentsViewModel cvm = null;

				// When the Contents view is hidden, listeners get null instead of the current view
				// model.
				if (IsContentsViewShow)
				{
					cvm = ContentsViewModel;
				}
				NotifyContentsViewChangedEvent(this, new NotifyContentsViewChangedEventArgs(cvm));
			}

			if (this.NotifyContentsWindowChangedEvent != null)
			{
				// Passes the collection instance itself, so later Clear and Add calls in
				// ChangeContents reach the window through the same object.
				NotifyContentsWindowChangedEvent(this, new NotifyContentsWindowChangedEventArgs(ContentsViewModels));
			}
		}

		#endregion private
	}
}
