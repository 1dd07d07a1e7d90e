/*
 * Backs the change-safe settings page. It edits a clone of the change-safe configuration from
 * DataStatic, and the edits reach DataStatic only in OKExecute. The constructor wraps each layer
 * of the first-half and second-half layer sets in a ChangeSafeLayerViewModel. The four lazily
 * built SafeSetLayerViewModels and the preview view model all work on that same cloned DataObj.
 * Turning the enable switch on opens a primary-preset dialog, and turning it off asks before
 * clearing the layer data; if the user cancels either, the switch is put back. ReflectDataObj
 * copies layer edits into DataObj and is used by OK and by the preview's callback. Editing is
 * disabled while online, or when the level required for this target is above the logon level.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.SubViewCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
	/// <summary>
	/// Provides the business logic for the ChangeSafeSettingView
	/// </summary>
	public class ChangeSafeSettingViewModel : DataViewModelBase, Data.ISettingViewModel
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public ChangeSafeSettingViewModel()
			: base(DataStatic.Instance.GetChangeSafeConfigDataObjClone())
		{
			try
			{
				{
					// 主压使用中
					ChangeSafeLayerSetDataObj objFirstHalfSet = this.DataObj.GetLayerSetDataObj(false);
					// First-half layers are added before second-half layers; LayerViewModels keeps
					// that order, and InitializeLayerSettingCtrl walks both sets together.
					foreach (ChangeSafeLayerDataObj currentLayerUse in objFirstHalfSet.LayerDataObjEnumeration())
					{
						this._LayerViewModels.Add(new ChangeSafeLayerViewModel(currentLayerUse));
					}
				}
				{
					// 次压使用中
					ChangeSafeLayerSetDataObj objSecondHalfSet = this.DataObj.GetLayerSetDataObj(true);
					foreach (ChangeSafeLayerDataObj currentLayerUse in objSecondHalfSet.LayerDataObjEnumeration())
					{
						this._LayerViewModels.Add(new ChangeSafeLayerViewModel(currentLayerUse));
					}
				}
				// Runs after both layer sets have been added, so the reference-memory check sees
				// every layer.
				this.InitializeLayerSettingCtrl();
			}
			catch(Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Get the relative DataObj
		/// </summary>
		private ChangeSafeConfigDataObj DataObj
		{
			get
			{
				// The base was given the clone from GetChangeSafeConfigDataObjClone, so this is
				// the private copy that all edits on this page change.
				return this._data as ChangeSafeConfigDataObj;
			}
		}

		/// <summary>
		/// Exposed property used to indicate name of current view
		/// </summary>
		public string ViewName
		{
			get
			{
				return Properties.Resources.CHANGESAFE_TITLE;
			}
		}

		/// <summary>
		/// Get if view is active or not
		/// </summary>
		public bool IsViewEnabled
		{
			get
			{
				if (DataDynamic.IsOnline)
				{
					return false;
				}
				// The security check only applies when user levels are turned on. A required level
				// above the logon level disables the view: required 3 with logon 2 gives false,
				// while equal levels pass.
				if (DataStatic.Instance.IsUserLevelOn())
				{
					if (DataStatic.Instance.GetSecurityLevel(SecurityTarget.ChangeSafe) > DataDynamic.UserLogonLevel)
					{
						return false;
					}
				}
				return true;
			}
		}
		/// <summary>
		/// Get the ToolTip of view
		/// </summary>
		public ToolTip ViewToolTip
		{
			get
			{
				if (!this.IsViewEnabled)
				{
					// A new tooltip is built on each read. When the view is enabled, null is
					// returned so no tooltip shows.
					return new ToolTip() { Content = Data.Properties.Resources.MES_SETTING_DISABLE };
				}
				return null;
			}
		}
		/// <summary>
		/// Get / Set if change safe on or off
		/// </summary>
		public bool IsChangeSafeOn
		{
			get
			{
				// DataObj keeps the switch as an unsigned number. Any nonzero value reads as true,
				// and assigning writes 1 or 0.
				return Convert.ToBoolean(this.DataObj.IsChangeSafeOn);
			}
			set
			{
				this.DataObj.IsChangeSafeOn = Convert.ToUInt32(value);
			}
		}

		/// <summary>
		/// Get ChangeSafe Enable Text
		/// </summary>
		public string ChangeSafeEnableText
		{
			get
			{
				// The label, then two spaces, then the on or off word.
				string text = Properties.Resources.CHANGESAFE_ENABLE_SETTING + "  ";
				if (IsChangeSafeOn)
				{
					text += Properties.Resources.CHANGESAFE_ENABLE;
				}
				else
				{
					text += Properties.Resources.CHANGESAFE_DISABLE;
				}

				return text;
			}
		}

		/// <summary>
		/// Get the ChangeSafeEnable Command
		/// </summary>
		public ICommand ChangeSafeEnableCmd
		{
			get
			{
				if (this._ChangeSafeEnableCmd == null)
				{
					// Built on first read and reused after that. It has no CanExecute, so it is
					// always enabled.
					this._ChangeSafeEnableCmd = new DelegateCommand(this.ChangeSafeEnableExecute);
				}
				return this._ChangeSafeEnableCmd;
			}
		}

		/// <summary>
		/// Get the SafeSetViewModel_Layer1
		/// </summary>
		public SafeSetLayerViewModel SafeSetViewModel_Layer1
		{
			get
			{
				if (this._SafeSetViewModel_Layer1 == null)
				{
					// Each layer view model is created on first access, around the shared DataObj,
					// with its own layer tag.
					this._SafeSetViewModel_Layer1 = new SafeSetLayerViewModel(ChangeSafeLayer.Layer1, DataObj);
				}
				return _SafeSetViewModel_Layer1;
			}
		}

		/// <summary>
		/// Get the SafeSetViewModel_Layer2
		/// </summary>
		public SafeSetLayerViewModel SafeSetViewModel_Layer2
		{
			get
			{
				if (this._SafeSetViewModel_Layer2 == null)
				{
					this._SafeSetViewModel_Layer2 = new SafeSetLayerViewModel(ChangeSafeLayer.Layer2, DataObj);
				}
				return _SafeSetViewModel_Layer2;
			}
		}

		/// <summary>
		/// Get the SafeSetViewModel_Layer3
		/// </summary>
		public SafeSetLayerViewModel SafeSetViewModel_Layer3
		{
			get
			{
				if (this._SafeSetViewModel_Layer3 == null)
				{
					this._SafeSetViewModel_Layer3 = new SafeSetLayerViewModel(ChangeSafeLayer.Layer3, DataObj);
				}
				return _SafeSetViewModel_Layer3;
			}
		}

		/// <summary>
		/// Get the SafeSetViewModel_Layer4
		/// </summary>
		public SafeSetLayerViewModel SafeSetViewModel_Layer4
		{
			get
			{
				if (this._SafeSetViewModel_Layer4 == null)
				{
					this._SafeSetViewModel_Layer4 = new SafeSetLayerViewModel(ChangeSafeLayer.Layer4, DataObj);
				}
				return _SafeSetViewModel_Layer4;
			}
		}
		/// <summary>
		/// Get the LayerViewModels
		/// </summary>
		public ObservableCollection<ChangeSafeLayerViewModel> LayerViewModels
		{
			get
			{
				return _LayerViewModels;
			}
		}

		/// <summary>
		/// Get the PreviewCmd
		/// </summary>
		public ICommand PreviewCmd
		{
			get
			{
				if (this._PreviewCmd == null)
				{
					this._PreviewCmd = new DelegateCommand(this.PreviewCmdExecute);
				}
				return this._PreviewCmd;
			}
		}

		/// <summary>
		/// Get the PreviewViewModel
		/// </summary>
		public SafeSetLayerPreviewViewModel PreviewViewModel
		{
			get
			{
				if (this._PreviewViewModel == null)
				{
					Action action = null;
					// The preview gets this callback, so whenever it invokes it, pending layer
					// edits are first written into DataObj.
					action = () =>
					{
						this.ReflectDataObj();
					};
					this._PreviewViewModel = new SafeSetLayerPreviewViewModel(DataObj, action);
				}
				return _PreviewViewModel;
			}
		}

		#endregion

		#region override method
		/// <summary>
		/// Override for when data object property changes.
		/// - Update needed controls
		/// </summary>
		public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try
			{
				base.DataModel_NotifyPropertyChanged(sender, e);

				// ChangeSafeEnableText has no backing field and is derived from the switch, so it
				// needs its own notification here.
				if (e.PropertyName == "IsChangeSafeOn")
				{
					// Refresh ChangeSafeEnableText
					base.OnPropertyChanged("ChangeSafeEnableText");
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		#endregion

		#region bussiness logic method
		/// <summary>
		/// Method of the ChangeSafeEnableCmd
		/// </summary>
		public void ChangeSafeEnableExecute()
		{
			// The branch follows the switch's current state. Turning on needs a reference to be
			// chosen in the dialog; turning off needs confirmation before the data is cleared.
			if (this.IsChangeSafeOn)
			{
                ISettingViewModel viewModel = new PrimaryPresetSettingViewModel(true);
				// 开启转产安全确认选择压力参考设定窗口
				if (viewModel != null)
				{
					SettingWindow window = new SettingWindow(new SettingDialogViewModel(viewModel));
					if (window != null)
					{
						// ShowDialog returns a nullable bool, and a null result is treated the
						// same as cancel.
						if (window.ShowDialog() ?? false)
						{
							// 成功时刷新界面数据
							this.InitializeLayerSettingCtrl();
						}
						else
						{
							// 失败时恢复开关
							this.IsChangeSafeOn = false;
						}
					}
				}
			}
			else
			{
				// 关闭时清空层相关信息
				MessageBoxResult result = MessageBox.Show(Application.Current.MainWindow, Properties.Resources.MES_CHANGESAFE_CLEAR, Data.Properties.Resources.PRODUCT_NAME_SHORT, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        {
                            // Yes resets DataObj and every dependent view model through
                            // InitializeControl.
                            this.InitializeControl();
                            break;
                        }
				    case MessageBoxResult.No:
				    default:
                        {
                            // No, or closing the box, puts the switch back on and keeps the layer
                            // data.
                            this.IsChangeSafeOn = true;
                            break;
                        }
                }
			}
		}
		
		/// <summary>
		/// Method of the PreviewCmd
		/// </summary>
		public void PreviewCmdExecute()
		{
			this.PreviewViewModel.RefreshPreview();
		}

		/// <summary>
		/// 更新数据
		/// </summary>
		private void ReflectDataObj()
		{
			// 数据反映
			this.SafeSetViewModel_Layer1.ReflectChangeSafeSetDataObjects();
			this.SafeSetViewModel_Layer2.ReflectChangeSafeSetDataObjects();
			this.SafeSetViewModel_Layer3.ReflectChangeSafeSetDataObjects();
			this.SafeSetViewModel_Layer4.ReflectChangeSafeSetDataObjects();

			// The layer view models write first so that ReflectsData works on their edits.
			this.DataObj.ReflectsData();
		}

		/// <summary>
		/// Method for the OK command
		/// </summary>
		public void OKExecute()
		{
			this.ReflectDataObj();
			// ReflectDataObj must run first; otherwise layer edits would be missing from the
			// object that is stored.
			DataStatic.Instance.SetChangeSafeConfigDataObj(this.DataObj);
		}

		/// <summary>
		/// CanExecute for the OK command
		/// </summary>
		public bool CanOKExecute()
		{
			// Quit if connected online.
			if (DataDynamic.IsOnline)
			{
				// Uses the same online rule as IsViewEnabled, but here the user level is not
				// checked.
				return false;
			}

			return true;
		}

		/// <summary>
		/// 控件初始化
		/// </summary>
		private void InitializeControl()
		{
			// DataObj is reset first, so the layer, list and preview view models then reload from
			// the cleared data.
			this.DataObj.InitializeDataObj();

			this.SafeSetViewModel_Layer1.InitViewModels();
			this.SafeSetViewModel_Layer2.InitViewModels();
			this.SafeSetViewModel_Layer3.InitViewModels();
			this.SafeSetViewModel_Layer4.InitViewModels();

			foreach(ChangeSafeLayerViewModel viewModel in LayerViewModels)
			{
				// The layer view models are not rebuilt. Each one only raises a notification so
				// that its bindings read the data again.
				viewModel.NotifyPropertyChanged();
			}

			this.PreviewViewModel.InitPreviewViewModels();
		}

		/// <summary>
		/// 初始化层下拉菜单的可编辑状态
		/// </summary>
		private void InitializeLayerSettingCtrl()
		{
			if (IsChangeSafeOn)
			{
				// 参考压力
				int iPrimaryReferenceNo = (Int32)DataStatic.Instance.GetPrimaryPresetDataObjClone().PrimaryReference;
				// A fresh clone of the primary preset is read on every call, so a reference just
				// saved in the dialog is picked up. For example, with PrimaryReference 5, the
				// layer whose MemoryNo is 5 is disabled and every other layer is enabled.
				foreach (ChangeSafeLayerViewModel currentLayerViewModel in LayerViewModels)
				{
					if (iPrimaryReferenceNo == currentLayerViewModel.DataObj.MemoryNo)
					{
						// 将参考压力对应的层记忆禁用
						currentLayerViewModel.IsEnabledCtrl = false;
					}
					else
					{
						currentLayerViewModel.IsEnabledCtrl = true;
					}
				}
			}
			else
			{
				// With the switch off, no layer is reserved as the reference, so all layers are
				// enabled.
				foreach (ChangeSafeLayerViewModel currentLayerViewModel in LayerViewModels)
				{
					currentLayerViewModel.IsEnabledCtrl = true;
				}
			}
		}

		#endregion

		#region Data member
		private ICommand _ChangeSafeEnableCmd = null;

		private SafeSetLayerViewModel _SafeSetViewModel_Layer1 = null;
		private SafeSetLayerViewModel _SafeSetViewModel_Layer2 = null;
		private SafeSetLayerViewModel _SafeSetViewModel_Layer3 = null;
		private SafeSetLayerViewModel _SafeSetViewModel_Layer4 = null;

		/// <summary>
		/// Filled once in the constructor: first-half layers first, then second-half layers.
		/// </summary>
		private ObservableCollection<ChangeSafeLayerViewModel> _LayerViewModels = new ObservableCollection<ChangeSafeLayerViewModel>();

		private ICommand _PreviewCmd = null;

		private SafeSetLayerPreviewViewModel _PreviewViewModel = null;
		#endregion
	}
}
