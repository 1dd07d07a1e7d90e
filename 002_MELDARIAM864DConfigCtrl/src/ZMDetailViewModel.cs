/*
 * Presents one ZoneManager unit's settings from its ZMDataObj: the type number, the hex address,
 * the button and volume assignment rows, and the list of selectable units. InitializeCtrl builds
 * one assignment view model per available button slot, plus one for the volume slot when the unit
 * has a volume. It runs at construction and again whenever the data object reports an RMType
 * change, which also refreshes ZMTypeNo and the visibility flags. Title view models and the
 * ZMItems list are created lazily on first read, and the child view models are disposed in
 * OnDispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    public class ZMDetailViewModel : DataViewModelBase
    {
		#region FieldÅ[
		/// <summary>
		/// Holds assignment rows owned by this object; InitializeCtrl and OnDispose dispose them.
		/// </summary>
		private ObservableCollection<ZMAssignViewModel> _ButtonAssignViewModels = new ObservableCollection<ZMAssignViewModel>();
		private ZMAssignViewModel _VolumeAssignViewModel;
		private AssignTitleViewModel _ButtonTitleViewModel;
		private AssignTitleViewModel _VolumeTitleViewModel;
		/// <summary>
		/// Built on the first read of ZMItems and reused after that.
		/// </summary>
		private List<ZMItem> _ZMItems;
		#endregion

		#region ConstructorÅ[
        public ZMDetailViewModel(ZMDataObj objData) : base(objData)
        {
            try
            {
                // A failure is logged and rethrown, so the caller never receives a half-built view
                // model.
                this.InitializeCtrl();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
		#endregion  // end of Constructor

		#region Disposable Interface×
        protected override void OnDispose(Boolean bDisposing)
        {
            // The _IsDisposed check keeps child view models from being disposed twice; the base
            // class is still called each time.
            if (!this._IsDisposed)
            {
                if (bDisposing == true)
                {
					if (_ButtonAssignViewModels != null)
					{
						foreach (var buttonAssignVM in _ButtonAssignViewModels)
						{
							buttonAssignVM.Dispose();
						}
					}
					if (this._VolumeAssignViewModel != null)
					{
						this._VolumeAssignViewModel.Dispose();
						this._VolumeAssignViewModel = null;
					}
					
					if (this._ButtonTitleViewModel != null)
					{
						this._ButtonTitleViewModel.Dispose();
						this._ButtonTitleViewModel = null;
					}
					if (this._VolumeTitleViewModel != null)
					{
						this._VolumeTitleViewModel.Dispose();
						this._VolumeTitleViewModel = null;
					}
                }
            }
            base.OnDispose(bDisposing);
        }
		#endregion // end of Disposable Interface

		#region PublicÅ[
		#region Public Property
		/// <summary>
		/// データモデル
		/// </summary>
		public ZMDataObj DataObj
		{
			get
			{
				// The as-cast yields null if the data is not a ZMDataObj, and the properties that
				// read DataObj would then throw.
				return this._data as ZMDataObj;
			}
		}
		/// <summary>
		/// ZoneManagerタイプ番号(ZoneManagerタイプを数値で取得/設定)
		/// </summary>
		public Int32 ZMTypeNo
		{
			get
			{
				// Converts the ZMType enum to its integer value; the setter casts an integer back
				// to ZMType.
				return Convert.ToInt32(this.DataObj.RMType);
			}
			set
			{
				this.DataObj.RMType = (ZMType)value;
			}
		}
		/// <summary>
		/// アドレス文字(アドレス値を文字化)
		/// </summary>
		public String AddressText
		{
			get
			{
				// Shows IDNo minus one in hexadecimal, after two spaces. For example, IDNo 1 gives
				// "ADDRESS  0", IDNo 16 gives "ADDRESS  F" and IDNo 17 gives "ADDRESS  10".
				return "ADDRESS  " + (this.DataObj.IDNo - 1).ToString("X");
			}
		}
		/// <summary>
		/// ButtonAssign名前のデータViewModelコレクション取得
		/// </summary>
		public ObservableCollection<ZMAssignViewModel> ButtonAssignViewModels
		{
			get
			{
				return this._ButtonAssignViewModels;
			}
		}
		/// <summary>
		/// VolumeAssign名前のデータViewModelコレクション取得
		/// </summary>
		public ZMAssignViewModel VolumeAssignViewModel
		{
			get
			{
				return this._VolumeAssignViewModel;
			}
		}
		/// <summary>
		/// BUTTONAssignタイトルのデータViewModelコレクション取得
		/// </summary>
		public AssignTitleViewModel ButtonTitleViewModel
		{
			get
			{
				// Created on first read; both title view models are built with the same argument,
				// true.
				if (this._ButtonTitleViewModel == null)
				{
					this._ButtonTitleViewModel = new AssignTitleViewModel(true);
				}
				return this._ButtonTitleViewModel;
			}
		}
		/// <summary>
		/// VOLUMEAssignタイトルのデータViewModelコレクション取得
		/// </summary>
		public AssignTitleViewModel VolumeTitleViewModel
		{
			get
			{
				if (this._VolumeTitleViewModel == null)
				{
					this._VolumeTitleViewModel = new AssignTitleViewModel(true);
				}
				return this._VolumeTitleViewModel;
			}
		}
		/// <summary>
		/// ボタン表示の可否（True:表示、 False:非表示）　
		/// </summary>
		public Boolean IsButtonVisible
		{
			get
			{
				Int32 nButtonNum = DataConst.GetZMButtonNum(this.DataObj.RMType);
				// Visible when the type has at least one button; a count of 0 hides the buttons.
				if (nButtonNum > 0)
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// ボリューム表示の可否（True:表示、 False:非表示）　
		/// </summary>
		public Boolean IsVolumeVisible
		{
			get
			{
				return DataConst.DoesZMVolumeHave(this.DataObj.RMType);
			}
		}
		/// <summary>
		/// ZoneManagerのパネル表示に使用する情報
		/// </summary>
		public List<ZMItem> ZMItems
		{
			get
			{
				// Each entry has a Column and Row that place it in the panel, with "None" at
				// column 0, row 0; the list is built once and reused.
				if (_ZMItems  == null)
				{
					_ZMItems = new List<ZMItem>()
					{
						new ZMItem()
						{ Name = "None"
							, Image = string.Empty
							, Comment1 = string.Empty
							, Comment2 = string.Empty
							, Column = 0, Row = 0 },
						new ZMItem()
						{ Name = MELDARIA.M864D.Data.Properties.Resources.ZM_9011
							, Image = @"../../Images/ZM-9011_l.jpg"
							, Comment1 = "4 Buttons"
							, Comment2 = string.Empty
							, Column = 1, Row = 0 },
						new ZMItem()
						{ Name = MELDARIA.M864D.Data.Properties.Resources.ZM_9012
							, Image = @"../../Images/ZM-9012_l.jpg"
							, Comment1 = "1 Volume Control"
							, Comment2 = string.Empty
							, Column = 1, Row = 1 },
						new ZMItem()
						{ Name = MELDARIA.M864D.Data.Properties.Resources.ZM_9013
							, Image = @"../../Images/ZM-9013_l.jpg"
							, Comment1 = "8 Buttons"
							, Comment2 = string.Empty
							, Column = 2, Row = 0 },
						new ZMItem()
						{ Name = MELDARIA.M864D.Data.Properties.Resources.ZM_9014
							, Image = @"../../Images/ZM-9014_l.jpg"
							, Comment1 = "4 Buttons"
							, Comment2 = "1 Volume Control"
							, Column = 2, Row = 1 }
					};
				}
				return _ZMItems;
			}
		}
		#endregion // end of Public Property

		#region Initializeメソッド
		private void InitializeCtrl()
        {
            // Disposes the previous rows before clearing them, so each rebuild after a type change
            // releases the old children.
            if (this._ButtonAssignViewModels.Count != 0)
            {
				foreach (var buttonAssignVM in _ButtonAssignViewModels)
				{
					buttonAssignVM.Dispose();
				}
                this._ButtonAssignViewModels.Clear();
            }
            // Each number from NoEnumeration becomes a zero-based slot with no - 1 (number 1 reads
            // slot 0). A slot that lacks either function data or a name gets no row, so the
            // collection can hold fewer rows than ButtonNum.
            foreach (Int32 no in DataConst.NoEnumeration(this.DataObj.ButtonNum))
            {
                ZMFuncDataObj objFuncData = this.DataObj.GetFuncData(no - 1);
                NameDataObj objName = this.DataObj.GetFuncName(no - 1);
                if (objFuncData != null && objName != null)
                {
                    this._ButtonAssignViewModels.Add(new ZMAssignViewModel(objFuncData, objName));
                }
            }
            // The collection is rebuilt in place, so this notification tells bindings to re-read
            // it.
            this.OnPropertyChanged("ButtonAssignViewModels");

            if (this._VolumeAssignViewModel != null)
            {
                this._VolumeAssignViewModel = null;
            }
            if (this.DataObj.HasVolume == true)
            {
                // The volume assignment is always read from slot index 8, apart from the button
                // slots.
                ZMFuncDataObj objFuncData = this.DataObj.GetFuncData(8);
                NameDataObj objName = this.DataObj.GetFuncName(8);
                if (objFuncData != null && objName != null)
                {
                    this._VolumeAssignViewModel = new ZMAssignViewModel(objFuncData, objName);
                }
            }
            // Tells the view to re-read the volume row and both visibility flags, which depend on
            // the possibly changed type.
            this.OnPropertyChanged("VolumeAssignViewModel");
            this.OnPropertyChanged("IsButtonVisible");
            this.OnPropertyChanged("IsVolumeVisible");


        }
		#endregion // end of Initializeメソッド
		#endregion  // end of Public-

		#region DataModelBase Event
		public override void DataModel_NotifyPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The base handling runs first. An RMType change then refreshes ZMTypeNo and
                // rebuilds the rows. Errors are logged and not rethrown from this event handler.
                base.DataModel_NotifyPropertyChanged(sender, e);
                if (e.PropertyName == "RMType")
                {
                    this.OnPropertyChanged("ZMTypeNo");
                    this.InitializeCtrl();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
		#endregion
    }   // end of class

	#region ZMItemクラス
	/// <summary>
	/// Display record for one entry in the ZoneManager list; here it is filled only by ZMItems,
	/// with fixed names, relative image paths and grid positions.
	/// </summary>
	public class ZMItem
	{
		/// <summary>
		/// ZoneManagerの名称
		/// </summary>
		public String Name { get; set; }
		/// <summary>
		/// Imageへのパス（表示に使用）
		/// </summary>
		public String Image { get; set; }
		/// <summary>
		/// 備考1の記述（表示に使用）
		/// </summary>
		public String Comment1 { get; set; }
		/// <summary>
		/// 備考2の記述（表示に使用）
		/// </summary>
		public String Comment2 { get; set; }
		/// <summary>
		/// ZoneManager一覧上での表示配置箇所(Column)（左から0-2で定義）
		/// </summary>
		public Int32 Column { get; set; }
		/// <summary>
		/// ZoneManager一覧上での表示配置箇所(Row)（上から0,1で定義）
		/// </summary>
		public Int32 Row { get; set; }
	}       
	#endregion  // end of ZMItemクラス

}
