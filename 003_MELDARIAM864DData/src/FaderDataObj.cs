using System;
using System.Collections.Generic;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
	[Serializable]
	public class FaderDataObj : ErrorCheckDataModelBase, IBoxDataObjBase, ICopyPasteData
	{
		private Dictionary<FaderKind, FaderKindDataObj> _SrcDataObjDictionary = new Dictionary<FaderKind, FaderKindDataObj>();


		/// <summary>
		/// The first fader argument is stored under RECOUT_VOL for rec outputs and under FADER for
		/// all others, so callers must not look up FADER on a rec output.
		/// </summary>
		public FaderDataObj(BoxEntity entBox, FaderKindDataObj objDataFader, FaderKindDataObj objDataPC, FaderKindDataObj objDataExt)
		{
			try
			{
				this.BoxEntity = entBox;

				FaderKind nLevelFaderKind = FaderKind.FADER;
                if (entBox.ChKind == ChKind.RecOutput)
                {
                    nLevelFaderKind = FaderKind.RECOUT_VOL;
                }

				_SrcDataObjDictionary.Add(nLevelFaderKind, objDataFader);
				_SrcDataObjDictionary.Add(FaderKind.PC_VOL, objDataPC);
				_SrcDataObjDictionary.Add(FaderKind.EXT_VOL, objDataExt);

				SetupKindDataObj();

				// Subscribes to a singleton event and never unsubscribes, so this object stays
				// reachable for as long as DataDynamic is.
				DataDynamic.Instance.NotifyUnitConnectStatusChanged += new EventHandler<NotifyUnitConnectStatusEventArgs>(DataDynamic_NotifyUnitConnectStatusChanged);
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		public BoxEntity BoxEntity { get; private set; }

		public ProtectionLevel ProtectionLevel
		{
			get
			{
				// The getter reports only PC_VOL's level, while the setter writes all three kinds,
				// so the two match only when they have been set through here.
				FaderKindDataObj objData = _SrcDataObjDictionary[FaderKind.PC_VOL];
				return objData.ProtectionLevel;
			}
			set
			{
				foreach (SPDataObjBase objKindData in _SrcDataObjDictionary.Values)
				{
					objKindData.ProtectionLevel = value;
				}

                OnNotifyPropertyChanged("ProtectionLevel");
                OnNotifyPropertyChanged("IsProtected");
			}
		}

		public double TotalGain
		{
			get
			{
				// If any kind is under its minimum gain, the total shows -70 instead of a sum.
				// Example: fader -10, PC 0, EXT below minimum gives -70, not -10.
				if (IsMinusInfinityTotalGain())
				{
					return -70;
				}

				double dblTotal = 0d;
				// Only kinds that are valid and not bypassed are added. Example: fader -6 plus PC
				// -3 with EXT bypassed gives -9.
				foreach (FaderKindDataObj objKindData in _SrcDataObjDictionary.Values)
				{
					if ((objKindData.IsBypass == false) && (objKindData.IsValid))
					{
						dblTotal += objKindData.Gain;
					}
				}

				return dblTotal;
			}
		}

		public bool IsChannelOn
		{
			get
			{
				FaderKindDataObj objData = GetSrcDataObj(FaderKind.EXT_VOL);

				// With no EXT_VOL entry, the channel reads as on, and setting it has no effect.
				return (objData == null ? true : objData.IsChannelOn);
			}

			set
			{
				FaderKindDataObj objData = GetSrcDataObj(FaderKind.EXT_VOL);
				if (objData != null)
				{
					objData.IsChannelOn = value;
				}
			}
		}

		public Dictionary<FaderKind, FaderKindDataObj> SrcDataObjDictionary
		{
			get { return _SrcDataObjDictionary; }
		}


		void objKindData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Re-raises change events that affect derived properties, so views bound to this
			// object refresh.
			if ((e.PropertyName == "Gain") || (e.PropertyName == "IsBypass") || (e.PropertyName == "IsValid"))
			{
				OnNotifyPropertyChanged("TotalGain");
			}

			if (e.PropertyName == "IsChannelOn")
			{
				OnNotifyPropertyChanged("IsChannelOn");
			}

            if (e.PropertyName == "ProtectionLevel")
            {
                OnNotifyPropertyChanged("ProtectionLevel");
                OnNotifyPropertyChanged("IsProtected");
            }
		}

		void DataDynamic_NotifyUnitConnectStatusChanged(object sender, NotifyUnitConnectStatusEventArgs e)
		{
			try
			{
				OnNotifyPropertyChanged("TotalGain");
				OnNotifyPropertyChanged("IsChannelOn");
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		/// <summary>
		/// SrcDataObjをセットアップ
		/// </summary>
		private void SetupKindDataObj()
		{
			foreach (FaderKindDataObj objKindData in _SrcDataObjDictionary.Values)
			{
				objKindData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(objKindData_PropertyChanged);
			}
		}

		public FaderKindDataObj GetSrcDataObj(FaderKind nSrc)
		{
			if (_SrcDataObjDictionary.ContainsKey(nSrc))
			{
				return _SrcDataObjDictionary[nSrc];
			}

			return null;
		}

		public void OnNotifyFaderConfigChanged()
		{
			foreach (FaderKindDataObj objKindData in SrcDataObjDictionary.Values)
			{
				objKindData.OnNotifyFaderConfigChanged();
			}
		}


		public bool IsMinusInfinityTotalGain()
		{
			bool bMinusInfinityFlag = false;

			foreach (FaderKindDataObj objKindData in SrcDataObjDictionary.Values)
			{
				if(objKindData.IsUnderMinimumGain())
				{
					bMinusInfinityFlag = true;
					break;
				}
			}
			return bMinusInfinityFlag;
		}


        public bool IsProtected
        {
            get
            {
                // Protected when the required level is above the logged-on user's level. An equal
                // level may edit.
                if (ProtectionLevel > DataDynamic.UserLogonLevel)
                {
                    return true;
                }
                return false;
            }
        }



		/// <summary>
		/// The level fader (FADER) is never pasted. Only PC, EXT and RECOUT volumes are copied, and
		/// each only when both sides have that kind.
		/// </summary>
		public void PasteData(object objClipBoardData)
		{
            if (IsProtected)
            {
                return;
            }

			FaderDataObj objData = objClipBoardData as FaderDataObj;
			if (objData != null)
			{
				FaderKindDataObj objMyData = null;
				FaderKindDataObj objPasteData = null;

				//PC_VOL
				objMyData = GetSrcDataObj(FaderKind.PC_VOL);
				objPasteData = objData.GetSrcDataObj(FaderKind.PC_VOL);
				if ((objMyData != null) && (objPasteData != null))
				{
					objMyData.PasteData(objPasteData);
				}

				//EXT_VOL
				objMyData = GetSrcDataObj(FaderKind.EXT_VOL);
				objPasteData = objData.GetSrcDataObj(FaderKind.EXT_VOL);
				if ((objMyData != null) && (objPasteData != null))
				{
					objMyData.PasteData(objPasteData);
				}

                //RECOUT_VOL
                objMyData = GetSrcDataObj(FaderKind.RECOUT_VOL);
                objPasteData = objData.GetSrcDataObj(FaderKind.RECOUT_VOL);
                if (objMyData != null && objPasteData != null)
                {
                    objMyData.PasteData(objPasteData);
                }
			}
		}

        /// <summary>
        /// PasteDataでのクリア機能追加リクエスト対応
        /// 
        /// 上部第一段のフェーダー操作部分に適用される。
        /// PCとEXTのみ。
        /// フェーダーのLevelはプロトコル上ペーストしない項目。
        /// </summary>
        public void ClearData()
        {
            if (IsProtected)
            {
                return;
            }
            //PC_VOL
            FaderKindDataObj objPCData = GetSrcDataObj(FaderKind.PC_VOL);
            if (objPCData != null)
            {
                objPCData.ClearData();
            }

            //EXT_VOL
            FaderKindDataObj objEXTData = GetSrcDataObj(FaderKind.EXT_VOL);
            if (objEXTData != null)
            {
                objEXTData.ClearData();
            }

            //RECOUT_VOL
            FaderKindDataObj objRecOutData = GetSrcDataObj(FaderKind.RECOUT_VOL);
            if (objRecOutData != null)
            {
                objRecOutData.ClearData();
            }
        }


		public bool IsEnablePaste(System.Windows.IDataObject objData)
		{
            if (IsProtected)
            {
                return false;
            }

			// Paste is allowed only when the clipboard holds the fader box format. Protected
			// channels always refuse.
			if (!objData.GetDataPresent(DataConst.GetBoxDataFormats(BoxType.FADER)))
			{
				return false;
			}

			return true;
		}
	}
}
