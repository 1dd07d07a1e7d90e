/*
 * Holds the unit's static configuration in one process-wide singleton, both as typed setting
 * objects and as eight 4096-byte buffers that form the byte image sent and saved to file. Editors
 * fetch clones of setting objects, change them and hand them back through Set methods. Those
 * methods paste the values into the live object, raise send flags and change events, reserialize
 * the affected buffer and stamp its AREA with the current UTC file time. Incoming data goes the
 * other way: SetStaticData or FileLoad fills the buffers and ReadFromDataArray parses them back
 * into the objects, so the write and read routines for a buffer must walk the same objects in the
 * same order. Per-AREA timestamps and counters, the current preset memory number and per-master
 * send and query flags are static state that all callers share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Net;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// スタティック設定のデータを保持するクラスです。
    /// </summary>
    public class DataStatic : DataBase, IStaticEditData, IStaticChannelName, IStaticPresetInfo, IStaticContactClosure, IStaticTimeStamp
    {
        #region Singleton and Constructor

        /// <summary>
        /// Starts at -1, but the constructor, run by the _Instance static initializer, sets it to 1
        /// before any caller can read it; SetCurrentMemoryNo only ever stores values from 1 to 16.
        /// </summary>
        private static int _nCurrentMemoryNo = -1;
        /// <summary>
        /// Indexed by AREA - 1, so valid AREA values are 1 to 24; AREA 17 to 24 belong to the eight
        /// static buffers (17 + buffer index), e.g. buffer 3 is stamped in AREA 20, slot 19.
        /// </summary>
        private static long[] _lstTimestamp = new long[7 + 17];         // 1(Run) + 6 + 17(Static*) (1〜23)
        /// <summary>
        /// Uses the same AREA - 1 indexing as the timestamps; for AREA 17 to 24, SetStaticData
        /// fills the slot from the counter stored inside the received buffer.
        /// </summary>
        private static uint[] _lstCounter = new uint[7 + 17];           // 1(Run) + 6 + 17(Static*) (1〜23)
        // リレーションデータ
        private static List<IStaticData> _StaticDataList = new List<IStaticData>();
        // 通信用変数
        private static List<byte[]> _STATICDataList = new List<byte[]>();
        // コピー元データのフラグ情報
        private static Dictionary<DataStaticMaster, bool> _SendFlagDictionary = new Dictionary<DataStaticMaster, bool>();
        /// <summary>
        /// Both flag dictionaries get one entry per DataStaticMaster value, all false after
        /// construction. SetSendFlagMaster and SetQueryFlagMaster raise them, and the Reset methods
        /// clear them.
        /// </summary>
        private static Dictionary<DataStaticMaster, bool> _QueryFlagDictionary = new Dictionary<DataStaticMaster, bool>();
        /// <summary>
        /// クラス内で保持するデータを取得するためのインスタンスです。
        /// </summary>
        private static DataStatic _Instance = new DataStatic();

        /// <summary>
        /// Runs once, from the _Instance static initializer. Static initializers run in textual
        /// order, so every static collection this fills is declared above _Instance and already
        /// exists. _IPSettingDataObj is declared later but has no initializer, so nothing
        /// overwrites the value set here.
        /// </summary>
        private DataStatic()
        {
            // Any exception is logged and swallowed, which leaves the singleton partly built:
            // objects after the failing step are missing from the lists and dictionaries that
            // later methods index directly.
            try
            {
                // Eight buffers, 32768 bytes in total, indexed 0 to 7 by the static numbers that
                // WriteToDataArray and ReadFromDataArray take.
                for (int i = 0; i < 8; i++)
                {
                    _STATICDataList.Add(new byte[4096]);    // Sedataは4096バイト単位で8枚に分けて送る。
                }
                #region [ IPアドレス/ゲートウェイ/サブネットマスク ]
                _IPSettingDataObj = new IPSettingDataObj();
                #endregion
                    
                #region [ CurrentMemoryNo ]
                // Overrides the -1 field initializer; Initialize and DeleteStatic also return the
                // current memory to 1.
                _nCurrentMemoryNo = 1;
                #endregion
                #region [ ユニット名称/ポートデータ/ホスト/プライマリ- ]
                // Created first because the port object fetched below belongs to it. Each object
                // added to _StaticDataList is reset in place by Initialize, so an object left out
                // of that list would keep its values across Initialize.
                _objUnitConfigData = new UnitConfigDataObj();
                _StaticDataList.Add(_objUnitConfigData);
                #endregion
                #region [ チャンネル名称データ ]
                PortDataObj objPortData = GetPortDataObj();
                // Any property change on the port object flags ControlPortNo and reserializes
                // buffer 0 through objPortData_PropertyChanged, so direct edits to the port object
                // still reach the buffer.
                objPortData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(objPortData_PropertyChanged);
                ChNameDataObj objChName;
                // One name object per ChannelInfo. Each is kept in the dictionary used for TARGET
                // lookups and serialization, and also in _StaticDataList so that Initialize resets
                // it.
                foreach (ChannelInfo nChInfo in ChannelInfo.ChannelInfoEnumeration())
                {
                    objChName = new ChNameDataObj(nChInfo);
                    _ChNameObjDictionary[nChInfo] = objChName;
                    _StaticDataList.Add(objChName);
                }
                LineSrcNameDataObj objLineSrcName;
                // Line-source names follow the same pattern in their own dictionary;
                // GetChannelNameDataObj reaches them for TARGET 16 and above.
                foreach (LineSourceInfo nLineSrcInfo in LineSourceInfo.LineSourceInfoEnumeration())
                {
                    objLineSrcName = new LineSrcNameDataObj(nLineSrcInfo);
                    _LineSrcNameObjDictionary[nLineSrcInfo] = objLineSrcName;
                    _StaticDataList.Add(objLineSrcName);
                }
                #endregion
                #region [ 接点入出力データ ]
                // The constructor argument is the output flag: false builds the input block and
                // true the output block. SetContactDataObj later routes by the object's IsOutput.
                _ContactInputDataObj = new ContactDataObj(false);   // INPUT
                _StaticDataList.Add(_ContactInputDataObj);
                _ContactOutputDataObj = new ContactDataObj(true);   // OUTPUT
                _StaticDataList.Add(_ContactOutputDataObj);
                #endregion
                #region [ プリセットデータ ]
                // Keyed by memory number, which SetPresetInfo takes from the first byte of each
                // incoming array and SetPresetDataObj takes from the object's MemoryNo.
                foreach (int nMemoryNo in DataConst.MemoryNoEnumeration())
                {
                    _PresetDataObjDictionary[nMemoryNo] = new PresetDataObj(nMemoryNo);
                    _StaticDataList.Add(_PresetDataObjDictionary[nMemoryNo]);
                }
                #endregion
                #region [ 切替安全データ ]
                _ChangeSafeConfigDataObj = new ChangeSafeConfigDataObj();
                _StaticDataList.Add(_ChangeSafeConfigDataObj);
                #endregion

                #region [ 外部制御設定 ]
                ExtCmdDataObj objExtCmd;
                // The list position becomes CmdNo - 1 in the getters and setters, so command
                // numbers are expected to start at 1 and run without gaps.
                foreach (int nCmdNo in DataConst.NoEnumeration(32))
                {
                    objExtCmd = new ExtCmdDataObj(nCmdNo);
                    _lstExtCmdDataObj.Add(objExtCmd);
                    _StaticDataList.Add(objExtCmd);
                }
                ExtCmdTargetDataObj objExtCmdTarget;
                // Targets are stored the same way, at TargetNo - 1, and are serialized after the
                // commands in buffer 0.
                foreach (int nTargetNo in DataConst.NoEnumeration(4))
                {
                    objExtCmdTarget = new ExtCmdTargetDataObj(nTargetNo);
                    _lstExtCmdTargetDataObj.Add(objExtCmdTarget);
                    _StaticDataList.Add(objExtCmdTarget);
                }
                ExtCmdParamDataObj objExtCmdParam;
                // Parameters are split 40 per list so that each list fills its own buffer: 1-40 go
                // to buffer 1, 41-80 to buffer 2 and the rest to buffer 3. For example, parameter
                // 57 lands at index 57 - 41 = 16 of the second list.
                foreach (int nParamNo in DataConst.NoEnumeration(120))
                {
                    objExtCmdParam = new ExtCmdParamDataObj(nParamNo);
                    if (nParamNo <= 40)
                    {
                        _lstExtCmdParamDataObj1.Add(objExtCmdParam);
                    }
                    else if (nParamNo <= 80)
                    {
                        _lstExtCmdParamDataObj2.Add(objExtCmdParam);
                    }
                    else
                    {
                        _lstExtCmdParamDataObj3.Add(objExtCmdParam);
                    }
                    _StaticDataList.Add(objExtCmdParam);
                }
                #endregion
                #region [ 自動マイク設定 ]
                ZMDataObj objZMData;
                // IDs up to 8 go to the first list (buffer 6) and higher IDs to the second (buffer
                // 7); for example, ID 12 sits at index 12 - 9 = 3 of the second list.
                foreach (int nZMIDNo in DataConst.ZMIDNoEnumeration())
                {
                    objZMData = new ZMDataObj(nZMIDNo);
                    if (nZMIDNo <= 8)
                    {
                        _lstZMDataObj1.Add(objZMData);
                    }
                    else
                    {
                        _lstZMDataObj2.Add(objZMData);
                    }
                    _StaticDataList.Add(objZMData);
                }
               
                #endregion
                #region [ スタティックデータのコピー管理フラグ ]
                // SetSendFlagMaster and SetQueryFlagMaster ignore any master that is not
                // registered here.
                foreach (DataStaticMaster nMaster in Enum.GetValues(typeof(DataStaticMaster)))
                {
                    _SendFlagDictionary.Add(nMaster, false);
                    _QueryFlagDictionary.Add(nMaster, false);
                }
                #endregion
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
            }
        }

        /// <summary>
        /// Returns the object created by the static initializer; the static accessor properties
        /// below hand out this same object, or the unit configuration it holds.
        /// </summary>
        public static DataStatic Instance
        {
            get
            {
                return _Instance;
            }
        }
        #endregion

        #region Member
        #region [ ユニット name/ポート/ホスト/プライマリ参照プリセットNo/フェーダセッティング/ユーザレベル設定/Security/PresetLED ]

        private UnitConfigDataObj _objUnitConfigData;
        /// <summary>
        /// ユニットの基本情報を取得します。
        /// </summary>
        public static IStaticUNITBASE UnitBaseData
        {
            // Hands out the live unit configuration object, not a copy, typed as IStaticUNITBASE.
            get { return Instance._objUnitConfigData; }
        }
        /// <summary>
        /// チャンネル名称データの編集用インタフェースを取得します。
        /// </summary>
        public static IStaticChannelName ChannelNameData
        {
            // ChannelNameData, PresetInfoData, ContactClosureData and TimeStampData all return the
            // singleton itself, only narrowed to a different interface.
            get { return Instance; }
        }
        /// <summary>
        /// プリセット情報の編集用インタフェースを取得します。
        /// </summary>
        public static IStaticPresetInfo PresetInfoData
        {
            get { return Instance; }
        }
        /// <summary>
        /// 接点入出力データの編集用インタフェースを取得します。
        /// </summary>
        public static IStaticContactClosure ContactClosureData
        {
            get { return Instance; }
        }
        /// <summary>
        /// TimeStampデータの編集用インタフェースを取得します。
        /// </summary>
        public static IStaticTimeStamp TimeStampData
        {
            get { return Instance; }
        }
        #region 接点入力信号データ
        /// <summary>
        /// Input and output contact blocks are serialized one after the other in buffer 0, input
        /// first, and SetContactClosure picks between them by the first data byte.
        /// </summary>
        private ContactDataObj _ContactInputDataObj;
        #endregion
        #region 接点出力信号データ
        private ContactDataObj _ContactOutputDataObj;
        #endregion
        #region 切替安全データ
        private ChangeSafeConfigDataObj _ChangeSafeConfigDataObj;
        #endregion
        #region チャンネル名称データ
        /// <summary>
        /// Values are ChNameDataObj instances, and keys include every ChannelInfo from the
        /// enumeration, even Matrix channels, which WriteToDataArray0 and ReadFromDataArray0 skip.
        /// </summary>
        private Dictionary<ChannelInfo, NameDataObj> _ChNameObjDictionary = new Dictionary<ChannelInfo, NameDataObj>();
        /// <summary>
        /// Filled from LineSourceInfoEnumeration; every entry is serialized into buffer 0 after the
        /// channel names.
        /// </summary>
        private Dictionary<LineSourceInfo, NameDataObj> _LineSrcNameObjDictionary = new Dictionary<LineSourceInfo, NameDataObj>();
        #endregion

        #region プリセットデータ
        /// <summary>
        /// Serialized into buffer 0 in dictionary enumeration order, which the read side repeats.
        /// </summary>
        private Dictionary<int, PresetDataObj> _PresetDataObjDictionary = new Dictionary<int, PresetDataObj>();
        #endregion

        #region 外部制御設定データ
        /// <summary>
        /// List index is command number - 1, and the whole list is serialized into buffer 0.
        /// </summary>
        private List<ExtCmdDataObj> _lstExtCmdDataObj = new List<ExtCmdDataObj>();
        private List<ExtCmdTargetDataObj> _lstExtCmdTargetDataObj = new List<ExtCmdTargetDataObj>();
        /// <summary>
        /// Holds parameters 1-40 for buffer 1; the second and third lists hold 41-80 and 81-120 for
        /// buffers 2 and 3.
        /// </summary>
        private List<ExtCmdParamDataObj> _lstExtCmdParamDataObj1 = new List<ExtCmdParamDataObj>();
        private List<ExtCmdParamDataObj> _lstExtCmdParamDataObj2 = new List<ExtCmdParamDataObj>();
        private List<ExtCmdParamDataObj> _lstExtCmdParamDataObj3 = new List<ExtCmdParamDataObj>();
        #endregion

        #region 自動マイク設定データ
        /// <summary>
        /// Holds ZM IDs up to 8 for buffer 6; the second list holds higher IDs for buffer 7.
        /// </summary>
        private List<ZMDataObj> _lstZMDataObj1 = new List<ZMDataObj>();
        private List<ZMDataObj> _lstZMDataObj2 = new List<ZMDataObj>();
        #endregion

        #region チャンネル名称取得・設定処理
        /// <summary>
        /// チャンネル名データを設定します。
        /// </summary>
        /// <param name="lstData">設定するチャンネル名データ</param>
        public void SetChannelName(List<byte[]> lstData)
        {
            // Each array is applied on its own; an array whose TARGET byte has no name object is
            // skipped without error by SetChannelNameArray.
            foreach (byte[] aryData in lstData)
            {
                SetChannelNameArray(aryData);
            }
        }
        /// <summary>
        /// 指定されたターゲットのチャンネル名を返します。
        /// </summary>
        /// <param name="TARGET">ターゲット番号</param>
        /// <returns>チャンネル名リスト</returns>
        public List<byte[]> GetChannelName(int TARGET)
        {
            // Returns null when TARGET resolves to no name object; otherwise the object builds its
            // send data for that TARGET.
            NameDataObj objData = GetChannelNameDataObj(TARGET);
            if (objData != null)
            {
                // 指定ターゲットの名称
                return objData.CreateSendEditData(TARGET);
            }
            return null;
        }
        /// <summary>
        /// すべてのチャンネル名を保持する1つ分のデータ配列を取得します。
        /// </summary>
        /// <returns></returns>
        public List<byte[]> GetAllChannelName()
        {
            List<byte[]> lst = new List<byte[]>();
            // Covers TARGET 0 to 21: GetChannelNameDataObj maps 0-15 to channels and 16-21 to line
            // sources. A TARGET with no object adds a null entry, so the list always has 22 items.
            for (int i = 0; i < 22; i++)
            {
                lst.Add(GetChannelNameArray(i));
            }
            return lst;
        }
        /// <summary>
        /// 実際にデータ更新を行います。
        /// </summary>
        /// <param name="aryData">各データ用の配列</param>
        private void SetChannelNameArray(byte[] aryData)
        {
            // ターゲット番号以外は20バイトに統一
            byte[] aryEditData = new byte[20];
            // Byte 0 is the TARGET and bytes 1-20 are the name payload, so aryData must be at
            // least 21 bytes or the copy loop throws IndexOutOfRangeException; bytes past index 20
            // are ignored.
            int nTARGET = aryData[0];
            for (int i = 0; i < aryEditData.Length; i++)
            {
                aryEditData[i] = aryData[i + 1];
            }
            NameDataObj objData = GetChannelNameDataObj(nTARGET);
            if (objData != null)
            {
                // Changes the object only. Unlike SetChNameObj, it sets no send flag, raises no
                // event and does not rewrite buffer 0.
                objData.ApplyEditData(aryEditData);
            }
        }
        /// <summary>
        /// ターゲットに該当するオブジェクトから、名称設定用のバイト配列を作成し返します。
        /// </summary>
        /// <param name="TARGET">ターゲット番号</param>
        /// <returns>指定ターゲット用の配列</returns>
        private byte[] GetChannelNameArray(int TARGET)
        {
            NameDataObj objData = GetChannelNameDataObj(TARGET);
            if (objData != null)
            {
                // Unlike GetChannelName, this builds a single array and passes no TARGET to the
                // object.
                return objData.CreateSendEditDataArray();
            }
            return null;
        }
        #endregion

        #region プリセット情報の取得・設定処理
        /// <summary>
        /// プリセットデータを設定します。
        /// </summary>
        /// <param name="lstData">設定するプリセットデータ</param>
        public void SetPresetInfo(List<byte[]> lstData)
        {
            int nMemoryNo;
            foreach (byte[] aryData in lstData)
            {
                // The whole array, including this memory number byte, goes to ApplyEditDataArray;
                // arrays whose number has no preset object are dropped.
                nMemoryNo = aryData[0];// MemoryNo
                if (_PresetDataObjDictionary.ContainsKey(nMemoryNo))
                {
                    // Like the channel names, this updates the object only, with no flags, events
                    // or buffer rewrite.
                    _PresetDataObjDictionary[nMemoryNo].ApplyEditDataArray(aryData);
                }
            }
        }
        /// <summary>
        /// 指定プリセットの情報を返します。
        /// </summary>
        /// <param name="PRESETNO">プリセット番号</param>
        /// <returns>プリセット情報リスト</returns>
        public List<byte[]> GetPresetInfo(int PRESETNO)
        {
            // An unknown preset number returns null rather than throwing.
            if (_PresetDataObjDictionary.ContainsKey(PRESETNO))
            {
                return _PresetDataObjDictionary[PRESETNO].CreateSendEditData(PRESETNO);
            }
            return null;
        }
        /// <summary>
        /// すべてのプリセット情報を保持する1つ分のデータ配列を取得します。
        /// </summary>
        /// <returns></returns>
        public List<byte[]> GetAllPresetInfo()
        {
            List<byte[]> lst = new List<byte[]>();
            // Walks memory numbers in DataConst order, so the result follows that enumeration
            // rather than dictionary order; numbers without a preset are skipped.
            foreach (int nMemoryNo in DataConst.MemoryNoEnumeration())
            {
                if (_PresetDataObjDictionary.ContainsKey(nMemoryNo))
                {
                    lst.Add(_PresetDataObjDictionary[nMemoryNo].CreateSendEditDataArray(nMemoryNo));
                }
            }
            return lst;
        }
        #endregion

        #region スタティックデータ 編集用 I/F
        /// <summary>
        /// 接点入出力データを設定します。
        /// </summary>
        /// <param name="lstData">設定する入出力データ</param>
        public void SetContactClosure(List<byte[]> lstData)
        {
            int inout;
            foreach (byte[] aryData in lstData)
            {
                // Byte 0 selects the block: 0 means input and every other value means output. The
                // full array, including that byte, is passed on.
                inout = aryData[0];//データフォーマットに応じて
                if (inout == 0) _ContactInputDataObj.ApplyEditDataArray(aryData);
                else _ContactOutputDataObj.ApplyEditDataArray(aryData);
            }
        }
        /// <summary>
        /// 指定された接点入出力の情報をし返します。
        /// </summary>
        /// <param name="INOUT">接点入力 or 接点出力</param>
        /// <param name="CHNO">接点番号</param>
        /// <returns>プリセット情報リスト</returns>
        public List<byte[]> GetContactClosure(int INOUT, int CHNO)
        {
            // INOUT 0 selects input and any other value selects output, matching
            // SetContactClosure.
            if (INOUT == 0) return _ContactInputDataObj.CreateSendEditData(CHNO);
            return _ContactOutputDataObj.CreateSendEditData(CHNO);
        }
        /// <summary>
        /// すべての入出力設定を保持する2つ分(入力、出力)のデータ配列を取得します。
        /// </summary>
        /// <returns></returns>
        public List<byte[]> GetAllContactClosure()
        {
            List<byte[]> lst = new List<byte[]>();
            // All input arrays come first, then all output arrays, both taken over the port
            // numbers from NoEnumeration(8).
            foreach (int nPortNo in DataConst.NoEnumeration(8))
            {
                lst.Add(_ContactInputDataObj.CreateSendEditDataArray(nPortNo));
            }
            foreach (int nPortNo in DataConst.NoEnumeration(8))
            {
                lst.Add(_ContactOutputDataObj.CreateSendEditDataArray(nPortNo));
            }
            return lst;
        }
        #endregion
        #region スタティックデータ・TimeStamp 編集用 I/F
        /// <summary>
        /// TimeStampデータを設定します。
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="AREA">設定するTimeStampの種類を表すビット</param>
        public void SetTimeStamp(long data, int AREA)
        {
            // 0ベースの添え字に変換
            _lstTimestamp[AREA - 1] = data;
        }
        /// <summary>
        /// TimeStampデータを取得します。
        /// </summary>
        /// <param name="AREA">取得するTimeStampの種類を表すビット</param>
        /// <returns>タイムスタンプ</returns>
        public long GetTimeStamp(int AREA)
        {
            // 0ベースの添え字に変換
            return _lstTimestamp[AREA - 1];
        }
        /// <summary>
        /// 全てのTimeStampに指定値をセットします。
        /// </summary>
        /// <param name="data">データ</param>
        public void SetAllTimeStamp(long data)
        {
            // Overwrites all 24 slots, including the static-buffer AREAs 17-24, without raising
            // TimeStampChanged.
            for (int idx = 0; idx < _lstTimestamp.Length; idx++)
            {
                _lstTimestamp[idx] = data;
            }
        }
        /// <summary>
        /// カウンタデータを取得します。
        /// </summary>
        /// <param name="AREA">取得するカウンタの種類を表すビット</param>
        /// <returns>カウンタ</returns>
        public uint GetCounter(int AREA)
        {
            // 0ベースの添え字に変換
            return _lstCounter[AREA - 1];
        }
        /// <summary>
        /// カウンタデータを設定します。
        /// </summary>
        /// <param name="AREA">設定するカウンタの種類を表すビット</param>
        /// <param name="counter">データ</param>
        public void SetCounter(int AREA, uint counter)
        {
            // 0ベースの添え字に変換
            _lstCounter[AREA - 1] = counter;
        }
        /// <summary>
        /// Staticデータを設定します。
        /// </summary>
        /// <param name="aryData">データ</param>
        /// <param name="AREA">設定するStaticデータの種類を表すビット</param>
        public void SetStaticData(byte[] aryData, int AREA)
        {
            // AREA 17 to 24 selects buffers 0 to 7, e.g. AREA 19 gives index 2; other AREA values
            // fall outside the list and throw.
            int nIndex = AREA - 17;
            int nLength = _STATICDataList[nIndex].Length;
            // Copies the shorter of buffer and input. A short input overwrites only the buffer's
            // head and keeps the rest; longer input is cut at 4096 bytes.
            if (nLength > aryData.Length) nLength = aryData.Length;

            for (int idx = 0; idx < nLength; idx++)
            {
                _STATICDataList[nIndex][idx] = aryData[idx];
            }
            // AREA - 16 is the 1-based static number of the same buffer, and CalcCounter subtracts
            // one again. So AREA 19 reads the counter from buffer 2 and stores it in counter slot
            // 18, which GetCounter(19) returns.
            SetCounter(AREA, CalcCounter(AREA - 16));

            // Re-parses only the buffer just received, using the current DataConst.FileVersion
            // rather than any version carried in the data.
            if (AREA >= 17 && AREA < 25)
            {
                // StaticデータのArea
                Instance.ReadFromDataArray(AREA - 17, DataConst.FileVersion);
            }
        }
        public byte[] GetStaticData(int AREA)
        {
            int nIndex = AREA - 17;
            // Returns a copy of the first Length - 12 bytes, 4084 for a 4096-byte buffer. This
            // leaves out the tail that holds the counter CalcCounter reads at offset 4088.
            byte[] aryData = new byte[_STATICDataList[nIndex].Length - 12];
            Array.Copy(_STATICDataList[nIndex], aryData, aryData.Length);
            return aryData;
        }
        /// <summary>
        /// 指定Staticデータに格納されたCounterの値を取得します。
        /// </summary>
        /// <param name="staticNo"></param>
        /// <returns>Counterの値</returns>
        public uint CalcCounter(int staticNo)
        {
            // staticNo is 1-based (1 to 8). The counter is the four bytes at offsets 4088-4091,
            // read by BitConverter in the machine's byte order; after Initialize it reads 0.
            return BitConverter.ToUInt32(_STATICDataList[staticNo - 1], 4088);
        }
        #endregion
        #endregion
        #endregion

        #region Method

        #region [ IPアドレス/ゲートウェイ/サブネットマスク関連 ]
        /// <summary>
        /// Static and created by the constructor. Because it has no field initializer, the static
        /// initializer order cannot reset it after the constructor runs.
        /// </summary>
        private static IPSettingDataObj _IPSettingDataObj;
        /// <summary>
        /// IPアドレス設定のオブジェクトを取得します。
        /// </summary>
        /// <returns></returns>
        public static IPSettingDataObj GetIPSettingDataObj()
        {
            // Returns the live object, so changes made on it bypass StaticDataModified.
            return _IPSettingDataObj;
        }
        /// <summary>
        /// IPアドレスを取得します。
        /// </summary>
        /// <returns></returns>
        public static IPAddress GetUnitIPAddress()
        {
            return _IPSettingDataObj.IPAddress;
        }
        /// <summary>
        /// ユニットの IPアドレスを変更します。
        /// </summary>
        /// <param name="ipaTarget">ユニットのIPアドレス</param>
        public static void SetUnitIPAddress(IPAddress ipaTarget)
        {
            // Only raises StaticDataModified. No send flag is set and no buffer is rewritten or
            // stamped, since none of the WriteToDataArray routines serialize the IP setting.
            _IPSettingDataObj.IPAddress = ipaTarget;
            Instance.NotifyStaticDataModified();
        }
        #endregion

        #region [ ユニット名設定の取得、更新処理 ]
        /// <summary>
        /// ユニット名データを取得します。
        /// </summary>
        /// <returns>ユニット名データ</returns>
        public NameDataObj GetUnitNameObj(bool bClone)
        {
            // bClone true returns a Clone for editing. False returns the live object, and direct
            // changes to it bypass send flags, events and the buffer until some setter rewrites
            // buffer 0.
            if (bClone)
            {
                return _objUnitConfigData.UnitNameObj.Clone() as NameDataObj;
            }
            else
            {
                return _objUnitConfigData.UnitNameObj;
            }
        }
        /// <summary>
        /// ユニット名データを更新します。
        /// </summary>
        /// <param name="objData">ユニット名データ</param>
        public void SetUnitNameObj(NameDataObj objData)
        {
            if ((objData != null))
            {
                // Pastes values into the existing object instead of replacing it, so references
                // handed out by GetUnitNameObj(false) stay valid.
                _objUnitConfigData.UnitNameObj.PasteAllParameters(objData);
                // Runs in the order flag, then StaticDataModified, then the buffer 0 rewrite,
                // which stamps AREA 17 and raises TimeStampChanged. Handlers of the first two
                // events therefore run before the buffer holds the new name.
                SetSendFlagMaster(DataStaticMaster.UnitName, 0, 0);
                NotifyStaticDataModified();
                WriteToDataArray(0, true);
            }
        }
        #endregion

        #region [ ポート設定の取得、更新処理 ]
        /// <summary>
        /// ポートデータを取得します。
        /// </summary>
        /// <returns>ポートデータ</returns>
        public PortDataObj GetPortDataObj()
        {
            // Returns the live port object; the PropertyChanged handler attached in the
            // constructor does the flagging and rewrite for changes made on it.
            return this._objUnitConfigData.PortObj;
        }
        #endregion

        #region [ ホスト設定の取得、更新処理 ]
        /// <summary>
        /// ホストデータを取得します。
        /// </summary>
        /// <returns>ホストデータオブジェクト</returns>
        public SwitchingSourceHostDataObj GetHostDataObjClone()
        {
            // Callers edit this copy and return it through SetHostDataObj; the held object changes
            // only there.
            return _objUnitConfigData.HostDataObj.Clone() as SwitchingSourceHostDataObj;
        }
        /// <summary>
        /// ホストデータを更新します。
        /// </summary>
        /// <param name="objData">ホストデータオブジェクト</param>
        public void SetHostDataObj(SwitchingSourceHostDataObj objData)
        {
            // Unlike the unit name and primary reference setters, this sets no send flag; it still
            // raises StaticDataModified and rewrites and stamps buffer 0.
            _objUnitConfigData.HostDataObj.PasteAllParameters(objData);
            NotifyStaticDataModified();//ここで加算はする。
            WriteToDataArray(0, true);
        }
        #endregion

        #region [ プライマリ参照プリセット設定の取得、更新処理 ]
        /// <summary>
        /// プライマリ参照プリセットデータを取得します。
        /// </summary>
        /// <returns>プライマリ参照プリセットデータ</returns>
        public PrimaryPresetReferenceDataObj GetPrimaryPresetDataObjClone()
        {
            return _objUnitConfigData.PrimaryPresetDataObj.Clone() as PrimaryPresetReferenceDataObj;
        }
        /// <summary>
        /// プライマリ参照プリセットデータを更新します。
        /// </summary>
        /// <param name="objData">プライマリ参照プリセットデータ</param>
        public void SetPrimaryPresetDataObj(PrimaryPresetReferenceDataObj objData)
        {
            _objUnitConfigData.PrimaryPresetDataObj.PasteAllParameters(objData);
            // Flags PrimaryReference with both parameters 0, since there is only one such setting.
            SetSendFlagMaster(DataStaticMaster.PrimaryReference, 0, 0);
            NotifyStaticDataModified();
            WriteToDataArray(0, true);
        }
        #endregion

        #region [ フェーダー設定の取得、更新処理 ]
        /// <summary>
        /// 指定位置のフェーダーコンフィギュレーションデータを取得します。
        /// </summary>
        /// <param name="nChInfo"></param>
        /// <param name="nFaderKind"></param>
        /// <returns></returns>
        public FaderConfigDataObj GetFaderConfigDataObjClone(ChannelInfo nChInfo, FaderKind nFaderKind)
        {
            // Lookup and cloning are done by the unit configuration object for the given channel
            // and fader kind.
            return _objUnitConfigData.GetFaderConfigDataObjClone(nChInfo, nFaderKind);
        }
        /// <summary>
        /// フェーダー情報を更新します。
        /// </summary>
        /// <param name="lstFaderConfigDataObj">フェーダー情報リスト</param>
        public void SetFaderConfigDataObj(List<FaderConfigDataObj> lstFaderConfigDataObj)
        {
            // Each object is applied by the unit configuration object. Buffer 0 is rewritten once
            // after the whole list, so even an empty list raises StaticDataModified and restamps
            // AREA 17.
            foreach (FaderConfigDataObj objData in lstFaderConfigDataObj)
            {
                _objUnitConfigData.SetFaderConfigDataObj(objData);
            }
            NotifyStaticDataModified();
            WriteToDataArray(0, true);
        }
        #endregion

        #region [ ロック設定の取得、更新処理 ]
        /// <summary>
        /// ロック設定データを取得します。
        /// </summary>
        /// <returns>ロック設定</returns>
        public LockConfigDataObj GetLockConfigDataObjClone()
        {
            return _objUnitConfigData.LockDataObj.Clone() as LockConfigDataObj;
        }
        /// <summary>
        /// ロック設定データを更新します。
        /// </summary>
        /// <param name="objData">ロック設定</param>
        public void SetLockConfigDataObj(LockConfigDataObj objData)
        {
            // Sets no send flag; only the event and the buffer 0 rewrite announce the change.
            _objUnitConfigData.LockDataObj.PasteAllParameters(objData);
            NotifyStaticDataModified();
            WriteToDataArray(0, true);
        }
        #endregion

        #region [ Security設定の取得、更新処理 ]
        /// <summary>
        /// ユーザレベルデータを取得します。
        ///  ONの場合は、Pass コードによるセキュリティブロック解除が働く。
        /// OFF の場合は、全てのセキュリティ対象項目がLevel4となる。
        /// </summary>
        /// <returns></returns>
        public bool IsUserLevelOn()
        {
            // Reads the flag from the unit configuration object held in buffer 0's data.
            return this._objUnitConfigData.IsUserLevelOn;
        }
        /// <summary>
        /// ユーザレベルデータを設定します。
        /// ONの場合は、Pass コードによるセキュリティブロック解除が働く。
        /// OFF の場合は、全てのセキュリティ対象項目がLevel4となる。
        /// </summary>
        /// <param name="bOn"></param>
        public void SetUserLevelOn(bool bOn)
        {
            // Sets no send flag; the change reaches listeners through StaticDataModified and the
            // AREA 17 timestamp.
            this._objUnitConfigData.IsUserLevelOn = bOn;
            NotifyStaticDataModified();
            WriteToDataArray(0, true);
        }
        /// <summary>
        /// パスコードの取得
        /// </summary>
        /// <returns></returns>
        public byte[] GetPasscodeData()
        {
            return _objUnitConfigData.Passcode;
        }
        /// <summary>
        /// パスコードの設定
        /// </summary>
        /// <param name="aryPasscodeData"></param>
        public void SetPasscodeData(byte[] aryPasscodeData)
        {
            // The array is handed to the Passcode property as given, and buffer 0 is then
            // reserialized and stamped.
            _objUnitConfigData.Passcode = aryPasscodeData;
            NotifyStaticDataModified();
            WriteToDataArray(0, true);
        }
        /// <summary>
        /// Security Lvを取得
        /// </summary>
        /// <param name="nTarget"></param>
        /// <returns></returns>
        public ProtectionLevel GetSecurityLevel(SecurityTarget nTarget)
        {
            return this._objUnitConfigData.GetSecurityTarget(nTarget);
        }
        /// <summary>
        /// Security Lvを設定
        /// </summary>
        /// <param name="nTarget"></param>
        /// <param name="nProtectedLevel"></param>
        public void SetSecurityLevel(SecurityTarget nTarget, ProtectionLevel nProtectedLevel)
        {
            // SecuritySettingChanged is raised before StaticDataModified and before buffer 0 is
            // rewritten. Its handlers see the new level in the object, but not yet in the buffer
            // or the AREA 17 timestamp.
            _objUnitConfigData.SetSecurityTarget(nTarget, nProtectedLevel);
            NotifySecuritySettingChanged();
            NotifyStaticDataModified();
            WriteToDataArray(0, true);
        }
        /// <summary>
        /// Security Lvを設定(旧ファイルバージョン用)
        /// </summary>
        /// <param name="aryProtectionLevel"></param>
        public void SetOldFileVersionSecurityLevel(byte[] aryProtectionLevel)
        {
            // Converts the older per-target byte layout through the unit configuration object,
            // then follows the same event and rewrite order as SetSecurityLevel.
            _objUnitConfigData.SetOldFileVersionSecurityTarget(aryProtectionLevel);
            NotifySecuritySettingChanged();
            NotifyStaticDataModified();
            WriteToDataArray(0, true);
        }
        #endregion

        #region [ PresetLED 設定の取得、更新処理 ]
        /// <summary>
        /// PresetLEDOldModeデータを取得
        /// </summary>
        /// <returns>PresetLEDOldMode</returns>
        public bool IsPresetLEDOldModeOn()
        {
            // Stored as a byte; Convert.ToBoolean treats any nonzero value as on.
            return Convert.ToBoolean(_objUnitConfigData.PresetLEDOldMode);
        }
        /// <summary>
        /// PresetLEDOldModeデータを設定
        /// </summary>
        /// <param name="bOn"></param>
        public void SetPresetLEDOldMode(bool bOn)
        {
            // Convert.ToByte stores true as 1 and false as 0.
            _objUnitConfigData.PresetLEDOldMode = Convert.ToByte(bOn);
            NotifyStaticDataModified();
            WriteToDataArray(0, true);
        }
        #endregion

        #region [ チャンネル名設定の取得、更新処理 ]
        /// <summary>
        /// チャンネルに差込まれた名称のオブジェクトを返します。
        /// </summary>
        /// <param name="nInfo">チャンネル情報</param>
        /// <returns></returns>
        public NameDataObj GetChNameObj(ChannelInfo nInfo, bool bClone)
        {
            // An unknown channel returns null whether or not a clone was asked for.
            if (_ChNameObjDictionary.ContainsKey(nInfo))
            {
                if (bClone)
                {
                    return _ChNameObjDictionary[nInfo].Clone() as NameDataObj;
                }
                else
                {
                    return _ChNameObjDictionary[nInfo];
                }
            }
            return null;
        }
        /// <summary>
        /// チャンネルのオブジェクトを更新します。
        /// </summary>
        /// <param name="nInfo"></param>
        /// <param name="objData"></param>
        public void SetChNameObj(ChannelInfo nInfo, NameDataObj objData)
        {
            if ((objData != null) && (_ChNameObjDictionary.ContainsKey(nInfo)))
            {
                // Pasted in place, so the dictionary entry and references from GetChNameObj(false)
                // keep pointing at the updated object.
                _ChNameObjDictionary[nInfo].PasteAllParameters(objData);
                // The TARGET number becomes the first parameter of the SendFlagUpdated event, so a
                // listener can tell which name changed.
                int nTARGET = ChannelInfo.GetTARGET(nInfo);

                // 送出データフラグを立てる
                SetSendFlagMaster(DataStaticMaster.ChannelName, (byte)nTARGET, 0);

                NotifyStaticDataModified();
                WriteToDataArray(0, true);
            }
        }

        /// <summary>
        /// ラインソースに差込まれた名称のオブジェクトを返します。
        /// </summary>
        /// <param name="nInfo">ラインソース情報</param>
        /// <returns></returns>
        public NameDataObj GetLineSrcNameObj(LineSourceInfo nInfo, bool bClone)
        {
            // Same clone or live choice as GetChNameObj, over the line-source dictionary.
            if (_LineSrcNameObjDictionary.ContainsKey(nInfo))
            {
                if (bClone)
                {
                    return _LineSrcNameObjDictionary[nInfo].Clone() as NameDataObj;
                }
                else
                {
                    return _LineSrcNameObjDictionary[nInfo];
                }
            }
            return null;
        }
        /// <summary>
        /// ラインソースのオブジェクトを更新します。
        /// </summary>
        /// <param name="nInfo"></param>
        /// <param name="objData"></param>
        public void SetLineSrcNameObj(LineSourceInfo nInfo, NameDataObj objData)
        {
            if ((objData != null) && (_LineSrcNameObjDictionary.ContainsKey(nInfo)))
            {
                // Line-source names share the ChannelName master; their TARGET numbers, 16 and up
                // in GetChannelNameDataObj, tell them apart from channel targets.
                _LineSrcNameObjDictionary[nInfo].PasteAllParameters(objData);
                int nTARGET = LineSourceInfo.GetTARGET(nInfo);

                // 送出データフラグを立てる
                SetSendFlagMaster(DataStaticMaster.ChannelName, (byte)nTARGET, 0);

                NotifyStaticDataModified();
                WriteToDataArray(0, true);
            }
        }

        /// <summary>
        /// ターゲット番号に該当するデータを取得します。
        /// </summary>
        /// <param name="TARGET">ターゲット番号</param>
        /// <returns>チャンネル名オブジェクト</returns>
        private NameDataObj GetChannelNameDataObj(int TARGET)
        {
            // TARGET below 16 is looked up as a channel and 16 or more as a line source, e.g.
            // TARGET 18 goes to LineSourceInfo.GetLineSourceInfo(18). A result missing from the
            // dictionary returns null.
            if (TARGET < 16)
            {
                ChannelInfo nInfo = ChannelInfo.GetChannelInfo(TARGET);
                if (_ChNameObjDictionary.ContainsKey(nInfo))
                {
                    return _ChNameObjDictionary[nInfo];
                }
            }
            else
            {
                LineSourceInfo nInfo = LineSourceInfo.GetLineSourceInfo(TARGET);
                if (_LineSrcNameObjDictionary.ContainsKey(nInfo))
                {
                    return _LineSrcNameObjDictionary[nInfo];
                }
            }
            return null;
        }
        #endregion

        #region [ 接点入出力設定の取得、更新処理 ]
        /// <summary>
        /// 入出力設定を取得します。
        /// </summary>
        /// <param name="bOutput">入力 or 出力 のフラグ</param>
        /// <returns></returns>
        public ContactDataObj GetContactDataObj(bool bOutput)
        {
            // Returns the live object; changes made on it are not flagged or serialized until a
            // setter rewrites buffer 0.
            if (bOutput == false) // 入力
            {
                return _ContactInputDataObj;
            }
            else//出力
            {
                return _ContactOutputDataObj;
            }
        }
        /// <summary>
        /// コピーデータを取得します。
        /// </summary>
        /// <param name="bOutput">入力 or 出力 のフラグ</param>
        /// <returns></returns>
        public ContactDataObj GetContactDataObjClone(bool bOutput)
        {
            if (bOutput == false) // 入力
            {
                return _ContactInputDataObj.Clone() as ContactDataObj;
            }
            else//出力
            {
                return _ContactOutputDataObj.Clone() as ContactDataObj;
            }
        }
        /// <summary>
        /// 入出力設定を更新します。
        /// </summary>
        /// <param name="objData"></param>
        public void SetContactDataObj(ContactDataObj objData)
        {
            if (objData != null)
            {
                // The direction comes from the object's IsOutput, and the flag's first parameter
                // is 0 for input and 1 for output.
                if (objData.IsOutput == false)//入力
                {
                    _ContactInputDataObj.PasteAllParameters(objData);
                    SetSendFlagMaster(DataStaticMaster.ContactClosure, (byte)0, 0);
                }
                else//出力
                {
                    _ContactOutputDataObj.PasteAllParameters(objData);
                    SetSendFlagMaster(DataStaticMaster.ContactClosure, (byte)1, 0);
                }

                NotifyStaticDataModified();
                WriteToDataArray(0, true);
            }
        }
        #endregion

        #region [ プリセットデータの取得・更新処理 ]
        /// <summary>
        /// プリセット情報を返します。
        /// </summary>
        /// <param name="nMemoryNo">メモリ番号</param>
        /// <returns></returns>
        public PresetDataObj GetPresetDataObj(int nMemoryNo, bool bClone)
        {
            if (_PresetDataObjDictionary.ContainsKey(nMemoryNo))
            {
                if (bClone)
                {
                    return _PresetDataObjDictionary[nMemoryNo].Clone() as PresetDataObj;
                }
                else
                {
                    return _PresetDataObjDictionary[nMemoryNo];
                }
            }
            return null;
        }
        /// <summary>
        /// プリセット情報を更新します。
        /// </summary>
        /// <param name="objData"></param>
        public void SetPresetDataObj(PresetDataObj objData)
        {
            // The target preset is chosen by the object's own MemoryNo; an object whose number has
            // no preset is ignored without events.
            if ((objData != null) && (_PresetDataObjDictionary.ContainsKey(objData.MemoryNo)))
            {
                // Pasted in place; the send flag then carries the memory number, cast to byte, as
                // its first parameter.
                _PresetDataObjDictionary[objData.MemoryNo].PasteAllParameters(objData);

                // 送出データフラグを立てる
                SetSendFlagMaster(DataStaticMaster.PresetInfo, (byte)objData.MemoryNo, 0);
                NotifyStaticDataModified();
                WriteToDataArray(0, true);
            }
        }
        #endregion

        #region [ 切り替え安全データの取得、更新処理(P1 - 011 切替安全(Change Safe)) ]
        /// <summary>
        /// 切り替え安全データを取得します。
        /// </summary>
        /// <returns></returns>
        public ChangeSafeConfigDataObj GetChangeSafeConfigDataObjClone()
        {
            // Callers edit this copy and return it through SetChangeSafeConfigDataObj.
            return _ChangeSafeConfigDataObj.Clone() as ChangeSafeConfigDataObj;
        }
        /// <summary>
        /// 切り替え安全データを更新します。
        /// </summary>
        /// <param name="objData"></param>
        public void SetChangeSafeConfigDataObj(ChangeSafeConfigDataObj objData)
        {
            // Unlike the other setters, ChangeSafeSettingChanged is raised last, after buffer 0
            // and AREA 17 already hold the new values.
            _ChangeSafeConfigDataObj.PasteAllParameters(objData);
            NotifyStaticDataModified();
            WriteToDataArray(0, true);
            NotifyChangeSafeSettingChanged();
        }

        /// <summary>
        /// 切り替え安全データを取得します。</summary>
        /// <returns></returns>
        public ChangeSafeConfigDataObj GetChangeSafeConfigDataObj()
        {
            // Returns the live object, which IsChangeSafeEnabled also reads.
            return _ChangeSafeConfigDataObj;
        }
        #endregion

        #region [ 外部制御設定 ]
        /// <summary>
        /// 外部制御_コマンド設定を取得
        /// </summary>
        /// <returns></returns>
        public ExtCmdDataObj GetExtCmdDataObjClone(int nCmdNo)
        {
            // Indexed by nCmdNo - 1, so a number outside the list's range throws
            // ArgumentOutOfRangeException from the indexer; the null check only covers empty
            // slots.
            if (_lstExtCmdDataObj[nCmdNo - 1] != null)
            {
                return _lstExtCmdDataObj[nCmdNo - 1].Clone() as ExtCmdDataObj;
            }
            return null;
        }
        /// <summary>
        /// 外部制御_コマンド設定を設定
        /// </summary>
        /// <param name="objData"></param>
        public void SetExtCmdDataObj(ExtCmdDataObj objData)
        {
            // The slot is chosen by the object's own CmdNo, and a null argument is ignored. No
            // send flag is set, only the event and the buffer 0 rewrite.
            if (objData != null && _lstExtCmdDataObj[objData.CmdNo - 1] != null)
            {
                _lstExtCmdDataObj[objData.CmdNo - 1].PasteAllParameters(objData);
                NotifyStaticDataModified();
                WriteToDataArray(0, true);
            }
        }

        /// <summary>
        /// 外部制御_ターゲット設定を取得
        /// </summary>
        /// <returns></returns>
        public ExtCmdTargetDataObj GetExtCmdTargetDataObjClone(int nTargetNo)
        {
            // Indexed by nTargetNo - 1, with the same range and null behavior as
            // GetExtCmdDataObjClone.
            if (_lstExtCmdTargetDataObj[nTargetNo - 1] != null)
            {
                return _lstExtCmdTargetDataObj[nTargetNo - 1].Clone() as ExtCmdTargetDataObj;
            }
            return null;
        }
        /// <summary>
        /// 外部制御_ターゲット設定を設定
        /// </summary>
        /// <param name="objData"></param>
        public void SetExtCmdTargetDataObj(ExtCmdTargetDataObj objData)
        {
            // The slot is chosen by the object's TargetNo; targets live in buffer 0 with the
            // commands, so that buffer is rewritten.
            if (objData != null && _lstExtCmdTargetDataObj[objData.TargetNo - 1] != null)
            {
                _lstExtCmdTargetDataObj[objData.TargetNo - 1].PasteAllParameters(objData);
                NotifyStaticDataModified();
                WriteToDataArray(0, true);
            }
        }

        /// <summary>
        /// 外部制御_パラメータ設定を取得
        /// </summary>
        /// <returns></returns>
        public ExtCmdParamDataObj GetExtCmdParamDataObjClone(int nParamNo)
        {
            // Maps 1-40 to list 1 at n - 1, 41-80 to list 2 at n - 41, and higher numbers to list
            // 3 at n - 81. For example, parameter 95 returns a clone of list 3, index 14; a number
            // below 1 reaches list 1 with a negative index and throws.
            int nIndex = 0;
            if (nParamNo <= 40)
            {
                nIndex = nParamNo - 1;
                // リスト1
                if (_lstExtCmdParamDataObj1[nIndex] != null)
                {
                    return _lstExtCmdParamDataObj1[nIndex].Clone() as ExtCmdParamDataObj;
                }
            }
            else if (nParamNo <= 80)
            {
                nIndex = nParamNo - 41;
                // リスト2
                if (_lstExtCmdParamDataObj2[nIndex] != null)
                {
                    return _lstExtCmdParamDataObj2[nIndex].Clone() as ExtCmdParamDataObj;
                }
            }
            else
            {
                nIndex = nParamNo - 81;
                // リスト3
                if (_lstExtCmdParamDataObj3[nIndex] != null)
                {
                    return _lstExtCmdParamDataObj3[nIndex].Clone() as ExtCmdParamDataObj;
                }
            }
            return null;
        }
        /// <summary>
        /// 外部制御_パラメータ設定を設定
        /// </summary>
        /// <param name="objData"></param>
        public void SetExtCmdParamDataObj(ExtCmdParamDataObj objData)
        {
            // Only the buffer of the matching list is rewritten, and its AREA (18, 19 or 20)
            // stamped. StaticDataModified is raised for any non-null object, even when no slot was
            // updated.
            if (objData != null)
            {
                int nParamNo = objData.ParamNo;
                // Start index for list 1; the other branches recompute it relative to 41 and 81.
                int nIndex = nParamNo - 1;
                if (nParamNo <= 40)
                {
                    if (_lstExtCmdParamDataObj1[nIndex] != null)
                    {
                        // リスト1
                        _lstExtCmdParamDataObj1[nIndex].PasteAllParameters(objData);
                        WriteToDataArray(1, true);
                    }
                }
                else if (nParamNo <= 80)
                {
                    nIndex = nParamNo - 41;
                    // リスト2
                    if (_lstExtCmdParamDataObj2[nIndex] != null)
                    {
                        _lstExtCmdParamDataObj2[nIndex].PasteAllParameters(objData);
                        WriteToDataArray(2, true);
                    }
                }
                else
                {
                    nIndex = nParamNo - 81;
                    // リスト3
                    if (_lstExtCmdParamDataObj3[nIndex] != null)
                    {
                        _lstExtCmdParamDataObj3[nIndex].PasteAllParameters(objData);
                        WriteToDataArray(3, true);
                    }
                }
                NotifyStaticDataModified();
            }
        }
        #endregion

        #region [ 2-1．自動マイク（Z_search機能）データ ]
        /// <summary>
        /// 自動マイク IDデータを取得
        /// </summary>
        /// <returns></returns>
        public ZMDataObj GetZMDataObjClone(int nIDNo)
        {
            // IDs 1-8 map to list 1 at ID - 1, and IDs 9 and up to list 2 at ID - 9; e.g. ID 10
            // returns a clone of list 2, index 1.
            int nIndex = nIDNo - 1;
            if (nIDNo <= 8)
            {
                if (_lstZMDataObj1[nIndex] != null)
                {
                    return _lstZMDataObj1[nIndex].Clone() as ZMDataObj;
                }
            }
            else
            {
                nIndex = nIDNo - 9;
                if (_lstZMDataObj2[nIndex] != null)
                {
                    return _lstZMDataObj2[nIndex].Clone() as ZMDataObj;
                }
            }
            return null;
        }
        /// <summary>
        /// 自動マイク IDデータを設定
        /// </summary>
        /// <param name="objData"></param>
        public void SetZMDataObj(ZMDataObj objData)
        {
            if (objData != null)
            {
                // IDs up to 8 rewrite buffer 6 (AREA 23) and higher IDs buffer 7 (AREA 24).
                // ZMSettingChanged is not raised here.
                if (objData.IDNo <= 8)
                {
                    int nIndex = objData.IDNo - 1;
                    if (_lstZMDataObj1[nIndex] != null)
                    {
                        _lstZMDataObj1[nIndex].PasteAllParameters(objData);
                        WriteToDataArray(6, true);
                    }
                }
                else
                {
                    int nIndex = objData.IDNo - 9;
                    if (_lstZMDataObj2[nIndex] != null)
                    {
                        _lstZMDataObj2[nIndex].PasteAllParameters(objData);
                        WriteToDataArray(7, true);
                    }
                }
                NotifyStaticDataModified();
            }
        }

        /// <summary>
        /// 自動マイク　設定時に差込まれた名称のオブジェクトを返します。
        /// </summary>
        /// <param name="nInfo"></param>
        /// <returns></returns>
        public NameDataObj GetZMFuncNameObj(ZMFuncInfo nInfo)
        {
            // Finds the ZM object for the function's ID with the same split as GetZMDataObjClone,
            // then asks it for the name at FuncNo - 1, so FuncNo is 1-based.
            int nIndex = nInfo.IDNo;
            int nChildIndex = nIndex - 1;
            ZMDataObj objData = null;
            if (nIndex <= 8)
            {
                if (_lstZMDataObj1[nChildIndex] != null)
                {
                    objData = _lstZMDataObj1[nChildIndex];
                }

            }
            else
            {
                nChildIndex = nIndex - 9;
                if (_lstZMDataObj2[nChildIndex] != null)
                {
                    objData = _lstZMDataObj2[nChildIndex];
                }
            }
            if(objData != null)
            {
                return objData.GetFuncName(nInfo.FuncNo - 1);
            }
            return null;
        }
        #endregion
        #region [ ファイルの読み込み・書き込み処理 ]
        /// <summary>
        /// ファイルから設定を読み込みます。
        /// </summary>
        /// <param name="ms"></param>
        public override void FileLoad(Stream ms, uint nFileVersion)
        {
            // Exceptions during reading or parsing are logged and swallowed, so the caller gets no
            // sign of a failed load.
            try
            {
                using (MemoryStream msDataArray = new MemoryStream())
                {
                    // Reads at most 8 chunks of up to 4096 bytes and stops at the first Read that
                    // returns 0. Only the bytes each Read actually returns are appended, so short
                    // reads add no padding.
                    for (int idx = 0; 8 > idx; idx++)// データは4096ずつ8回分
                    {
                        byte[] aryData = new byte[4096];
                        int nReadCnt = ms.Read(aryData, 0, aryData.Length);
                        if (nReadCnt <= 0)
                        {
                            break;
                        }
                        msDataArray.Write(aryData, 0, nReadCnt);
                    }
                    byte[] aryAllData = msDataArray.ToArray();
                    int tmp_i = 0;
                    int tmp_j = 0;
                    // Copies the joined bytes into the buffers in order, moving on every 4096
                    // bytes. With fewer than 32768 bytes, the rest keeps its previous contents;
                    // e.g. 5000 bytes fill buffer 0 and the first 904 bytes of buffer 1.
                    foreach (byte wkByte in aryAllData)
                    {
                        _STATICDataList[tmp_i][tmp_j] = wkByte;
                        tmp_j++;
                        if (tmp_j == 4096)
                        {
                            tmp_j = 0;
                            tmp_i++;
                        }
                    }
                }
                // Parses all eight buffers into the setting objects with the file's version;
                // timestamps, counters and send flags are not touched.
                ReadFromDataArray(nFileVersion);
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
            }
        }
        /// <summary>
        /// 設定をファイルに保存します。
        /// </summary>
        /// <param name="ms"></param>
        public override void FileSave(Stream ms, uint nFileVersion)
        {
            // Writes the buffers as they are, 32768 bytes in order 0 to 7, without reserializing
            // the objects first. The file holds whatever the last WriteToDataArray call,
            // SetStaticData or load left in them.
            for (int idx = 0; 8 > idx; idx++)
            {
                ms.Write(_STATICDataList[idx], 0, _STATICDataList[idx].Length);
            }
        }

        #region [ 1．ユニット名称 / ポートデータ / ユーザレベル / セキュリティ ]
        /// <summary>
        /// ユニット名称データの応答データを書込みます。
        /// </summary>
        private void WriteToDataArray0()
        {
            // The MemoryStream wraps the existing buffer: writes land in place from offset 0, the
            // buffer cannot grow (writing past 4096 bytes throws NotSupportedException), and bytes
            // after the last write, such as the counter tail, stay as they were. The order below
            // must match ReadFromDataArray0 exactly.
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[0]))
            {
                #region [ ユニット名称/ポート/ユーザレベル/セキュリティ ]
                _objUnitConfigData.Write(objStream);
                #endregion
                #region [ チャンネル名 ]
                IStaticData objData;
                foreach (ChannelInfo nInfo in _ChNameObjDictionary.Keys)
                {
                    // Matrix channels have name objects but are not written to buffer 0; the read
                    // side skips them the same way.
                    if (nInfo.ChKind != ChKind.Matrix)
                    {
                        objData = _ChNameObjDictionary[nInfo];
                        objData.Write(objStream);
                    }
                }
                #endregion

                #region [ リンソース名 ]
                foreach (IStaticData objLineSrcData in _LineSrcNameObjDictionary.Values)
                {
                    objLineSrcData.Write(objStream);
                }
                #endregion

                #region [ 接点入出力データ ]
                _ContactInputDataObj.Write(objStream);  // INPUT
                _ContactOutputDataObj.Write(objStream); // OUTPUT
                #endregion

                #region [ プリセットデータ ]
                // Written in dictionary enumeration order, the same order ReadFromDataArray0 uses.
                // Ext command parameters are not written here but in buffers 1 to 3.
                foreach (IStaticData objData1 in _PresetDataObjDictionary.Values)
                {
                    objData1.Write(objStream);
                }
                #endregion

                #region [ 切替安全データ ]
                _ChangeSafeConfigDataObj.Write(objStream);
                #endregion

                #region [ 外部制御設定 ]
                foreach (IStaticData objExtCmdData in _lstExtCmdDataObj)
                {
                    objExtCmdData.Write(objStream);
                }
                foreach (IStaticData objExtCmdTargetData in _lstExtCmdTargetDataObj)
                {
                    objExtCmdTargetData.Write(objStream);
                }
                #endregion

            }
        }
        /// <summary>
        /// 外部制御_パラメータ設定(1-40) + Reserveの応答データを書込みます。
        /// </summary>
        private void WriteToDataArray1()
        {
            // Uses the same fixed-size, in-place stream as buffer 0; only parameters 1-40 are
            // written, and the rest of the buffer is left untouched.
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[1]))
            {
                #region [ 外部制御設定 ]
                foreach (IStaticData objData in _lstExtCmdParamDataObj1)
                {
                    objData.Write(objStream);
                }
                #endregion
            }
        }
        /// <summary>
        /// 外部制御_パラメータ設定(41-80) + Reserveの応答データを書込みます。
        /// </summary>
        private void WriteToDataArray2()
        {
            // Same as buffer 1, for parameters 41-80.
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[2]))
            {
                #region [ 外部制御設定 ]
                foreach (IStaticData objData in _lstExtCmdParamDataObj2)
                {
                    objData.Write(objStream);
                }
                #endregion
            }
        }
        /// <summary>
        /// 外部制御_パラメータ設定(81-120) + Reserveの応答データを書込みます。
        /// </summary>
        private void WriteToDataArray3()
        {
            // Same as buffer 1, for the parameters from 81 up.
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[3]))
            {
                #region [ 外部制御設定 ]
                foreach (IStaticData objData in _lstExtCmdParamDataObj3)
                {
                    objData.Write(objStream);
                }
                #endregion
            }
        }
        /// <summary>
        /// 使用しない 応答データを書込みます。
        /// </summary>
        private void WriteToDataArray4()
        {
        }
        /// <summary>
        /// 使用しない 応答データを書込みます。
        /// </summary>
        private void WriteToDataArray5()
        {
        }
        /// <summary>
        /// 自動マイク ID 1-8 応答データを書込みます。
        /// </summary>
        private void WriteToDataArray6()
        {
            // Writes the ZM objects for IDs up to 8 in list order, matching ReadFromDataArray6.
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[6]))
            {
                #region [ 自動マイク設定 ]
                foreach (IStaticData objData in _lstZMDataObj1)
                {
                    objData.Write(objStream);
                }                
                #endregion
            }
        }
        /// <summary>
        /// 自動マイク ID 9-16 応答データを書込みます。
        /// </summary>
        private void WriteToDataArray7()
        {
            // Writes the ZM objects for IDs 9 and up in list order, matching ReadFromDataArray7.
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[7]))
            {
                #region [ 自動マイク設定 ]
                foreach (IStaticData objData in _lstZMDataObj2)
                {
                    objData.Write(objStream);
                }                
                #endregion
            }
        }

        /// <summary>
        /// Rewrites one buffer, then updates its AREA (17 + staticNo): true stamps the current UTC
        /// time and raises TimeStampChanged, false sets 0 without an event. Buffers 4 and 5 have no
        /// content but are still stamped; numbers outside 0-7 return before any timestamp changes.
        /// E.g. staticNo 6 rewrites ZM IDs 1-8 and stamps AREA 23.
        /// </summary>
        private void WriteToDataArray(int staticNo, bool bUpdateTimeNow)
        {
            switch (staticNo)
            {
                case 0:
                    WriteToDataArray0();
                    break;
                case 1:
                    WriteToDataArray1();
                    break;
                case 2:
                    WriteToDataArray2();
                    break;
                case 3:
                    WriteToDataArray3();
                    break;
                case 4:
                    WriteToDataArray4();
                    break;
                case 5:
                    WriteToDataArray5();
                    break;
                case 6:
                    WriteToDataArray6();
                    break;
                case 7:
                    WriteToDataArray7();
                    break;
                default:
                    return;
            }
            if (bUpdateTimeNow)
            {
                SetTimeStampNowValue(17 + staticNo);
            }
            else
            {
                SetTimeStamp(0, 17 + staticNo);
            }
        }
        /// <summary>
        /// Static(1-8) 応答データを書込みます。
        /// </summary>
        public void WriteToDataArray()
        {
            // Rewrites every buffer with timestamps set to 0 rather than the current time, and
            // raises no TimeStampChanged.
            WriteToDataArray(0, false);
            WriteToDataArray(1, false);
            WriteToDataArray(2, false);
            WriteToDataArray(3, false);
            WriteToDataArray(4, false);
            WriteToDataArray(5, false);
            WriteToDataArray(6, false);
            WriteToDataArray(7, false);
        }
        /// <summary>
        /// 5-9-8.+07 SETTING（自動マイク（Z_search機能）設定）
        /// </summary>
        public void ZMSettingWriteToDataArray()
        {
            // Rewrites both ZM buffers and stamps AREA 23 and 24; raising ZMSettingChanged is left
            // to NotifyZMSettingChanged.
            Instance.WriteToDataArray(6, true);
            Instance.WriteToDataArray(7, true);
        }
        #endregion

        #region [ 1．ユニット名称 / ポートデータ / ユーザレベル / セキュリティ ]
        /// <summary>
        /// ユニット名称データの応答データを読込みます。
        /// </summary>
        private void ReadFromDataArray0(uint nFileVersion)
        {
            // Reads in the order WriteToDataArray0 writes; the file version is passed to each
            // object's Read.
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[0]))
            {
                #region [ ユニット名称/ポート/ユーザレベル/セキュリティ ]
                _objUnitConfigData.Read(objStream, nFileVersion);
                #endregion

                #region [ チャンネル名 ]
                IStaticData objData;
                // Matrix channels are skipped so the stream position stays aligned with what
                // WriteToDataArray0 wrote.
                foreach (ChannelInfo nInfo in _ChNameObjDictionary.Keys)
                {
                    if (nInfo.ChKind != ChKind.Matrix)
                    {
                        objData = _ChNameObjDictionary[nInfo];
                        objData.Read(objStream, nFileVersion);
                    }
                }
                #endregion

                #region [ リンソース名 ]
                foreach (IStaticData objLineSrcData in _LineSrcNameObjDictionary.Values)
                {
                    objLineSrcData.Read(objStream, nFileVersion);
                }
                #endregion

                #region [ 接点入出力データ ]
                _ContactInputDataObj.Read(objStream, nFileVersion);     // INPUT
                _ContactOutputDataObj.Read(objStream, nFileVersion);    // OUTPUT
                #endregion

                #region [ プリセットデータ ]
                foreach (IStaticData objData1 in _PresetDataObjDictionary.Values)
                {
                    objData1.Read(objStream, nFileVersion);
                }
                #endregion

                #region [ 切替安全データ ]
                _ChangeSafeConfigDataObj.Read(objStream, nFileVersion);
                #endregion

                #region [ 外部制御設定 ]
                foreach (IStaticData objExtCmdData in _lstExtCmdDataObj)
                {
                    objExtCmdData.Read(objStream, nFileVersion);
                }
                foreach (IStaticData objExtCmdTargetData in _lstExtCmdTargetDataObj)
                {
                    objExtCmdTargetData.Read(objStream, nFileVersion);
                }
                #endregion
            }
        }
        /// <summary>
        /// 外部制御_パラメータ設定(1-40) + Reserveの応答データを読み込みます。
        /// </summary>
        private void ReadFromDataArray1(uint nFileVersion)
        {
            // Reads parameters 1-40 from buffer 1; the next two methods do 41-80 and the rest from
            // buffers 2 and 3.
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[1]))
            {
                #region [ 外部制御設定 ]
                foreach (IStaticData objData in _lstExtCmdParamDataObj1)
                {
                    objData.Read(objStream, nFileVersion);
                }
                #endregion
            }
        }
        /// <summary>
        /// 外部制御_パラメータ設定(41-80) + Reserveの応答データを読み込みます。
        /// </summary>
        private void ReadFromDataArray2(uint nFileVersion)
        {
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[2]))
            {
                #region [ 外部制御設定 ]
                foreach (IStaticData objData in _lstExtCmdParamDataObj2)
                {
                    objData.Read(objStream, nFileVersion);
                }
                #endregion
            }
        }
        /// <summary>
        /// 外部制御_パラメータ設定(81-120) + Reserveの応答データを読み込みます。
        /// </summary>
        private void ReadFromDataArray3(uint nFileVersion)
        {
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[3]))
            {
                #region [ 外部制御設定 ]
                foreach (IStaticData objData in _lstExtCmdParamDataObj3)
                {
                    objData.Read(objStream, nFileVersion);
                }
                #endregion
            }
        }
        /// <summary>
        /// 使用しない 応答データを読み込みます。
        /// </summary>
        private void ReadFromDataArray4(uint nFileVersion)
        {
        }
        /// <summary>
        /// 使用しない 応答データを読み込みます。
        /// </summary>
        private void ReadFromDataArray5(uint nFileVersion)
        {
        }
        /// <summary>
        /// 自動マイク ID 1-8 応答データを読み込みます。
        /// </summary>
        private void ReadFromDataArray6(uint nFileVersion)
        {
            // Reads ZM IDs up to 8 from buffer 6; ReadFromDataArray7 reads the higher IDs from
            // buffer 7.
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[6]))
            {
                #region [ 自動マイク設定 ]
                foreach (IStaticData objData in _lstZMDataObj1)
                {
                    objData.Read(objStream, nFileVersion);
                }
                #endregion
            }
        }
        /// <summary>
        /// 自動マイク ID 9-16 応答データを読み込みます。
        /// </summary>
        private void ReadFromDataArray7(uint nFileVersion)
        {
            using (MemoryStream objStream = new MemoryStream(_STATICDataList[7]))
            {
                #region [ 自動マイク設定 ]
                foreach (IStaticData objData in _lstZMDataObj2)
                {
                    objData.Read(objStream, nFileVersion);
                }
                #endregion
            }
        }
        /// <summary>
        /// 指定された番号のstaticデータの応答データを読み込みます。
        /// </summary>
        /// <param name="staticNo">読み込むstaticデータID 0から7</param>
        public void ReadFromDataArray(int staticNo, uint nFileVersion)
        {
            // Numbers outside 0-7 do nothing, and unlike WriteToDataArray no path here changes a
            // timestamp.
            switch (staticNo)
            {
                case 0:
                    ReadFromDataArray0(nFileVersion);
                    break;
                case 1:
                    ReadFromDataArray1(nFileVersion);
                    break;
                case 2:
                    ReadFromDataArray2(nFileVersion);
                    break;
                case 3:
                    ReadFromDataArray3(nFileVersion);
                    break;
                case 4:
                    ReadFromDataArray4(nFileVersion);
                    break;
                case 5:
                    ReadFromDataArray5(nFileVersion);
                    break;
                case 6:
                    ReadFromDataArray6(nFileVersion);
                    break;
                case 7:
                    ReadFromDataArray7(nFileVersion);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Static(0-7) 応答データを読み込みます。
        /// </summary>
        public void ReadFromDataArray(uint nFileVersion)
        {
            // Parses all buffers in order; no flags, events or timestamps are touched.
            ReadFromDataArray0(nFileVersion);
            ReadFromDataArray1(nFileVersion);
            ReadFromDataArray2(nFileVersion);
            ReadFromDataArray3(nFileVersion);
            ReadFromDataArray4(nFileVersion);
            ReadFromDataArray5(nFileVersion);
            ReadFromDataArray6(nFileVersion);
            ReadFromDataArray7(nFileVersion);
        }
        #endregion

        /// <summary>
        /// 切替安全の有効/無効状態を返します。
        /// </summary>
        public bool IsChangeSafeEnabled
        {
            // Convert.ToBoolean reads any nonzero value as enabled.
            get { return Convert.ToBoolean(_ChangeSafeConfigDataObj.IsChangeSafeOn); }
        }
        #region [ スタティックデータの初期化 ]
        public void Initialize()
        {
            // Replaces the buffers with new zero-filled arrays. Until WriteToDataArray runs, they
            // hold zeros rather than a serialization of the reset objects, and CalcCounter reads
            // 0.
            _STATICDataList.Clear();
            for (int i = 0; i < 8; i++)
            {
                _STATICDataList.Add(new byte[4096]);    // Sedataは4096バイト単位で8枚に分けて送る。
            }
            // The IP object is static and not in _StaticDataList, so it needs its own reset.
            _IPSettingDataObj.InitializeData();
            _nCurrentMemoryNo = 1;
            // New zeroed arrays of 24 slots, the same size as the field initializers (7 + 17).
            _lstTimestamp = new long[24];
            _lstCounter = new uint[24];
            // Resets each object registered in the constructor in place, so dictionary and list
            // entries keep the same instances. Send and query flags stay as they are, and no event
            // is raised.
            foreach (IStaticData objData in _StaticDataList)
            {
                objData.InitializeData();
            }
        }
        /// <summary>
        /// Static Deleteコマンド用</summary>
        public static void DeleteStatic()
        {
            // プリセットは 1に戻し始動しない
            SetCurrentMemoryNo(1, false);
        }

        #endregion
        #endregion
        #endregion
        #region Event

        #region [ イベント通知 ]
        /// <summary>
        /// 送出データフラグの更新イベントを呼出します。
        /// </summary>
        public event EventHandler<NotifyDataStaticUpdatedEventArgs> SendFlagUpdated;

        /// <summary>
        /// 受信データフラグの更新イベントを呼出します。
        /// </summary>
        public event EventHandler<NotifyDataStaticUpdatedEventArgs> QueryFlagUpdated;

        /// <summary>
        /// スタティックデータが更新されたイベントを呼出します。
        /// </summary>
        private void NotifyStaticDataModified()
        {
            // Raised with a null sender and empty EventArgs; the event is static and carries no
            // detail about what changed.
            if (StaticDataModified != null)
            {
                StaticDataModified(null, new EventArgs());
            }
        }

        /// <summary>
        /// StaticデータのTimeStamp更新イベントを呼出します。
        /// </summary>
        public void SetTimeStampNowValue(int nAREA)
        {
            // DateTime.UtcNow is stored through ToFileTimeUtc, i.e. Windows file-time ticks of 100
            // nanoseconds.
            SetTimeStampValue(nAREA, DateTime.UtcNow);
        }
        /// <summary>
        /// nAREA is 1-based like the other timestamp methods. The event carries the AREA and the
        /// stored tick value, and only this path raises it; SetTimeStamp does not.
        /// </summary>
        private void SetTimeStampValue(int nAREA, DateTime dtUpdate)
        {
            // 0ベースの添え字に変換
            _lstTimestamp[nAREA - 1] = dtUpdate.ToFileTimeUtc();

            if (TimeStampChanged != null)
            {
                TimeStampChanged(this, new NotifyStoreRequestEventArgs(nAREA, _lstTimestamp[nAREA - 1]));
            }
        }
        /// <summary>
        /// Static, yet raised with the singleton as sender.
        /// </summary>
        public static event EventHandler<NotifyStoreRequestEventArgs> TimeStampChanged;

        /// <summary>
        /// プリセットのメモリ番号データが送信されたイベントを呼出します。
        /// </summary>
        public static event EventHandler<NotifyChangePresetMemoryEventArgs> SendMemoryNo;
        /// <summary>
        /// プリセットのメモリ番号が更新されたイベントを呼出します。
        /// </summary>
        private static void NotifyMemoryNoChanged()
        {
            // Raised with null sender and null args by SetCurrentMemoryNo.
            if (MemoryNoChanged != null)
            {
                MemoryNoChanged(null, null);
            }
        }

        /// <summary>
        /// スタティックデータが更新されたイベントを呼出します。
        /// </summary>
        public static event EventHandler StaticDataModified;
        /// <summary>
        /// プリセットのメモリ番号が更新されたイベントを発生
        /// </summary>
        public static event EventHandler MemoryNoChanged;
        /// <summary>
        /// 自動マイクの設定が変更されたイベント
        /// </summary>
        public static event EventHandler ZMSettingChanged;
        /// <summary>
        /// 自動マイクの設定が変更されたイベントを呼出します。
        /// </summary>
        public static void NotifyZMSettingChanged()
        {
            // Raised with null sender and args; SetZMDataObj and ZMSettingWriteToDataArray do not
            // raise it themselves.
            if (ZMSettingChanged != null)
                ZMSettingChanged(null, null);
        }
        /// <summary>
        /// SecuritySetting変更のイベントを呼出します。
        /// </summary>
        public static event EventHandler SecuritySettingChanged;
        /// <summary>
        /// Security設定が変更されたイベントを呼出します。
        /// </summary>
        public static void NotifySecuritySettingChanged()
        {
            // Called by SetSecurityLevel and SetOldFileVersionSecurityLevel before buffer 0 is
            // rewritten.
            if (SecuritySettingChanged != null)
                SecuritySettingChanged(null, null);
        }
        /// <summary>
        /// ChangeSafeSetting変更のイベントを呼出します。
        /// </summary>
        public static event EventHandler ChangeSafeSettingChanged;
        /// <summary>
        /// ChangeSafe設定が変更されたイベントを呼出します。
        /// </summary>
        public static void NotifyChangeSafeSettingChanged()
        {
            // Called by SetChangeSafeConfigDataObj after buffer 0 is rewritten.
            if (ChangeSafeSettingChanged != null)
                ChangeSafeSettingChanged(null, null);
        }
        #endregion

        #region [ 1．ユニット名称 / ポートデータ / ユーザレベル / セキュリティ / パスコード ]
        /// <summary>
        /// Fires for any property of the port object, so a change that touches several properties
        /// flags ControlPortNo and rewrites buffer 0 once per property. Exceptions are logged, not
        /// rethrown, so they do not escape into the port object's setter.
        /// </summary>
        private void objPortData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // 送出データフラグを立てる
                SetSendFlagMaster(DataStaticMaster.ControlPortNo, 0, 0);
                NotifyStaticDataModified();
                WriteToDataArray(0, true);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion

        #endregion

        #region [ カレントプリセットメモリ ]
        /// <summary>
        /// アプリケーション内で選択しているプリセットのメモリ番号を必要に応じて手動で更新する。
        /// （プリセットセーブは、その時点でのこの番号で、プリセットロードは指定のメモリ番号を無視してこの番号を更新する。）
        /// </summary>
        /// <param name="nNewMemoryNo"></param>
        /// <param name="bSend"></param>
        public static void SetCurrentMemoryNo(int nNewMemoryNo, bool bSend)
        {
            // Values outside 1 to 16 are ignored with no event. Valid values update the number,
            // raise SendMemoryNo only when bSend is true, and always raise MemoryNoChanged, even
            // when the number is unchanged.
            if (1 <= nNewMemoryNo && 16 >= nNewMemoryNo)
            {
                _nCurrentMemoryNo = nNewMemoryNo;
                if (bSend)
                {
                    if (SendMemoryNo != null)
                    {
                        SendMemoryNo(null, new NotifyChangePresetMemoryEventArgs(_nCurrentMemoryNo));
                    }
                }
                NotifyMemoryNoChanged();
            }
        }
        /// <summary>
        /// Current memoryNo
        /// </summary>
        public static int CurrentMemoryNo
        {
            get { return _nCurrentMemoryNo; }
        }
        #endregion

        #region [ 送信/受信フラグ ]
        /// <summary>
        /// 指定マスタのデータの送出フラグ、受信フラグを立てます。
        /// </summary>
        /// <param name="nMaster"></param>
        /// <param name="nParam1"></param>
        /// <param name="nParam2"></param>
        private void SetSendFlagMaster(DataStaticMaster nMaster, byte nParam1, byte nParam2)
        {
            // Masters missing from the dictionary are ignored. Otherwise the flag is set and
            // SendFlagUpdated carries the master and both parameters, e.g. ChannelName with the
            // changed TARGET.
            if (_SendFlagDictionary.ContainsKey(nMaster))
            {
                _SendFlagDictionary[nMaster] = true;
                if (SendFlagUpdated != null)
                {
                    SendFlagUpdated(null, new NotifyDataStaticUpdatedEventArgs(nMaster, nParam1, nParam2));
                }
            }
        }
        /// <summary>
        /// 送出データフラグをリセットします。
        /// </summary>
        /// <param name="nMaster"></param>
        public void ResetSendFlagMaster(DataStaticMaster nMaster)
        {
            // Clears the flag without raising any event.
            if (_SendFlagDictionary.ContainsKey(nMaster))
            {
                _SendFlagDictionary[nMaster] = false;
            }
        }
        /// <summary>
        /// 指定マスタのQueryフラグを立てます。
        /// </summary>
        /// <param name="nMaster"></param>
        /// <param name="nParam1"></param>
        /// <param name="nParam2"></param>
        public void SetQueryFlagMaster(DataStaticMaster nMaster, byte nParam1, byte nParam2)
        {
            // Same as SetSendFlagMaster, but public and for the query dictionary and
            // QueryFlagUpdated.
            if (_QueryFlagDictionary.ContainsKey(nMaster))
            {
                _QueryFlagDictionary[nMaster] = true;
                if (QueryFlagUpdated != null)
                {
                    QueryFlagUpdated(null, new NotifyDataStaticUpdatedEventArgs(nMaster, nParam1, nParam2));
                }
            }
        }
        /// <summary>
        /// Queryフラグをリセットします。
        /// </summary>
        /// <param name="nMaster"></param>
        public void ResetQueryFlagMaster(DataStaticMaster nMaster)
        {
            // Clears the query flag without raising any event.
            if (_QueryFlagDictionary.ContainsKey(nMaster))
            {
                _QueryFlagDictionary[nMaster] = false;
            }
        }
        #endregion
    }
}
