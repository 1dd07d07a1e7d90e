/*
 * Backs one toggle button on the unit status bar, either the front panel lock or the local mode,
 * chosen by the StatusTarget string given at construction. Every property branches on that string,
 * so one class serves both buttons over the shared UnitStatusObj. A click asks for confirmation in
 * a Yes/No dialog and, on Yes, flips the chosen state in the data object. Model notifications for
 * the matching property name refresh the text, tooltip, check state and brush.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

// 目印
using Convert = System.Convert;
using System.Windows.Media;
namespace MELDARIA.M864D.MainWindowComponents
{
	public class StatusBtnViewModel : DataViewModelBase
	{
		#region Constructor.
		public StatusBtnViewModel(UnitStatusObj objData, string strStatusTarget)
			: base(objData)
		{
			try
			{
				// The target must match a UnitStatusObj property name exactly, because
				// DataModel_NotifyPropertyChanged compares it with the changed property's name;
				// any other string leaves every property at its fallback.
				this.StatusTarget = strStatusTarget;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}

			return;
		}
		#endregion Constructor.

		// Support routine.
		#region Model Attach.
		#endregion Model Attach.

		// Data provider.
		#region Data provider.
		private string StatusTarget { get; set; }

		private UnitStatusObj DataObj
		{
			get
			{
				return _data as UnitStatusObj;
			}
		}

		public string ContentText
		{
			get
			{
				// LOCK
				if (this.StatusTarget.CompareTo("FrontPanelLockStatus") == 0)
				{
					// The current state's enum member name becomes the button text.
					return ((FrontPanelLockState)this.DataObj.FrontPanelLockStatus).ToString();
				}
				// LOCAL
				if (this.StatusTarget.CompareTo("LocalStatus") == 0)
				{
					return ((LocalState)this.DataObj.LocalStatus).ToString();
				}
				return string.Empty;
			}
		}
		public string ToolTipText
		{
			get
			{
				// LOCK
				if (this.StatusTarget.CompareTo("FrontPanelLockStatus") == 0)
				{
					return MELDARIA.M864D.Data.Properties.Resources.UNITSTATUS_Lock;
				}
				// LOCAL
				if (this.StatusTarget.CompareTo("LocalStatus") == 0)
				{
					return MELDARIA.M864D.Data.Properties.Resources.UNITSTATUS_Local;
				}
				return string.Empty;
			}
		}

		private ICommand _ClickCmd;
		public ICommand ClickCmd
		{
			get
			{
				if (this._ClickCmd == null)
				{
					// The command is created once, on first read, and DelegateCommand receives
					// only the execute method.
					this._ClickCmd = new DelegateCommand(ClickCmdExecute);
				}

				return this._ClickCmd;
			}
		}

		public bool? IsStatusChecked
		{
			get
			{
				// LOCK
				if (this.StatusTarget.CompareTo("FrontPanelLockStatus") == 0)
				{
					switch (this.DataObj.FrontPanelLockStatus)
					{
						case FrontPanelLockState.LOCK:
							return true;
						case FrontPanelLockState.UNLOCK:
							return false;
					}
				}
				// LOCAL
				if (this.StatusTarget.CompareTo("LocalStatus") == 0)
				{
					switch (this.DataObj.LocalStatus)
					{
						case LocalState.LOCAL:
							return true;
						case LocalState.UNLOCAL:
							return false;
					}
				}
				// Null is returned when the state is neither listed value or when the target is
				// unknown.
				return null;
			}
		}
		public Brush BtnBrush
		{
			get
			{
				// LOCK
				if (this.StatusTarget.CompareTo("FrontPanelLockStatus") == 0)
				{
					switch (this.DataObj.FrontPanelLockStatus)
					{
						case FrontPanelLockState.UNLOCK:
							// FindResource searches upward from the main window and throws if the
							// key is missing, while the "as" cast gives null if the resource is
							// not a Brush.
							return Application.Current.MainWindow.FindResource("Free_Black") as Brush;
						case FrontPanelLockState.LOCK:
							return Application.Current.MainWindow.FindResource("Free_Orange") as Brush;
					}
				}
				// LOCAL
				if (this.StatusTarget.CompareTo("LocalStatus") == 0)
				{
					switch (this.DataObj.LocalStatus)
					{
						case LocalState.LOCAL:
							return Application.Current.MainWindow.FindResource("Free_Green") as Brush;
						case LocalState.UNLOCAL:
							return Application.Current.MainWindow.FindResource("Free_Black") as Brush;
					}
				}
				// Any unlisted state or target falls back to the black brush.
				return Application.Current.MainWindow.FindResource("Free_Black") as Brush;
			}
		}
		#endregion Data provider.

		#region Event impliment.
		public override void DataModel_NotifyPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			base.DataModel_NotifyPropertyChanged(sender, e);

			// The base handler runs first in every case; only a change to this button's own
			// property refreshes its four derived properties.
			if (e.PropertyName == this.StatusTarget)
			{
				this.OnPropertyChanged("IsStatusChecked");
				this.OnPropertyChanged("BtnBrush");

				this.OnPropertyChanged("ContentText");
				this.OnPropertyChanged("ToolTipText");
			}
		}

		private void ClickCmdExecute()
		{
			// The text stays empty if the state is neither listed value, and the dialog then shows
			// no question.
			string questionText = string.Empty;
			MessageBoxResult answer;

			{
				// LOCK
				if (this.StatusTarget.CompareTo("FrontPanelLockStatus") == 0)
				{
					// An UNLOCK state picks the DIALOG_MES_UNLOCK_LOCK text, which matches the
					// write to LOCK made below on Yes.
					switch (this.DataObj.FrontPanelLockStatus)
					{
						case FrontPanelLockState.UNLOCK:
							questionText = MELDARIA.M864D.Data.Properties.Resources.DIALOG_MES_UNLOCK_LOCK;
							break;
						case FrontPanelLockState.LOCK:
							questionText = MELDARIA.M864D.Data.Properties.Resources.DIALOG_MES_LOCK_UNLOCK;
							break;
					}
				}
				// LOCAL
				if (this.StatusTarget.CompareTo("LocalStatus") == 0)
				{
					switch (this.DataObj.LocalStatus)
					{
						case LocalState.LOCAL:
							questionText = MELDARIA.M864D.Data.Properties.Resources.DIALOG_MES_LOCAL_UNLOCAL;
							break;
						case LocalState.UNLOCAL:
							questionText = MELDARIA.M864D.Data.Properties.Resources.DIALOG_MES_UNLOCAL_LOCAL;
							break;
					}
				}

				// ダイアログボックスを表示する
				answer = System.Windows.MessageBox.Show(
					(Window)Application.Current.MainWindow,
					questionText,
					MELDARIA.M864D.Data.Properties.Resources.PRODUCT_NAME,
					 System.Windows.MessageBoxButton.YesNo, 
					 System.Windows.MessageBoxImage.Warning);

				// Yes ...... することを実行,状態遷移
				// No ....... キャンセル,状態維持
				if (answer != System.Windows.MessageBoxResult.Yes)
				{
					// Anything but Yes, including closing the dialog, leaves the state unchanged
					// and returns focus to the main window; the button, ticked by the click, shows
					// the unit's state again.
					Application.Current.MainWindow.Focus();
					this.OnPropertyChanged("IsStatusChecked");

					return;
				}
			}

			// LOCK
			if (this.StatusTarget.CompareTo("FrontPanelLockStatus") == 0)
			{
				// This is reached only after Yes; each listed value is flipped to the other, and
				// an unlisted value is left as it is.
				switch (this.DataObj.FrontPanelLockStatus)
				{
					case FrontPanelLockState.UNLOCK:
						this.DataObj.FrontPanelLockStatus = FrontPanelLockState.LOCK;
						break;
					case FrontPanelLockState.LOCK:
						this.DataObj.FrontPanelLockStatus = FrontPanelLockState.UNLOCK;
						break;
				}
			}
			// LOCAL
			if (this.StatusTarget.CompareTo("LocalStatus") == 0)
			{
				switch (this.DataObj.LocalStatus)
				{
					case LocalState.LOCAL:
						this.DataObj.LocalStatus = LocalState.UNLOCAL;
						break;
					case LocalState.UNLOCAL:
						this.DataObj.LocalStatus = LocalState.LOCAL;
						break;
				}
			}

			// These are raised after the write so that the check state, brush and texts bound to
			// this button read the new state.
			this.OnPropertyChanged("IsStatusChecked");
			this.OnPropertyChanged("BtnBrush");
			this.OnPropertyChanged("ContentText");
			this.OnPropertyChanged("ToolTipText");
		}
		#endregion Event impliment.
	}
}
