/*
 * Bundles a box's mode and channel data objects behind one view model, writing each shared setting
 * (protection, grouping number, box on/off) to both parts. The constructor wires the parts to it:
 * grouping-parameter notifications from either part raise RequestGroupingDataParamChangedEvent
 * while a grouping number is set, and filter changes move AdjustStatus to None or Manual. Both
 * parts' PropertyChanged events are re-raised as this object's own. AdjustStatus and AdjustLevel
 * turn into gain changes on the channel object. PasteData and ClearData do nothing while the box
 * is protected.
 */
namespace MELDARIA.M864D.Data
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Xml.Serialization;
	using MELDARIA.MVVMHelper;
	using MELDARIA.WPFHelper;

	/// <summary>
	/// ARC Data Object Class
	/// </summary>
	[Serializable]
	public class ARCDataObj : DataModelBase, IBoxDataObjBase, ICopyPasteData, IGroupingData
	{
		#region Prop
		/// <summary>
		/// Gets or sets the BoxEntity.
		/// </summary>
		public BoxEntity BoxEntity { get; private set; }

		public ARCModeDataObj ModeDataObj { get; private set; }

		public ARCChnlDataObj ChnlDataObj { get; private set; }

		/// <summary>
		/// Gets or sets the Protection Level.
		/// </summary>
		public ProtectionLevel ProtectionLevel
		{
			// Read from the mode object only; the setter writes both parts so they stay in step.
			get { return this.ModeDataObj.ProtectionLevel; }
			set
			{
				this.ModeDataObj.ProtectionLevel = value;
				this.ChnlDataObj.ProtectionLevel = value;

				base.OnNotifyPropertyChanged("ProtectionLevel");
				// IsProtected is derived from ProtectionLevel, so its binding is notified too.
				base.OnNotifyPropertyChanged("IsProtected");
			}
		}

		public bool IsProtected
		{
			get
			{
				// Protected only when the level is above the logged-on user's level, e.g. level 2
				// with logon level 2 gives false.
				if (this.ProtectionLevel <= DataDynamic.UserLogonLevel)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		public int GroupingNo
		{
			// Unlike ProtectionLevel and IsBoxOn, this value is read from the channel object.
			get { return ChnlDataObj.GroupingNo; }
			set
			{
				this.ModeDataObj.GroupingNo = value;
				this.ChnlDataObj.GroupingNo = value;

				base.OnNotifyPropertyChanged("GroupingNo");

				// Raised after both parts hold the new number, so handlers see the updated value.
				if (this.RequestGroupingNoChangedEvent != null)
				{
					this.RequestGroupingNoChangedEvent(this, new RequestGroupingNoChangedEventArgs(this));
				}
			}
		}

		public int MaxGroupingNo
		{
			get
			{
				return 4;
			}
		}

		public bool IsBoxOn
		{
			get { return this.ModeDataObj.IsBoxOn; }
			set
			{
				this.ModeDataObj.IsBoxOn = value;
				this.ChnlDataObj.IsBoxOn = value;

				base.OnNotifyPropertyChanged("IsBoxOn");

				// グルーピング情報を変更
				if (this.GroupingNo != 0 && this.RequestGroupingDataParamChangedEvent != null)
				{
					this.RequestGroupingDataParamChangedEvent(this, new RequestGroupingDataParamChangedEventArgs(this));
				}
			}
		}
		#endregion Prop

		#region override ModeDataObj op
		public ARC_AdjustStatus AdjustStatus
		{
			get { return this.ModeDataObj.AdjustStatus; }
			set
			{
				// Same-value writes return early, so the gain adjustment below is not repeated.
				if (this.ModeDataObj.AdjustStatus == value)
				{
					return;
				}

				this.ModeDataObj.AdjustStatus = value;

				// Aggressive and Subtle shift gain by -1.5 and +1.5 on the channel object without
				// changing AdjustLevel; Manual changes nothing.
				switch (this.ModeDataObj.AdjustStatus)
				{
					case ARC_AdjustStatus.Init:
					case ARC_AdjustStatus.None:
						// Goes through the AdjustLevel setter, which also calls AdjustGain(0);
						// with level 0 that setter leaves the status alone.
						this.AdjustLevel = 0;
						break;
					case ARC_AdjustStatus.Default:
						//Default Setting
						this.AdjustLevel = 0;
						this.ChnlDataObj.AdjustDefault();
						break;
					case ARC_AdjustStatus.Aggressive:
						this.AdjustGain(-1.5);
						break;
					case ARC_AdjustStatus.Subtle:
						this.AdjustGain(1.5);
						break;
					case ARC_AdjustStatus.Manual:
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets the Adjust Level.
		/// </summary>
		public double AdjustLevel
		{
			get { return this.ModeDataObj.AdjustLevel; }
			set
			{
				// Convert.ToInt16 rounds halves to even (2.5 is stored as 2) and throws on values
				// outside the Int16 range, while AdjustGain below gets the unrounded value.
				this.ModeDataObj.AdjustLevel = Convert.ToInt16(value);

				this.AdjustGain(value);

				// A non-zero level from Init or None is written straight to the mode object as
				// None, skipping the switch; from any other status the property setter moves it to
				// Manual, whose case does nothing further.
				if (this.ModeDataObj.AdjustLevel != 0)
				{
					if (this.AdjustStatus == ARC_AdjustStatus.Init ||
					    this.AdjustStatus == ARC_AdjustStatus.None)
					{
						this.ModeDataObj.AdjustStatus = ARC_AdjustStatus.None;
					}
					else
					{
						this.AdjustStatus = ARC_AdjustStatus.Manual;
					}
				}
			}
		}
		#endregion // override ModeDataObj op

		#region event
		/// <summary>
		/// Subscribers are kept out of serialization.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler<RequestGroupingNoChangedEventArgs> RequestGroupingNoChangedEvent;

		[field: NonSerialized]
		public event EventHandler<RequestGroupingDataParamChangedEventArgs> RequestGroupingDataParamChangedEvent;

		#endregion event

		#region method
		/// <summary>
		/// Input that is not an ARCDataObj is ignored.
		/// </summary>
		public void PasteData(object objClipBoardData)
		{
			if (this.IsProtected == true)
			{
				return;
			}

			var objData = objClipBoardData as ARCDataObj;
			if (objData != null)
			{
				// Modeページ情報の貼り付け
				this.ModeDataObj.PasteData(objData.ModeDataObj);
				// 各chnlの情報を貼り付け
				this.ChnlDataObj.PasteData(objData.ChnlDataObj);

				// Only IsBoxOn is raised here; changes inside the parts reach bindings through the
				// forwarded PropertyChanged events.
				base.OnNotifyPropertyChanged("IsBoxOn");
			}
		}

		public void ClearData()
		{
			if (this.IsProtected == true)
			{
				return;
			}

			// Modeページの初期化
			this.ModeDataObj.ClearData();
			// 各chnlの初期化
			this.ChnlDataObj.ClearData();

			base.OnNotifyPropertyChanged("IsBoxOn");
		}

		public void ChangeGroupingDataParam(IGroupingData objGroupingData)
		{
			if (objGroupingData == null)
			{
				return;
			}

			// BoxType, GroupingNoの異なるデータは変換しない
			if (objGroupingData.BoxEntity.BoxType != this.BoxEntity.BoxType ||
			    objGroupingData.GroupingNo != this.GroupingNo)
			{
				return;
			}

			var objData = objGroupingData as ARCDataObj;
			// 引数に対して自分が同一の場合は、要求しない
			if (objData != null &&
			    this.BoxEntity.IsSameBoxParam(objData.BoxEntity) == false)
			{
				// Modeページ情報の貼り付け
				this.ModeDataObj.PasteData(objData.ModeDataObj);
				// Channels are copied with PasteEQChnlData rather than PasteData, passing false.
				this.ChnlDataObj.PasteEQChnlData(objData.ChnlDataObj, false);

				base.OnNotifyPropertyChanged("IsBoxOn");
			}
		}
		#endregion method

		#region private method
		/// <summary>
		/// Adjust Gain
		/// </summary>
		/// <param name="dChangeValue"></param>
		private void AdjustGain(double dChangeValue)
		{
			this.ChnlDataObj.AdjustGain(dChangeValue);
		}

		/// <summary>
		/// PropertyChanged Event
		/// </summary>
		private void DataModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Exceptions from subscribers are logged and not passed back to the part that raised
			// the change.
			try
			{
				base.OnNotifyPropertyChanged(e.PropertyName);
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}


		public bool IsEnablePaste(IDataObject objData)
		{
			if (this.IsProtected == true)
			{
				return false;
			}

			// Paste is allowed only when the clipboard holds the ARC box data format.
			if (objData.GetDataPresent(DataConst.GetBoxDataFormats(BoxType.ARC)) == false)
			{
				return false;
			}

			return true;
		}

		#endregion private method

		public ARCDataObj(BoxEntity entBox, ARCChnlDataObj objChnlData, ARCModeDataObj objData)
		{
			try
			{
				this.BoxEntity = entBox;
				this.ChnlDataObj = objChnlData;
				this.ModeDataObj = objData;

				// Groupingオブジェクトにイベントハンドラ追加
				System.Action objGroupingNotify = () =>
				{
					if (this.GroupingNo != 0 && this.RequestGroupingDataParamChangedEvent != null)
					{
						this.RequestGroupingDataParamChangedEvent(this, new RequestGroupingDataParamChangedEventArgs(this));
					}
				};

				// One delegate serves both parts, so a change in either raises the same event.
				this.ChnlDataObj.NotifyGroupingParamChangedAction += objGroupingNotify;
				this.ModeDataObj.NotifyGroupingParamChangedAction += objGroupingNotify;

				System.Action objAdjustMode_AdjustStatus = ()=>
				{
					if (this.AdjustStatus == ARC_AdjustStatus.Init ||
					    this.AdjustStatus == ARC_AdjustStatus.None)
					{
						// Through the property setter, Init becomes None and resets the level to
						// 0; a status that is already None or Manual is left as is by the early
						// return.
						this.AdjustStatus = ARC_AdjustStatus.None;
					}
					else
					{
						this.AdjustStatus = ARC_AdjustStatus.Manual;
					}
				};

				//Filter Change 时改变 Adjust mode Mannual
				this.ChnlDataObj.NotifyARCFilterParamChangedAction = objAdjustMode_AdjustStatus;

				this.ChnlDataObj.SetDelegateAction();

				this.ChnlDataObj.PropertyChanged += this.DataModel_PropertyChanged;
				this.ModeDataObj.PropertyChanged += this.DataModel_PropertyChanged;
			}
			catch (Exception ex)
			{
				// The error is logged and then rethrown, so construction fails.
				LoggingHelper.ErrorLog(ex);

				throw ex;
			}
		}
	}
}
