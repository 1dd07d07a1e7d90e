/*
 * Backs the ZM settings page with clones of each ZM data object from DataStatic, a selection view
 * model over that list, and a detail view model for the selected item. The constructor calls
 * InitializeCtrl, whose first use of SelPartViewModel loads the list and creates the selection
 * view model. Each ActiveSelItemChanged event then rebuilds the detail view. The get command is
 * enabled only when online and copies the live recognize status into the clones. OKExecute writes
 * every clone back, saves them to the data array and raises a change notice.
 */
using System;
using System.Collections.Generic;
using MELDARIA.M864D.Data;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// 寸动(ZM)设置画面ViewModel
    /// </summary>
	public class ZMSettingViewModel : MELDARIA.MVVMHelper.ViewModelBase, Data.ISettingViewModel
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public ZMSettingViewModel()
		{
			try
			{
				InitializeCtrl();
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}

		}

		protected override void OnDispose(bool bDisposing)
		{
			if (!this._IsDisposed)
			{
				if (bDisposing)
				{
					if (_SelPartViewModel != null)
					{
						// Removes the handler added in SelPartViewModel, so the selection object
						// no longer calls into this instance after disposal.
						this._SelPartViewModel.ActiveSelItemChanged -= new EventHandler(SelPartViewModel_ActiveSelItemChanged);
						this._SelPartViewModel = null;
					}
				}
			}
			base.OnDispose(bDisposing);
		}

		/// <summary>
		/// 寸动列表
		/// </summary>
		private List<ZMDataObj> _DataObjList = new List<ZMDataObj>();

		/// <summary>
		/// 获取寸动列表
		/// </summary>
		public List<ZMDataObj> DataObjList
		{
			get
			{
				// Loaded once, when empty, with one clone per ID from ZMIDNoEnumeration. If that
				// yields nothing, the list stays empty and is reloaded on each read.
				if (this._DataObjList.Count == 0)
				{
					foreach (int currentIDNo in DataConst.ZMIDNoEnumeration())
					{
						this._DataObjList.Add(DataStatic.Instance.GetZMDataObjClone(currentIDNo));
					}
				}
				return _DataObjList;
			}
		}

		public string ViewName
		{
			get
			{
				return Properties.Resources.ZM_SETTING_TITLE;
			}
		}

		/// <summary>
		/// 获取得到寸动状态
		/// </summary>
		private ICommand _GetBtnCmd = null;
		public ICommand GetBtnCmd
		{
			get 
			{
				if (_GetBtnCmd == null)
				{
					// GetBtnCanExecute is the CanExecute, so the command's enabled state follows
					// the connection state.
					_GetBtnCmd = new DelegateCommand(this.GetBtnExecute, this.GetBtnCanExecute);
				}
				return _GetBtnCmd;
			}
		}
		/// <summary>
		/// 寸动选择ViewModel
		/// </summary>
		private ZMSelPartViewModel _SelPartViewModel = null;
		public ZMSelPartViewModel SelPartViewModel
		{
			get
			{
				if (this._SelPartViewModel == null)
				{
					this._SelPartViewModel = new ZMSelPartViewModel(DataObjList);
					this._SelPartViewModel.ActiveSelItemChanged += new EventHandler(this.SelPartViewModel_ActiveSelItemChanged);
				}

				return _SelPartViewModel;
			}
		}

		private ZMDetailViewModel _DetailViewModel;
		public ZMDetailViewModel DetailViewModel
		{
			get
			{
				return _DetailViewModel;
			}
		}

		/// <summary>
		/// 选择项发生改变时代理方法
		/// </summary>
		private void SelPartViewModel_ActiveSelItemChanged(object sender, EventArgs e)
		{
			try
			{
				this.InitializeCtrl();
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		/// <summary>
		/// 初始化ViewModel
		/// </summary>
		private void InitializeCtrl()
		{
			if (this._DetailViewModel != null)
			{
				this._DetailViewModel = null;
			}

			// Requires an active selection item. Replacing the detail view model and raising
			// DetailViewModel makes the bound detail area switch to the new item.
			this._DetailViewModel = new ZMDetailViewModel(SelPartViewModel.ActiveSelItem.DataObj);
			this.OnPropertyChanged("DetailViewModel");
		}

		/// <summary>
		/// 获得寸动状态——执行代理
		/// </summary>
		private void GetBtnExecute()
		{
			// Walks the backing field, which the constructor has already filled through
			// SelPartViewModel.
			foreach (ZMDataObj currentDataObj in _DataObjList)
			{
				ZMRecognizeStatusObj dataObj = DataDynamic.Instance.GetZMRecognizeStatusObj(currentDataObj.IDNo);
				// Assigns only when the status differs, so a status of 2 with an RMType of 2
				// leaves the object untouched.
				if ((Int32)currentDataObj.RMType != dataObj.RecognizeStatus)
				{
					currentDataObj.RMType = (ZMType)dataObj.RecognizeStatus;
				}
			}
		}		

		/// <summary>
		/// 获得寸动状态——命令是否可用
		/// </summary>
		private bool GetBtnCanExecute()
		{
			ConnectState objState = DataDynamic.Instance.GetConnectState();
			switch (objState)
			{
				case ConnectState.Online:
					return true;
				case ConnectState.Offline:
				// Offline, and any state other than Online, disables the command.
				default:
					return false;
			}
		}

		/// <summary>
		/// Implemantation of Interface
		/// </summary>
		public void OKExecute()
		{
			foreach (ZMDataObj currentDataObj in DataObjList)
			{
				DataStatic.Instance.SetZMDataObj(currentDataObj);
			}

			// All clones are stored first, then written to the data array, and only then are
			// listeners notified, so both see every item.
			DataStatic.Instance.ZMSettingWriteToDataArray();
			DataStatic.NotifyZMSettingChanged();
		}
		/// <summary>
		/// Implemantation of Interface
		/// </summary>
		public bool CanOKExecute()
		{
			// OK is blocked whenever a connection is online.
			if (DataDynamic.IsOnline)
			{
				return false;
			}
			return true;
		}
	}
}
