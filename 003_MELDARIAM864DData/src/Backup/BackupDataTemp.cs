using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;

using MELDARIA.M864D.Data.Backup;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data.Backup
{
	/// <summary>
	/// IDynamicEditStatus, IDynamicPresetNo, IDynamicTimeStamp, IUnitParamEditData を実装したクラス
	/// </summary>
    public class BackupDataTemp : IDynamicEditStatus
                                , IDynamicPresetNo
                                , IDynamicTimeStamp
                                , IUnitParamEditData
	{
        /// <summary>
        /// 編集状態
        /// </summary>
        bool _bEditStatus = false;

		/// <summary>
		/// プリセット番号
		/// </summary>
		int _nPresetNo = 0;

		/// <summary>
		/// BOX番号単位で管理
		/// </summary>
		Dictionary<BOXNO, List<IParamData>> _CurrentDataObjDictionary = new Dictionary<BOXNO, List<IParamData>>();

		/// <summary>
		/// データ番地単位
		/// </summary>
		Dictionary<DataAddressInfo, List<IParamData>> _dicCurrentDataObj = new Dictionary<DataAddressInfo, List<IParamData>>();

		Dictionary<BOXNO, bool> _SendFlagDictionary = new Dictionary<BOXNO, bool>();
		Dictionary<BOXNO, bool> _QueryFlagDictionary = new Dictionary<BOXNO, bool>();

		/// <summary>
		/// 各エリアのタイムスタンプ
		/// </summary>
        long[] _lstTimestamp = new long[24];

		/// <summary>
		/// SyncDataObjのリスト
		/// </summary>
		public ObservableCollection<DataSyncInfo> SyncDataList { get; private set; }


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BackupDataTemp()
		{
			// Builds every parameter object once, groups them by box number, and then indexes the
			// same objects by data address. Both dictionaries share the same instances, so an edit
			// through one view is seen in the other.
			try
			{

				SyncDataList = new ObservableCollection<DataSyncInfo>();
				foreach (SyncItem item in Enum.GetValues(typeof(SyncItem)))
				{
					SyncDataList.Add(new DataSyncInfo(item));
				}

				// Every box number gets an empty list first, because the loops below index the
				// dictionary directly and would throw on a missing key.
				foreach (BOXNO boxNo in DataConst.BOXNOEnumeration())
				{
					_CurrentDataObjDictionary[boxNo] = new List<IParamData>();
				}

				foreach (int nChNo in DataConst.MaxChannelEnumeration(ChKind.MonoInput))
				{
					_CurrentDataObjDictionary[BOXNO.BT_GAIN].Add(
						new GainDataObj(
							BoxEntity.GetBoxEntity(
								ChKind.MonoInput,
								nChNo,
								BoxType.GAIN)));

                    // Mono automute objects take the channel number as a second argument, while
                    // stereo automute takes an L/R side instead.
                    _CurrentDataObjDictionary[BOXNO.BT_AUTOMUTE_MONO].Add(
                        new AutoMuteMonoDataObj(
                            ChannelInfo.GetChannelInfo(
                                ChKind.MonoInput, 
                                nChNo), 
                            nChNo));

					_CurrentDataObjDictionary[BOXNO.BT_MATRIX_MONO].Add(
						new MatrixMonoChDataObj(
							BoxEntity.GetBoxEntity(
								ChKind.MonoInput,
								nChNo,
								BoxType.MATRIX)));
				}
				foreach (int nChNo in DataConst.MaxChannelEnumeration(ChKind.StereoInput))
				{
                    // Trim
                    //
					_CurrentDataObjDictionary[BOXNO.BT_TRIM].Add(
						new TrimDataObj(
							BoxEntity.GetBoxEntity(
								ChKind.StereoInput,
								nChNo,
								BoxType.TRIM)));

                    // AutoMute
                    //
                    _CurrentDataObjDictionary[BOXNO.BT_AUTOMUTE_ST].Add(
                        new AutoMuteStereoDataObj(
                            ChannelInfo.GetChannelInfo(
                                ChKind.StereoInput,
                                nChNo),
                            StereoLR.ST_L));

                    // Each stereo channel adds two automute entries, L then R, so this list holds
                    // twice as many entries as there are stereo channels.
                    _CurrentDataObjDictionary[BOXNO.BT_AUTOMUTE_ST].Add(
                        new AutoMuteStereoDataObj(
                            ChannelInfo.GetChannelInfo(
                                ChKind.StereoInput,
                                nChNo),
                            StereoLR.ST_R));

                    // Matrix
                    //
					_CurrentDataObjDictionary[BOXNO.BT_MATRIX_ST].Add(
						new MatrixStereoChDataObj(
							BoxEntity.GetBoxEntity(
								ChKind.StereoInput,
								nChNo,
								BoxType.MATRIX)));
				}

				// Mono outputs and rec outputs share the BT_ATT list. Mono entries come first, so
				// list order is not channel order across kinds.
				foreach (int nChNo in DataConst.MaxChannelEnumeration(ChKind.MonoOutput))
				{
                    // Att
                    //
					_CurrentDataObjDictionary[BOXNO.BT_ATT].Add(
						new ATTDataObj(
							BoxEntity.GetBoxEntity(
								ChKind.MonoOutput,
								nChNo,
								BoxType.ATT)));

				}

				foreach (int nChNo in DataConst.MaxChannelEnumeration(ChKind.RecOutput))
				{
					// RecOut Assign
					_CurrentDataObjDictionary[BOXNO.BT_RECOUT_ASSIGN].Add(
						new MatrixRecOutChDataObj(
							BoxEntity.GetBoxEntity(
								ChKind.RecOutput,
								nChNo,
								BoxType.MATRIX)));

					// Att
					_CurrentDataObjDictionary[BOXNO.BT_ATT].Add(
						new ATTDataObj(
							BoxEntity.GetBoxEntity(
								ChKind.RecOutput,
								nChNo,
								BoxType.ATT)));
				}

				// Maps a channel kind and fader kind to its box number and adds one fader object
				// per channel. A combination with no case leaves BT_NOUSE, and that works only
				// because BT_NOUSE also got a list above.
				Action<ChKind, FaderKind> funcGenAddFaderParam = (nChKind, nFaderKind) =>
				{
					foreach (int nChNo in DataConst.MaxChannelEnumeration(nChKind))
					{
						BoxEntity entBox = BoxEntity.GetBoxEntity(nChKind, nChNo, BoxType.FADER);
						FaderKindDataObj objFader = new FaderKindDataObj(entBox, nFaderKind);

						BOXNO nBoxNo = BOXNO.BT_NOUSE;
						switch (nChKind)
						{
							case ChKind.MonoInput:
							case ChKind.StereoInput:
								switch (nFaderKind)
								{
									case FaderKind.FADER: nBoxNo = BOXNO.BT_IN_FADER; break;
									case FaderKind.PC_VOL: nBoxNo = BOXNO.BT_IN_PCVOL; break;
									case FaderKind.EXT_VOL: nBoxNo = BOXNO.BT_IN_EXTVOL; break;
								}
								break;
							case ChKind.MonoOutput:
								switch (nFaderKind)
								{
									case FaderKind.FADER: nBoxNo = BOXNO.BT_OUT_FADER; break;
									case FaderKind.PC_VOL: nBoxNo = BOXNO.BT_OUT_PCVOL; break;
									case FaderKind.EXT_VOL: nBoxNo = BOXNO.BT_OUT_EXTVOL; break;
								}
								break;
							case ChKind.RecOutput:
								switch (nFaderKind)
								{
									// Rec outputs use RECOUT_VOL as their level fader instead of
									// FADER. FaderDataObj keys its level fader the same way.
									case FaderKind.RECOUT_VOL: nBoxNo = BOXNO.BT_RECOUT_FRONTVOL; break;
									case FaderKind.PC_VOL: nBoxNo = BOXNO.BT_RECOUT_PCVOL; break;
									case FaderKind.EXT_VOL: nBoxNo = BOXNO.BT_RECOUT_EXTVOL; break;
								}
								break;
						}

						_CurrentDataObjDictionary[nBoxNo].Add(objFader);
					}
				};
				funcGenAddFaderParam(ChKind.MonoInput, FaderKind.FADER);
				funcGenAddFaderParam(ChKind.MonoInput, FaderKind.PC_VOL);
				funcGenAddFaderParam(ChKind.MonoInput, FaderKind.EXT_VOL);
				funcGenAddFaderParam(ChKind.StereoInput, FaderKind.FADER);
				funcGenAddFaderParam(ChKind.StereoInput, FaderKind.PC_VOL);
				funcGenAddFaderParam(ChKind.StereoInput, FaderKind.EXT_VOL);
				funcGenAddFaderParam(ChKind.MonoOutput, FaderKind.FADER);
				funcGenAddFaderParam(ChKind.MonoOutput, FaderKind.PC_VOL);
				funcGenAddFaderParam(ChKind.MonoOutput, FaderKind.EXT_VOL);
				funcGenAddFaderParam(ChKind.RecOutput, FaderKind.RECOUT_VOL);
				funcGenAddFaderParam(ChKind.RecOutput, FaderKind.PC_VOL);
				funcGenAddFaderParam(ChKind.RecOutput, FaderKind.EXT_VOL);

				// Tone, FBS, PEQ and ARC store the individual EQ points, not the channel objects,
				// so their box lists are flat across all channels.
				Action<ChKind> funcGenAddToneParam = (nChKind) =>
				{
					foreach (int nChNo in DataConst.MaxChannelEnumeration(nChKind))
					{
						ToneChnlDataObj objTone = new ToneChnlDataObj(BoxEntity.GetBoxEntity(nChKind, nChNo, BoxType.TONE));

						foreach (EQPointDataObj objEQPoint in objTone.EQPointList)
						{
							_CurrentDataObjDictionary[BOXNO.BT_TONE].Add(objEQPoint);
						}
					}
				};
				funcGenAddToneParam(ChKind.MonoInput);
				funcGenAddToneParam(ChKind.StereoInput);

				Action funcGenAddFBSParam = () =>
				{
					ChKind nChKind = ChKind.MonoInput;
					foreach (int nChNo in DataConst.MaxChannelEnumeration(nChKind))
					{
						FBSChnlDataObj objFBS = new FBSChnlDataObj(BoxEntity.GetBoxEntity(nChKind, nChNo, BoxType.FBS));

						foreach (EQPointDataObj objEQPoint in objFBS.EQPointList)
						{
							_CurrentDataObjDictionary[BOXNO.BT_FBS].Add(objEQPoint);
						}
					}
				};
				funcGenAddFBSParam();

				foreach (int nChNo in DataConst.MaxChannelEnumeration(ChKind.MonoOutput))
				{
					PEQChnlDataObj objPEQ = new PEQChnlDataObj(BoxEntity.GetBoxEntity(ChKind.MonoOutput, nChNo, BoxType.PEQ));

					foreach (EQPointDataObj objEQPoint in objPEQ.EQPointList)
					{
						_CurrentDataObjDictionary[BOXNO.BT_PEQ].Add(objEQPoint);
					}
				}

				foreach (int nChNo in DataConst.MaxChannelEnumeration(ChKind.MonoOutput))
				{
					ARCChnlDataObj objARC = new ARCChnlDataObj(BoxEntity.GetBoxEntity(ChKind.MonoOutput, nChNo, BoxType.ARC));

					foreach (EQPointDataObj objEQPoint in objARC.EQPointList)
					{
						_CurrentDataObjDictionary[BOXNO.BT_ARC].Add(objEQPoint);
					}

					// The ARC box mixes filter points and one mode object per channel.
					// GetCurrentARCDataObjList separates them by edit parameter length.
					ARCModeDataObj objARCMode = new ARCModeDataObj(BoxEntity.GetBoxEntity(ChKind.MonoOutput, nChNo, BoxType.ARC), null);
					_CurrentDataObjDictionary[BOXNO.BT_ARC].Add(objARCMode);
				}


				// データアドレス情報より、関連するデータを集めたディクショナリを作成
				foreach (DataAddressInfo daInfo in DataAddressInfo.DataAddressInfoEnumeration())
				{
					// The empty list here is replaced straight away by the built list.
					_dicCurrentDataObj[daInfo] = new List<IParamData>();
					_dicCurrentDataObj[daInfo] = CreateCurrentDataObjList(daInfo);
				}

			}
			catch (Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
				// Rethrowing with "throw ex" resets the stack trace to this method, so the
				// original trace is only in the log written just above.
				throw ex;
			}
		}


		/// <summary>
		/// DataAddressInfoから現在データのリスト作成メソッド
		/// BOXNO: PER BANDのパラメータの判別が出来ないので、個別の処理を用意
		/// </summary>
		/// <param name="daInfo">DataAddressInfo</param>
		/// <returns>現在データのリスト</returns>
		private List<IParamData> CreateCurrentDataObjList(DataAddressInfo daInfo)
		{
			// Whole-box parameters return the shared box list itself. Per-area parameters return a
			// new list filtered by CHAREA, because the box number alone cannot tell the bands
			// apart.
			List<IParamData> objList = new List<IParamData>();

			switch (daInfo.PARAMETER)
			{
				case PARAMETER.GAIN:
				case PARAMETER.TRIM:
				case PARAMETER.FBS:
				case PARAMETER.MATRIXMONO:
				case PARAMETER.MATRIXST:
                case PARAMETER.AUTOMUTEMONO:
                case PARAMETER.AUTOMUTEST:
				case PARAMETER.RECOUTASSIGN:
					return _CurrentDataObjDictionary[daInfo.BOXNO];

				case PARAMETER.VOLUME:

					switch (daInfo.BOXNO)
					{
						// RECOUT Front VOLは単独にあるので、こちらの処理に入れる
						case BOXNO.BT_RECOUT_ASSIGN:
							break;

                        case BOXNO.BT_IN_FADER: 
                        case BOXNO.BT_IN_PCVOL: 
                        case BOXNO.BT_IN_EXTVOL:
							foreach (IParamData param in _CurrentDataObjDictionary[daInfo.BOXNO])
							{
								if (param.ChArea == daInfo.CHAREA)
								{
									objList.Add(param);
								}
							}
							break;

						case BOXNO.BT_OUT_FADER:
						case BOXNO.BT_OUT_PCVOL:
						case BOXNO.BT_OUT_EXTVOL:
						case BOXNO.BT_RECOUT_FRONTVOL:
						case BOXNO.BT_RECOUT_PCVOL:
						case BOXNO.BT_RECOUT_EXTVOL:
							return _CurrentDataObjDictionary[daInfo.BOXNO];
					}
					break;

				case PARAMETER.FILTER:
				case PARAMETER.ATT:
					foreach (IParamData param in _CurrentDataObjDictionary[daInfo.BOXNO])
					{
						if (param.ChArea == daInfo.CHAREA)
						{
							objList.Add(param);
						}
					}
					break;

				// ARC filter and ARC mode share one box, so they are split by edit parameter
				// length instead of by CHAREA.
				case PARAMETER.ARCFILTER:
					return GetCurrentARCDataObjList(false);

				case PARAMETER.ARCMODE:
					return GetCurrentARCDataObjList(true);
			}

			return objList;
		}


		#region IDynamicEditStatus メンバ

        public void SetEditStatus(List<byte[]> aryData)
        {
            // Any nonzero first byte means edited. An empty list or an empty array throws.
            _bEditStatus = (aryData[0][0] != 0x00) ? true : false;
        }

        public bool GetEditStatus()
        {
            return _bEditStatus;
        }

		#endregion

		#region IDynamicPresetNo メンバ

        public void SetPresetNo(List<byte[]> aryData)
        {
            // The preset number is taken unsigned from the first byte, so it ranges from 0 to 255.
            _nPresetNo = aryData[0][0];
        }

        public int GetPresetNo()
        {
            return _nPresetNo;
        }

		#endregion

		#region IDynamicTimeStamp メンバ

        public void SetTimeStamp(List<byte[]> lstData)
        {
            foreach (byte[] aryData in lstData)
            {
                // Each record is a one-byte area number followed by an 8-byte timestamp. Short
                // records and area numbers outside 1..24 are skipped rather than thrown on.
                if (aryData == null || aryData.Length < 1 + sizeof(long))
                {
                    continue;
                }

                int nAreaIndex = aryData[0] - 1;
                if (nAreaIndex < 0 || nAreaIndex >= _lstTimestamp.Length)
                {
                    continue;
                }

                // The timestamp bytes are converted with the machine's native byte order and then
                // passed through EndianHelper.Change.
                _lstTimestamp[nAreaIndex] = EndianHelper.Change(BitConverter.ToInt64(aryData, 1));
                if (aryData.Length >= 1 + sizeof(long) + sizeof(uint))
                {
                    _lstCounter[nAreaIndex] = EndianHelper.Change(BitConverter.ToUInt32(aryData, 9));
                }
            }
        }

        /// <summary>
        /// タイムスタンプを登録
        /// </summary>
        /// <param name="data">タイムスタンプ</param>
        /// <param name="AREA">エリア番号</param>
        public void SetTimeStamp(long data, int AREA)
        {
            // AREA is 1-based. A value of 0, or above 24, throws IndexOutOfRangeException, unlike
            // the byte-array overload.
            _lstTimestamp[AREA-1] = data;
        }

		#endregion

		/// <summary>
		/// 各エリアのカウンタ(SetTimeStampの受信レコードから保持)
		/// </summary>
		uint[] _lstCounter = new uint[24];

		public uint GetCounter(int AREA)
		{
			return _lstCounter[AREA - 1];
		}

		/// <summary>
		/// 送信フラグが立っているものだけ送信データを作成
		/// </summary>
		public bool CreateSendEditData(MemoryStream ms, BOXNO nBoxNo)
		{
			BinaryWriter bw = new BinaryWriter(ms);

			long lEditParamLen = ParamDataObjBase.GetEditParamLength(nBoxNo);
			long lLeftSize = ms.Capacity - ms.Position;

			List<IParamData> lstData = GetCurrentDataObjList(nBoxNo);
			foreach (IParamData objData in from obj in lstData where obj.SendFlag == true select obj)
			{
				if (lEditParamLen > lLeftSize)
				{
					return false;
				}

				// CreateSendEditDataで送信フラグが下りる
				objData.CreateSendEditData(bw);
				lLeftSize -= lEditParamLen;
			}

			if (_SendFlagDictionary.ContainsKey(nBoxNo))
			{
				_SendFlagDictionary[nBoxNo] = false;
			}
			return true;
		}

		/// <summary>
		/// 受信レコード(エリア,チャンネル,オフセット)に一致するパラメータのQueryフラグを立てる
		/// lstDataがnullなら全パラメータ
		/// </summary>
		public void SetQueryFlag(BOXNO nBoxNo, List<byte[]> lstData)
		{
			if (lstData == null)
			{
				SetAllQueryFlag(nBoxNo);
				return;
			}

			List<IParamData> objList = GetCurrentDataObjList(nBoxNo);
			if (objList == null)
			{
				return;
			}
			foreach (byte[] aryData in lstData)
			{
				if (aryData.Length < 3)
				{
					continue;
				}
				foreach (IParamData param in objList)
				{
					if (param.ChArea == (CHAREA)aryData[0] && param.ChNo == aryData[1] && param.OffSet == aryData[2])
					{
						param.QueryRawFlag = true;
					}
				}
			}
			SetQueryRawFlag(nBoxNo);
		}

		public void SetAllSendFlag(BOXNO nBoxNo)
		{
			List<IParamData> objList = GetCurrentDataObjList(nBoxNo);
			foreach (IParamData param in objList)
			{
				param.SendRawFlag = true;
			}

			if (_SendFlagDictionary.ContainsKey(nBoxNo))
			{
				_SendFlagDictionary[nBoxNo] = true;
			}
		}

		#region IStaticData メンバ

        public long GetTimeStamp(int AREA)
        {
            return _lstTimestamp[AREA-1];
        }

        /// <summary>
        /// EditDataの送信用情報作成
        /// </summary>
        public bool CreateQueryEditData(MemoryStream ms, BOXNO nBoxNo)
        {
            BinaryWriter bw = new BinaryWriter(ms);

            long lEditParamLen = ParamDataObjBase.GetEditParamLength(nBoxNo);
            // Capacity, not Length, bounds the writes. This assumes the stream was created with a
            // fixed capacity meant to hold a whole packet.
            long lLeftSize = ms.Capacity - ms.Position;

            bool bWriteOver = false;
            List<IParamData> lstData = GetCurrentDataObjList(nBoxNo);

            //フラグが立ってるものだけ
            foreach (IParamData objData in from obj in lstData where obj.QueryFlag == true select obj)
            {
                // The loop stops before an entry that would not fit. Its QueryFlag stays set, so
                // it goes out on a later call; false tells the caller that entries remain.
                if (lEditParamLen > lLeftSize)
                {
                    bWriteOver = true;
                    break;
                }

                objData.CreateQueryEditData(bw);
                objData.QueryFlag = false;

                lLeftSize -= lEditParamLen;
            }

            if (bWriteOver)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// BOXから個別のパラメータデータリストを作成し、パラメータにデータを適用
        /// </summary>
        /// <param name="nBoxNo">BoxNo</param>
        /// <param name="lstData">送られてきたデータ</param>
        public void ApplyEditData(BOXNO nBoxNo, List<byte[]> lstData)
        {
            if (lstData != null)
            {
                List<IParamData> objList = GetCurrentDataObjList(nBoxNo);
                if (objList != null)
                {
                    foreach (byte[] aryData in lstData)
                    {
                        // Each record starts with area, channel and offset bytes. Every parameter
                        // matching all three gets the whole record, so duplicate matches are all
                        // updated.
                        if (aryData.Length >= 3)
                        {
                            foreach (IParamData param in objList)
                            {
                                if (param.ChArea == (CHAREA)aryData[0] && param.ChNo == aryData[1] && param.OffSet == aryData[2])
                                {
                                    param.ApplyEditData(aryData);
                                }
                            }
                        }
                        else
                        {
                            Console.WriteLine("データ長異常　ApplyEditData  BOXNO={0},  aryData.Length = {1}", nBoxNo, aryData.Length);
                        }
                    }
                }
            }
        }

		public void SetAllQueryFlag(BOXNO nBoxNo)
		{
            // For an unknown box number this list is null and the loop throws.
            List<IParamData> objList = GetCurrentDataObjList(nBoxNo);
            foreach (IParamData param in objList)
            {
                param.QueryRawFlag = true;
            }

            // Only box numbers already present in _QueryFlagDictionary are updated. Nothing in the
            // shown code adds keys, so the flag is never created here.
            if (_QueryFlagDictionary.ContainsKey(nBoxNo) && _QueryFlagDictionary[nBoxNo] == false)
            {
                _QueryFlagDictionary[nBoxNo] = true;
            }
		}

		/// <summary>
		/// 現在データのリストを取得する
		/// </summary>
		/// <param name="nBoxNo">BoxNo</param>
		/// <returns>現在データのリスト</returns>
		private List<IParamData> GetCurrentDataObjList(BOXNO nBoxNo)
		{
			// The ARC box returns only its filter points, without the mode objects, so sends and
			// applies by box number skip ARC mode.
			if (nBoxNo == BOXNO.BT_ARC)
			{
                // ARCのみActiveChannelによる判定をする。(共有値になる為)
				return GetCurrentARCDataObjList(false);
			}
			else if(_CurrentDataObjDictionary.ContainsKey(nBoxNo))
			{
				return _CurrentDataObjDictionary[nBoxNo];
			}
			// Callers get null for a box number with no list. ApplyEditData checks for this, but
			// SetAllQueryFlag does not.
			return null;
		}

		/// <summary>
		/// BPM値が格納されているARCBOXのリストを取得する関数
		/// </summary>
		/// <param name="bARCMode">モードデータを取得するかどうか</param>
		/// <returns>ARCBOXのリスト</returns>
		public List<IParamData> GetCurrentARCDataObjList(bool bARCMode)
		{
			List<IParamData> objList = new List<IParamData>();

            // Mode objects are recognised by an edit parameter length of 12, so a filter point of
            // the same length would be misclassified.
            long lEditParamLength = !bARCMode ? ParamDataObjBase.GetEditParamLength(BOXNO.BT_ARC) : 12;
            if (_CurrentDataObjDictionary.ContainsKey(BOXNO.BT_ARC))
            {
                List<IParamData> aryList = _CurrentDataObjDictionary[BOXNO.BT_ARC];
                foreach (IParamData objData in aryList)
                {
                    if (objData.GetEditParamLength() == lEditParamLength)
                    {
                        objList.Add(objData);
                    }
                }
            }
			return objList;
		}

		/// <summary>
		/// Queryフラグを見てBoolを返す
		/// </summary>
		/// <param name="nBoxNo">BoxNo</param>
		/// <returns>フラグが立っていなければtrue</returns>
		public bool IsQueryFlagEmpty(BOXNO nBoxNo)
		{
			// Returns true when the box has no entry, which makes unknown boxes look as if they
			// have nothing pending.
			if (_QueryFlagDictionary.ContainsKey(nBoxNo) && _QueryFlagDictionary[nBoxNo] == true)
			{
				return false;
			}
			return true;
		}

		public void SetQueryRawFlag(BOXNO nBoxNo)
		{
			if (_QueryFlagDictionary.ContainsKey(nBoxNo) && _QueryFlagDictionary[nBoxNo] == false)
			{
				_QueryFlagDictionary[nBoxNo] = true;
			}
		}


		public void CreateARCModeQueryEditData(MemoryStream ms, bool checkQueryFlag)
		{
			BinaryWriter bw = new BinaryWriter(ms);

			// ARCのモードデータ書き込み用のパラメータは3byte(AreaNo.[1] + ChNo.[1] + Data[1])
			long lEditParamLen = 3;
			long lLeftSize = ms.Capacity - ms.Position;

			List<IParamData> lstData = GetCurrentARCDataObjList(true);

			//フラグが立ってるものだけ
			foreach (IParamData objData in from obj in lstData where (checkQueryFlag == false || obj.QueryFlag == true) select obj)
			{
				if (lLeftSize < lEditParamLen)
				{
					break;
				}

				objData.CreateQueryEditData(bw);

				lLeftSize -= lEditParamLen;
			}
		}

		/// <summary>
		/// ファイルのヘッダ情報に書き込む
		/// </summary>
		/// <param name="ms">書き込み先のストリーム</param>
		/// <param name="nFileVersion">ファイルバージョン</param>
		public void FileSave(Stream ms,uint nFileVersion)
		{
			// File layout: sync items numbered 17 and above come first, then a fixed 4096-byte
			// image of the parameters, then sync items 1 to 16. Item 0 is never written.
			// Reordering any of these changes the file format.
			foreach(DataSyncInfo objData in SyncDataList)
			{
				if((int)(objData.SynItem) >= 17 )
				{
					ms.Write(objData.FTPBuffer, 0, objData.FTPBuffer.Length);
				}
			}

			// Each parameter writes at its own DataAddress inside a fixed 4096-byte buffer. Bytes
			// that no parameter writes stay zero, and an address past 4096 throws, because a
			// MemoryStream over a supplied array cannot grow.
			byte[] buffer = new byte[4096];
			using (MemoryStream mem = new MemoryStream(buffer))
			{
				foreach (List<IParamData> lstData in _dicCurrentDataObj.Values)
				{
					foreach (IParamData obj in lstData)
					{
						mem.Seek(obj.DataAddress, SeekOrigin.Begin);
						obj.Write(mem);
					}
				}
			}
			ms.Write(buffer, 0, buffer.Length);

			foreach (DataSyncInfo objData in SyncDataList)
			{
				if((int)(objData.SynItem) > 0  
					&& (int)(objData.SynItem) < 17)
				{
					ms.Write(objData.FTPBuffer, 0, objData.FTPBuffer.Length);
				}
			}
		}

		#endregion
	}
}
