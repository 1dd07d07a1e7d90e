/*
 * Keeps the DSP parameter image as a static list of 4096-byte areas: area 0 is the live current
 * data and the other areas are presets, all reached through the single DataParam.Instance.
 * PresetLoad copies a preset into area 0 and raises CurrentDataChanged. Store copies area 0 into a
 * preset, stamps it through DataStatic and raises Stored. FileLoad and FileSave move every area to
 * and from a stream. Static tables give each box's byte range, which GetCurrentDataArray reads and
 * the Write/Initialize methods fill through a MemoryStream laid over area 0. Per-box send and
 * query flags live in two dictionaries, and the Master setters raise update events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using MELDARIA.M864D.Data;
using System.Windows.Input;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    #region DataParam クラス

    /// <summary>
    /// DSP(カレント) PARAM 格納クラス
    /// </summary>
    public class DataParam : DataBase, IParamEditData
    {
        #region メンバ変数

        /*****************************************************
            バイト列配列変数
        *****************************************************/
        // データ領域配列（メモリ No.0 = カレント、メモリ No.1〜16 = DSP のストーリ領域全17プリセット）               
        static private List<byte[]> _DSPDataList = new List<byte[]>();
                
        /*****************************************************
            連想配列 変数
        *****************************************************/
        // 送信フラグ(BT番号：ソースファイル参考)                       <BT毎>
        static private Dictionary<BOXNO, bool> _SendFlagDictionary = new Dictionary<BOXNO, bool>();
        // Queryフラグ(BT番号：ソースファイル参考)                      <BT毎>
        static private Dictionary<BOXNO, bool> _QueryFlagDictionary = new Dictionary<BOXNO, bool>();

        // イベント
        /// <summary>
        /// BOX データアップデートイベント(Sendフラグ操作によるアラート表示変更)
        /// </summary>
        private EventHandler<NotifyDataParamUpdatedEventArgs> _OnSendFlagUpdatedHandler;

        /// <summary>
        /// BOX データアップデートイベント(Queryフラグ操作によるアラート表示変更)
        /// </summary>
        private EventHandler<NotifyDataParamUpdatedEventArgs> _OnQueryFlagUpdatedHandler;

        /// <summary>
        /// プリセットストアリクエストイベント
        /// </summary>
        private static EventHandler<NotifyStoreRequestEventArgs> _OnStoredHandler;

        /// <summary>
        /// エディットモード切り替えイベント
        /// </summary>
        private static EventHandler _EditModeChangedHandler;

        /// <summary>
        /// プリセット切り替えイベント
        /// </summary>
        private static EventHandler<NotifyChangePresetMemoryEventArgs> _CurrentDataChangedHandler;

        /// <summary>
        /// 編集中フラグ
        /// </summary>
        private bool _IsEditing = false;

        /// <summary>
        /// 編集モード解除ステータス
        /// </summary>
        private static bool _IsEditDisabled = false;

        /// <summary>
        /// Built by a static field initializer, and static initializers run in textual order, so
        /// this line must stay below _DSPDataList and the two flag dictionaries that the
        /// constructor fills. The constructor appends to static collections and uses
        /// Dictionary.Add, so a second instance would throw on the duplicate box keys. The
        /// constructor is private, and this is the only instance created here.
        /// </summary>
        private static DataParam _Instance = new DataParam();
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private DataParam()
        {
            #region 初期化

            // Any exception is logged and rethrown. Because this runs during static
            // initialization, callers see it wrapped in a TypeInitializationException the first
            // time DataParam is used.
            try
            {
                // Area 0, the current data, is added first so that list index 0 is always the live
                // image.
                _DSPDataList.Add(new byte[4096]);
                // One more area is added per memory number. FileSave, Store and
                // InitializeDataArray index the list directly with memory numbers, so a preset's
                // list index equals its number only if the enumeration yields consecutive numbers
                // from 1.
                foreach (int i in DataConst.MemoryNoEnumeration())
                {
                    // Each area is 4096 bytes. PresetLoad, Store and InitializeDataArray copy
                    // exactly 4096 bytes, and CalcCounter reads at offset 4088, so the size has to
                    // cover those offsets.
                    _DSPDataList.Add(new byte[4096]);
                }

                // Every box starts with both flags false. All later flag methods check ContainsKey
                // first, so a BOXNO not added here is ignored by the setters and always reads as
                // empty.
                foreach (BOXNO nBoxIndex in DataConst.BOXNOEnumeration())
                {
                    // 送信フラグマスタ初期化
                    _SendFlagDictionary.Add(nBoxIndex, false);
                    // Queryフラグマスタ初期化
                    _QueryFlagDictionary.Add(nBoxIndex, false);
                }
            }
            catch (Exception ex)
            {
                ex.ErrorLog();
                throw ex;
            }
            #endregion
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// プロパティ InstanceClass
        /// インスタンスクラスの格納
        /// </summary>
        public static DataParam Instance
        {
            // Returns the one instance built during static initialization; it is set before any
            // static member can be reached.
            get { return DataParam._Instance; }
        }

        /// <summary>
        /// IParamEditData インターフェイスを定義します
        /// </summary>
        public static IParamEditData ParamEditData
        {
            get
            {
                // The same singleton, exposed only through its IParamEditData members.
                return Instance;
            }
        }

        /// <summary>
        /// 編集中かどうか
        /// </summary>
        public bool IsEditing
        {
            get { return _IsEditing; }
            set
            {
                // Assigning the current value does nothing, so EditModeChanged fires only on a
                // real transition, for example false to true, and never on a repeated true.
                if (_IsEditing.Equals(value))
                    return;

                _IsEditing = value;
                // The handler field is static while IsEditing belongs to the instance; with the
                // single instance this acts as one global edit mode.
                if (_EditModeChangedHandler != null)
                {
                    // This event passes the instance as sender, while the flag, store and preset
                    // events pass null.
                    _EditModeChangedHandler(this, new EventArgs());
                    // Makes WPF re-query CanExecute so that command-bound controls refresh for the
                    // new edit state. It runs only when at least one listener is subscribed.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }
        /// <summary>
        /// 編集 DISABLE ステータスを取得するのぉ
        /// </summary>
        public static bool IsEditDisabled
        {
            set
            {
                // There is no equality check, so every assignment sends a request even when the
                // value is unchanged.
                _IsEditDisabled = value;
                // Convert.ToInt32 maps true to 1 and false to 0, and that number is what
                // EditModeRequest receives.
                DataDynamic.Instance.EditModeRequest(Convert.ToInt32(_IsEditDisabled));
            }

            get { return _IsEditDisabled; }
            
        }
        #endregion

        #region イベント

        /// <summary>
        /// 送信フラグ変更イベント
        /// </summary>
        public event EventHandler<NotifyDataParamUpdatedEventArgs> SendFlagUpdated
        {
            // Instance events with their own delegate fields. SetSendFlagMaster and
            // SetQueryFlagMaster raise them with a null sender and the box number in the
            // arguments.
            add {    _OnSendFlagUpdatedHandler += value; }
            remove { _OnSendFlagUpdatedHandler -= value; }
        }

        /// <summary>
        /// Quesryフラグ変更イベント
        /// </summary>
        public event EventHandler<NotifyDataParamUpdatedEventArgs> QueryFlagUpdated
        {
            add {    _OnQueryFlagUpdatedHandler += value; }
            remove { _OnQueryFlagUpdatedHandler -= value; }
        }

        /// <summary>
        /// ストア通知イベントリスナ
        /// </summary>
        public static event EventHandler<NotifyStoreRequestEventArgs> Stored
        {
            // Static events: Store raises Stored, and ReadFromDataArray raises CurrentDataChanged;
            // both pass a null sender.
            add { _OnStoredHandler += value; }
            remove { _OnStoredHandler -= value; }
        }

        /// <summary>
        /// 編集モードチェンジイベント
        /// </summary>
        public static event EventHandler EditModeChanged
        {
            add { _EditModeChangedHandler += value; }
            remove { _EditModeChangedHandler -= value; }
        }

        /// <summary>
        /// カレントプリセット変更イベント
        /// </summary>
        public static event EventHandler<NotifyChangePresetMemoryEventArgs> CurrentDataChanged
        {
            add { _CurrentDataChangedHandler += value; }
            remove { _CurrentDataChangedHandler -= value; }
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // フラグ解除
            foreach (BOXNO nBoxIndex in DataConst.BOXNOEnumeration())
            {
                // Only the flag values are cleared. The data areas, IsEditing and subscribers are
                // untouched, and no update event is raised, so alert listeners are not told.
                if (_SendFlagDictionary.ContainsKey(nBoxIndex))
                {
                    _SendFlagDictionary[nBoxIndex] = false;
                }

                if (_QueryFlagDictionary.ContainsKey(nBoxIndex))
                {
                    _QueryFlagDictionary[nBoxIndex] = false;
                }
            }
        }

        /// <summary>
        /// ファイルより読み込む
        /// </summary>
        /// <param name="ms">ファイル</param>
        /// <param name="nFileVersion">ファイルバージョン</param>
        public override void FileLoad(Stream ms, uint nFileVersion)
        {
            // Exceptions during reading or placement are logged and swallowed. Areas overwritten
            // before the failure keep the new bytes, and the rest keep their old contents.
            try
            {
                // MemoryStreamを作る
                using (MemoryStream msBuffer = new MemoryStream())
                {
                    // Chunks are gathered in msBuffer first and spread over the areas afterwards,
                    // so where a byte lands depends only on its position in the gathered total.
                    byte[] baBuffer;
                    int iReadByte;

                    // !カレントデータ
                    if (2 <= nFileVersion)
                    {
                        // Files of version 2 and later start with one current-area chunk ahead of
                        // the presets; version 1 files start directly with preset data.
                        baBuffer = new byte[4096];

                        // MemoryStream の内容をバイナリ列にコピーする
                        iReadByte = ms.Read(baBuffer, 0, baBuffer.Length);

                        // Read may return fewer than 4096 bytes. Only the bytes actually returned
                        // are appended, and a zero-byte read appends nothing.
                        if (iReadByte > 0)
                        {
                            // メモリストリームに追加
                            msBuffer.Write(baBuffer, 0, iReadByte);
                        }
                    }

                    // !プリセットデータ
                    foreach (int i in DataConst.MemoryNoEnumeration())
                    {
                        // A fresh buffer is used per chunk. At most one chunk is read per memory
                        // number, so any bytes beyond that count stay unread in the stream.
                        baBuffer = new byte[4096];

                        // MemoryStream の内容をバイナリ列にコピーする
                        iReadByte = ms.Read(baBuffer, 0, baBuffer.Length);

                        // A zero-byte read means the stream is exhausted, so reading stops early
                        // and the remaining presets keep their present contents.
                        if (iReadByte <= 0)
                            break;

                        // メモリストリームに追加
                        msBuffer.Write(baBuffer, 0, iReadByte);
                    }

                    // All gathered chunks, including the optional current area, as one contiguous
                    // array.
                    Byte[] nBuffer = msBuffer.ToArray();

                    // プリセットデータのインデックス
                    int index1 = 1; // ファイルバージョン 1 の場合
                    // The first destination area is 0 when the file holds the current area first.
                    // For version 1 it is 1, so the first chunk lands in preset 1 and area 0 keeps
                    // its contents.
                    if (2 <= nFileVersion)
                        index1 = 0;

                    int index2 = 0;

                    // Bytes are poured in sequence, 4096 per area. For example, a version-2 stream
                    // of 3×4096 bytes puts bytes 0–4095 in area 0, 4096–8191 in area 1 and
                    // 8192–12287 in area 2; version 1 sends the same bytes to areas 1–3.
                    foreach (var b in nBuffer)
                    {
                        _DSPDataList[index1][index2] = b;
                        index2++;

                        // When index2 reaches 4096, the next area begins at offset 0. For example,
                        // the 4097th byte of the data for area 1 becomes byte 0 of area 2.
                        if (index2 == 4096)
                        {
                            index2 = 0;
                            index1++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ErrorLog();
            }

            return;
        }

        /// <summary>
        /// ファイルへ書き込む
        /// </summary>
        /// <param name="ms">ファイル</param>
        /// <param name="nFileVersion">ファイルバージョン</param>
        public override void FileSave(Stream ms, uint nFileVersion)
        {
            // カレントメモリ出力
            ms.Write(_DSPDataList[0], 0, _DSPDataList[0].Length);

            // プリセットメモリ出力
            foreach (int i in DataConst.MemoryNoEnumeration())
            {
                // Each area is written in full, the current area first and then the presets in
                // memory-number order, whatever nFileVersion is. This is the layout FileLoad reads
                // for version 2 and above; with 16 presets, for example, the stream grows by
                // 17×4096 = 69632 bytes.
                ms.Write(_DSPDataList[i], 0, _DSPDataList[i].Length);
            }
        }

        /// <summary>
        /// プリセットデータをカレントメモリへロードする
        /// </summary>
        /// <param name="nMemoryArea">呼び出すプリセットメモリ番号(0 ~ 16)</param>
        /// <param name="bReloadAll">登録時全てデータ再読込するかフラグ</param>
        public void PresetLoad(int nMemoryArea, bool bReloadAll, bool bIsChangeSafeEnabled)
        {
            // Valid numbers are 0 to 16 inclusive. Anything else is logged and ignored, with no
            // copy and no events.
            if ((nMemoryArea < 0) || (nMemoryArea > 16))
            {
                LoggingHelper.WriteLogWithTime(string.Format("無効なプリセット番号のロード命令です nMemoryArea={0}",nMemoryArea));
                return;
            }

            // Overwrites the whole current area with the preset. Loading area 0 copies it onto
            // itself and leaves the data unchanged.
            Array.Copy(_DSPDataList[nMemoryArea], _DSPDataList[0], 4096);
            // Recalling a real preset ends editing, which fires EditModeChanged if editing was on.
            // Reloading area 0 keeps the edit state.
            if (nMemoryArea != 0) { IsEditing = false; }
            // Raised after the copy, so CurrentDataChanged listeners that read area 0 see the
            // recalled bytes.
            ReadFromDataArray(nMemoryArea);
        }

        /// <summary>
        /// カレントメモリのデータをプリセットメモリへストア
        /// </summary>
        /// <param name="nMemoryArea">呼び出すプリセットメモリ番号</param>
        /// <param name="nLastUpdate">更新したプリセット番号(FileTime)</param>
        public void Store(int nMemoryArea, Int64 nLastUpdate)
        {
            // Same 0–16 range as PresetLoad. Out-of-range numbers are logged, and nothing is
            // stamped, copied or announced.
            if ((nMemoryArea < 0) || (nMemoryArea > 16))
            {
                LoggingHelper.WriteLogWithTime(string.Format("無効なプリセット番号へのストア命令です nMemoryArea={0}", nMemoryArea));
                return;
            }

            // The timestamp goes to DataStatic before the copy, and the same nLastUpdate is also
            // passed in the Stored event arguments.
            DataStatic.Instance.SetTimeStamp(nLastUpdate, nMemoryArea);
            // Copies the full 4096-byte current area, including the bytes CalcCounter reads at
            // 4088, into the target preset. Storing to 0 copies area 0 onto itself but still
            // stamps and notifies.
            Array.Copy(_DSPDataList[0], _DSPDataList[nMemoryArea], 4096);
            // After a store the current data equals the preset, so editing is cleared;
            // EditModeChanged fires only if editing was set.
            IsEditing = false;

            if (_OnStoredHandler != null)
            {
                // Raised last, so listeners see both the new timestamp and the copied bytes.
                _OnStoredHandler(null, new NotifyStoreRequestEventArgs(nMemoryArea,nLastUpdate));
            }
        }

        /// <summary>
        /// カレントメモリとプリセットメモリのタイムスタンプを更新
        /// (主にリコール用、MTXを対象としない)
        /// </summary>
        public void RefreshTimeStamp()
        {
            // カレントメモリ及びカレントプリセットメモリを参照して処理を行う。
            DataStatic.Instance.SetAllTimeStamp(DateTime.Now.ToFileTimeUtc());
        }

        /// <summary>
        /// DSPデータ(ファイル保存用等に使用)を DataParamへ設定する
        /// DSPデータ(既存のDataParamに設定されているデータが消えます
        /// </summary>
        /// <param name="aryData">DSPデータ</param>
        public void SetStaticData(byte[] aryData, int AREA)
        {
            // Only an image of exactly the area's length (4096 bytes) is accepted; any other
            // length throws before anything changes, and an AREA outside the list throws from the
            // indexer. After the copy, the 32-bit value at offset 4088 of the new bytes is passed
            // to DataStatic.SetCounter.
            if (_DSPDataList[AREA].Length != aryData.Length)
            {
                throw new ArgumentException("サイズが一致しません", "aryData");
            }

            // 領域へコピー
            Array.Copy(aryData, _DSPDataList[AREA], aryData.Length);

            // カウンタ取得/設定
            DataStatic.Instance.SetCounter(AREA, CalcCounter(AREA));
        }

        /// <summary>
        /// DataParam よりDSPデータを取得
        /// DataStaticのタイムスタンプ情報等以外の全データを取得
        /// </summary>
        /// <returns></returns>
        public byte[] GetStaticData(int AREA)
        {
            // Returns a new array holding the first 4084 bytes (4096 − 12). The last 12 bytes,
            // which contain the counter at 4088–4091, are left out.
            byte[] aryData = new byte[_DSPDataList[AREA].Length - 12];
            Array.Copy(_DSPDataList[AREA], aryData, aryData.Length);
            return aryData;
        }


        #region IParamEditData メンバ

        /// <summary>
        /// 編集中データ通信を実行
        /// </summary>
        /// <param name="nBoxNo">送信箱番号</param>
        public void CreateSendEditData(MemoryStream ms, BOXNO nBoxNo)
        {
            // 送信フラグマスタリセット
            ResetSendFlagMaster(nBoxNo);
        }

        /// <summary>
        /// 編集中データを反映
        /// </summary>
        /// <param name="nBoxNo">BOXNO</param>
        /// <param name="lstData">bt_gain以外が指定された場合はnullでよい</param>
        public void ApplyEditData(BOXNO nBoxNo, List<byte[]> lstData)
        {

        }

        /// <summary>
        /// 編集中データ送信要求
        /// </summary>
        /// <param name="nBoxNo">要求を出す対象のBOXNO</param>
        public void CreateQueryEditData(MemoryStream ms, BOXNO nBoxNo)
        {
            // Queryフラグマスタリセット
            ResetQueryFlagMaster(nBoxNo);
        }
        #endregion

        /// <summary>
        /// Queryフラグを設定する
        /// </summary>
        /// <param name="nBoxNo">設定対象BOXNO</param>
        /// <param name="lstData">bt_gain以外はnullでよい</param>
        public void SetQueryFlag(BOXNO nBoxNo, List<byte[]> lstData)
        {
            // Delegates to SetQueryFlagMaster, which sets the flag and raises QueryFlagUpdated.
            SetQueryFlagMaster(nBoxNo);
        }

        #region BOXNO関連

        /// <summary>
        /// Queryフラグの面倒な処理を肩代わり
        /// </summary>
        /// <param name="nBoxNo"></param>
        private void SetQueryFlagMaster(BOXNO nBoxNo)
        {
            // The net effect is that the flag of a known box becomes true; unknown boxes are
            // skipped.
            if (_QueryFlagDictionary.ContainsKey(nBoxNo) && !_QueryFlagDictionary[nBoxNo])
            {
                _QueryFlagDictionary[nBoxNo] = true;
            }

            // The event fires on every call, even when the flag was already true or the box is not
            // in the dictionary.
            if (_OnQueryFlagUpdatedHandler != null)
            {
                _OnQueryFlagUpdatedHandler(null, new NotifyDataParamUpdatedEventArgs(nBoxNo));
            }
        }

        /// <summary>
        /// 送信フラグの面倒な処理を肩代わり
        /// </summary>
        /// <param name="nBoxNo"></param>
        public void SetSendFlagMaster(BOXNO nBoxNo)
        {
            // Same pattern as the query version but public: a known box's send flag becomes true.
            if (_SendFlagDictionary.ContainsKey(nBoxNo) && !_SendFlagDictionary[nBoxNo])
            {
                _SendFlagDictionary[nBoxNo] = true;
            }

            // SendFlagUpdated fires on every call, whether or not the flag changed or the box is
            // known.
            if (_OnSendFlagUpdatedHandler != null)
            {
                _OnSendFlagUpdatedHandler(null, new NotifyDataParamUpdatedEventArgs(nBoxNo));
            }
        }

        /// <summary>
        /// Queryフラグの操作
        /// </summary>
        /// <param name="nBoxNo"></param>
        public void SetQueryRawFlag(BOXNO nBoxNo)
        {
            // Sets the query flag without raising QueryFlagUpdated, so no listener is notified.
            if (_QueryFlagDictionary.ContainsKey(nBoxNo) && !_QueryFlagDictionary[nBoxNo])
            {
                _QueryFlagDictionary[nBoxNo] = true;
            }

        }

        /// <summary>
        /// 送信フラグの操作
        /// </summary>
        /// <param name="nBoxNo"></param>
        public void SetSendRawFlag(BOXNO nBoxNo)
        {
            // Sets the send flag without raising SendFlagUpdated, so no alert listener is
            // notified.
            if (_SendFlagDictionary.ContainsKey(nBoxNo) && !_SendFlagDictionary[nBoxNo])
            {
                _SendFlagDictionary[nBoxNo] = true;
            }
        }

        /// <summary>
        /// UDP受信完了後に処理する　※Release等に使ってはいけない。
        /// </summary>
        public void ResetAllSendFlag()
        {
            // Keys are collected first so that the dictionary is not written while its Keys
            // collection is being enumerated. Only send flags are cleared; query flags stay as
            // they are, and no event is raised.
            List<BOXNO> lstResetNoList = new List<BOXNO>();

            foreach (BOXNO nNo in _SendFlagDictionary.Keys)
            {
                if (_SendFlagDictionary.ContainsKey(nNo))
                {
                    lstResetNoList.Add(nNo);
                }
            }
            foreach (BOXNO nNo in lstResetNoList)
            {
                _SendFlagDictionary[nNo] = false;
            }
        }

        /// <summary>
        /// Queryフラグが空かどうか
        /// </summary>
        /// <param name="nBoxNo"></param>
        /// <returns></returns>
        public bool IsQueryFlagEmpty(BOXNO nBoxNo)
        {
            // Returns true when the box is unknown or its flag is false; only a known box with a
            // set flag counts as non-empty.
            if (_QueryFlagDictionary.ContainsKey(nBoxNo) && _QueryFlagDictionary[nBoxNo]) { return false; }
            return true;
        }

        /// <summary>
        /// 送信フラグが空かどうか
        /// </summary>
        /// <param name="nBoxNo"></param>
        /// <returns></returns>
        public bool IsSendFlagEmpty(BOXNO nBoxNo)
        {
            // Same rule as IsQueryFlagEmpty, applied to the send flags.
            if (_SendFlagDictionary.ContainsKey(nBoxNo) && _SendFlagDictionary[nBoxNo]) { return false; } 
            return true;
        }
        
        /// <summary>
        /// Queryフラグの面倒な処理を肩代わり
        /// </summary>
        /// <param name="nBoxNo"></param>
        private void ResetQueryFlagMaster(BOXNO nBoxNo)
        {
            // Clears a known box's query flag without an event. CreateQueryEditData reaches it and
            // writes nothing to its stream.
            if (_QueryFlagDictionary.ContainsKey(nBoxNo))
            {
                _QueryFlagDictionary[nBoxNo] = false;
            }
        }

        /// <summary>
        /// 送信フラグの面倒な処理を肩代わり
        /// </summary>
        /// <param name="nBoxNo"></param>
        private void ResetSendFlagMaster(BOXNO nBoxNo)
        {
            // Clears a known box's send flag without an event. CreateSendEditData reaches it and
            // writes nothing to its stream.
            if (_SendFlagDictionary.ContainsKey(nBoxNo))
            {
                _SendFlagDictionary[nBoxNo] = false;
            }
        }

        #endregion

        /// <summary>
        /// Obsolete, so each call site gets a compiler warning. Returns a base number plus the
        /// channel, and plus nParamOrder for multi-value boxes. Its numbers differ from the byte
        /// offsets GetStartDataAddress gives for the same box.
        /// </summary>
        [Obsolete("GetBoxDataParamTopDataAddress と GetBoxAddress が混在してます")]
        static public int GetBoxAddress( BOXNO nBoxNo, ChKind nChKind, int nChannel, int nParamOrder)
        {
            switch (nBoxNo)
            {
                case BOXNO.BT_GAIN:
                {
                    return nChannel;
                }
                case BOXNO.BT_IN_FADER:
                {
                    switch (nChKind)
                    {
                        case ChKind.MonoInput:
                        {
                            return 8 + nChannel;
                        }
                        case ChKind.StereoInput:
                        {
                            return 34 + nChannel;
                        }
                    }
                    break;
                }
                case BOXNO.BT_IN_PCVOL:
                {
                    switch (nChKind)
                    {
                        case ChKind.MonoInput:
                        {
                            return 16 + nChannel;
                        }
                        case ChKind.StereoInput:
                        {
                            return 36 + nChannel;
                        }
                    }
                    break;
                }
                case BOXNO.BT_IN_EXTVOL:
                {
                    switch (nChKind)
                    {
                        case ChKind.MonoInput:
                        {
                            return 24 + nChannel;
                        }
                        case ChKind.StereoInput:
                        {
                            return 38 + nChannel;
                        }
                    }
                    break;
                }
                case BOXNO.BT_TRIM:
                {
                    return 32 + nChannel;
                }
                case BOXNO.BT_TONE:
                {
                    switch (nChKind)
                    {
                        case ChKind.StereoInput:
                        {
                            // Stereo tone channels follow the mono ones, shifted by 8. Only
                            // nChannel changes here; the break leaves the inner switch and
                            // continues to the formula.
                            nChannel += 8;
                            break;
                        }
                    }
                    // Three values per channel. Stereo channel 1 with order 2 becomes channel 9,
                    // giving 40 + 27 + 2 = 69; mono channel 0 with order 0 gives 40.
                    return 40 + 3 * nChannel + nParamOrder;
                }
                case BOXNO.BT_FBS:
                {
                    // Seven values per channel: channel 1 with order 3 gives 70 + 7 + 3 = 80.
                    return 70 + 7 * nChannel + nParamOrder;
                }
                case BOXNO.BT_MATRIX_MONO:
                {
                    return 146 + nChannel;
                }
                case BOXNO.BT_MATRIX_ST:
                {
                    return 162 + nChannel;
                }
                case BOXNO.BT_AUTOMUTE_MONO:
                {
                    return 154 + nChannel;
                }
                case BOXNO.BT_AUTOMUTE_ST:
                {
                    // Two values per channel: channel 1 with order 1 gives 164 + 2 + 1 = 167.
                    return 164 + nChannel * 2 + nParamOrder;
                }
                case BOXNO.BT_PEQ:
                {
                    // Five values per channel: channel 2 with order 4 gives 126 + 10 + 4 = 140.
                    return 126 + 5 * nChannel + nParamOrder;
                }
                case BOXNO.BT_ARC:
                {
                    // Twelve values per channel: channel 2 with order 5 gives 194 + 24 + 5 = 223.
                    return 194 + 12 * nChannel + nParamOrder;
                }
                case BOXNO.BT_OUT_FADER:
                {
                    return 170 + nChannel;
                }
                case BOXNO.BT_OUT_PCVOL:
                {
                    return 174 + nChannel;
                }
                case BOXNO.BT_OUT_EXTVOL:
                {
                    return 178 + nChannel;
                }
                case BOXNO.BT_RECOUT_ASSIGN:
                {
                    return 168 + nChannel;
                }
                case BOXNO.BT_RECOUT_FRONTVOL:
                {
                    return 186 + nChannel;
                }
                case BOXNO.BT_RECOUT_PCVOL:
                {
                    return 188 + nChannel;
                }
                case BOXNO.BT_RECOUT_EXTVOL:
                {
                    return 190 + nChannel;
                }
                case BOXNO.BT_ATT:
                {
                    switch (nChKind)
                    {
                        case ChKind.MonoOutput:
                        {
                            return 182 + nChannel;
                        }
                        case ChKind.RecOutput:
                        {
                            return 192 + nChannel;
                        }
                    }
                    break;
                }
            }

            // Unmatched pairs, such as BT_IN_FADER with an output kind, return 0, which is
            // indistinguishable from BT_GAIN channel 0.
            return 0;

        }

        /// <summary>
        /// エリア番号を取得(DataParam)
        /// </summary>
        /// <param name="nBoxNo"></param>
        /// <param name="nChKind"></param>
        /// <returns></returns>
        static public int GetBoxDataParamTopDataAddress(ChKind nChKind, BOXNO nBoxNo)
        {
            // Gives the byte offset of each box's block in a 4096-byte area, chosen by box and,
            // for split boxes, by channel kind. The values match GetStartDataAddress, except that
            // BT_ARC always yields the filter block at 2808.
            switch (nBoxNo)
            {
                case BOXNO.BT_GAIN: // 32Bit
                    {
                        return 0;
                    }
                case BOXNO.BT_IN_FADER: //16Bit
                    {
                        switch (nChKind)
                        {
                            case ChKind.MonoInput:
                                {
                                    return 128;
                                }
                            case ChKind.StereoInput:
                                {
                                    return 440;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_IN_PCVOL: //16Bit
                    {
                        switch (nChKind)
                        {
                            case ChKind.MonoInput:
                                {
                                    return 224;
                                }
                            case ChKind.StereoInput:
                                {
                                    return 464;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_IN_EXTVOL: //16Bit
                    {
                        switch (nChKind)
                        {
                            case ChKind.MonoInput:
                                {
                                    return 320;
                                }
                            case ChKind.StereoInput:
                                {
                                    return 488;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_TRIM: //32Bit
                    {
                        return 416;
                    }
                case BOXNO.BT_TONE: //32Bit 
                    {
                        switch (nChKind) 
                        {
                            case ChKind.MonoInput:
                                {
                                    return 512;
                                }
                            case ChKind.StereoInput:
                                {
                                    return 896;
                                }                            
                        }
                        break;
                    }
                case BOXNO.BT_FBS: //32Bit
                    {
                        return 992;
                    }
                case BOXNO.BT_MATRIX_MONO: //16Bit
                    {
                        return 2208;
                    }
                case BOXNO.BT_MATRIX_ST: //16Bit
                    {
                        return 2400;
                    }
                case BOXNO.BT_AUTOMUTE_MONO: //16Bit
                    {
                        return 2304;
                    }
                case BOXNO.BT_AUTOMUTE_ST: //16Bit
                    {
                        return 2432;
                    }
                case BOXNO.BT_PEQ: //16Bit
                    {
                        return 1888;
                    }
                case BOXNO.BT_ARC: //16Bit
                    {
                        return 2808;
                    }
                case BOXNO.BT_OUT_FADER: //32Bit
                    {
                        return 2520;
                    }
                case BOXNO.BT_OUT_PCVOL: //32Bit
                    {
                        return 2568;
                    }
                case BOXNO.BT_OUT_EXTVOL: //32Bit
                    {
                        return 2616;
                    }
                case BOXNO.BT_RECOUT_ASSIGN: //16Bit
                    {
                        return 2496;
                    }
                case BOXNO.BT_RECOUT_FRONTVOL: //32Bit
                    {
                        return 2712;
                    }
                case BOXNO.BT_RECOUT_PCVOL: //32Bit
                    {
                        return 2736;
                    }
                case BOXNO.BT_RECOUT_EXTVOL: //32Bit
                    {
                        return 2760;
                    }
                case BOXNO.BT_ATT: //16Bit
                    {
                        switch (nChKind)
                        {
                            case ChKind.MonoOutput:
                                {
                                    return 2664;
                                }
                                case ChKind.RecOutput:
                                {
                                    return 2784;
                                }
                        }
                        break;
                    }
            }

            // Unmatched pairs return 0, the same offset as BT_GAIN, so an unsupported combination
            // cannot be detected from the result.
            return 0;
        }

        /// <summary>
        /// 各データの先頭アドレスを計算して取得
        /// </summary>
        /// <param name="daInfo">
        /// { CHAREA,BOXNO,CH_NO,PARAMETER }
        /// CHAREA ... MONO_INPUT,ST_INPUT,MONO_OUTPUT,RECOUT
        /// CH_NO  ... アドレス番号の始点 入力系は1-20、出力系は1-10 ARCフィルターに関しては1-10を適用
        /// PARAMETER ..... MAIN/AUX/PHONE/EX (PEQ情報用)
        /// </param>
        /// <returns></returns>
        static public int GetStartDataAddress(DataAddressInfo daInfo)
        {
            // Same offsets as the ChKind table, but chosen by DataAddressInfo's CHAREA and
            // PARAMETER. Blocks are packed back to back, each start being the previous start plus
            // its GetDataByteLength: 0 + 128 = 128, 128 + 96 = 224, and 416 + 24 = 440. Changing
            // one offset or length shifts every later entry here and in the other table.
            switch (daInfo.BOXNO)
            {
                case BOXNO.BT_GAIN: 
                    {
                        return 0;
                    }
                case BOXNO.BT_IN_FADER: //ステレオ系等 年続位置情報は同じだが、CH_NO情報が別の為、ここで切り分け可能
                    {
                        switch (daInfo.CHAREA)
                        {
                            case CHAREA.MONO_INPUT:
                                {
                                    return 128 ;
                                }
                            case CHAREA.ST_INPUT:
                                {
                                    return 440;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_IN_PCVOL: //ステレオ系等 年続位置情報は同じだが、CH_NO情報が別の為、ここで切り分け可能
                    {
                        switch (daInfo.CHAREA)
                        {
                            case CHAREA.MONO_INPUT:
                                {
                                    return 224;
                                }
                            case CHAREA.ST_INPUT:
                                {
                                    return 464;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_IN_EXTVOL: //ステレオ系等 年続位置情報は同じだが、CH_NO情報が別の為、ここで切り分け可能
                    {
                        switch (daInfo.CHAREA)
                        {
                            case CHAREA.MONO_INPUT:
                                {
                                    return 320;
                                }
                            case CHAREA.ST_INPUT:
                                {
                                    return 488;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_TRIM:
                    {
                        return 416;
                    }
                case BOXNO.BT_TONE: //ステレオ系等 年続位置情報は同じだが、CH_NO情報が別の為、ここで切り分け可能
                    {
                        switch (daInfo.CHAREA)
                        {
                            case CHAREA.MONO_INPUT:
                                {
                                    return 512;
                                }
                            case CHAREA.ST_INPUT:
                                {
                                    return 896;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_FBS: 
                    {
                        return 992;
                    }
                case BOXNO.BT_MATRIX_MONO: 
                    {
                        // CH_NO は1オリジンで 1 - 10
                        return 2208;
                    }
                case BOXNO.BT_MATRIX_ST: 
                    {
                        return 2400;
                    }
                case BOXNO.BT_AUTOMUTE_MONO: //ステレオ系等 年続位置情報は同じだが、CH_NO情報が別の為、ここで切り分け可能
                    {
                        return 2304;
                    }
                case BOXNO.BT_AUTOMUTE_ST: 
                    {
                        return 2432;
                    }
                case BOXNO.BT_PEQ: 
                    {
                        // CH_NO は1オリジンで 1 - 4
                        return 1888;
                    }
                case BOXNO.BT_ARC: 
                    {
                        // BT_ARC is split by PARAMETER rather than CHAREA. The filter block ends
                        // at 2808 + 1152 = 3960, where the mode block starts, and the mode block
                        // ends at 3960 + 64 = 4024.
                        switch (daInfo.PARAMETER) 
                        {
                            case PARAMETER.ARCFILTER:
                                {
                                    // CH_NO は1オリジンで 1 - 10 の2系統
                                    return 2808;
                                }
                            case PARAMETER.ARCMODE:
                                {
                                    // CH_NO は1オリジンで 1 - 4の1系統
                                    return 3960;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_OUT_FADER: 
                    {
                        return 2520;
                    }
                case BOXNO.BT_OUT_PCVOL: 
                    {
                        return 2568;
                    }
                case BOXNO.BT_OUT_EXTVOL: 
                    {
                        return 2616;
                    }
                case BOXNO.BT_RECOUT_ASSIGN: 
                    {
                        return 2496;
                    }
                case BOXNO.BT_RECOUT_FRONTVOL: 
                    {
                        return 2712;
                    }
                case BOXNO.BT_RECOUT_PCVOL: 
                    {
                        return 2736;
                    }
                case BOXNO.BT_RECOUT_EXTVOL: 
                    {
                        return 2760;
                    }
                case BOXNO.BT_ATT:
                    {
                        switch (daInfo.CHAREA)
                        {
                            case CHAREA.OUTPUT: 
                                {
                                    return 2664;
                                }
                                case CHAREA.RECOUT:
                                {
                                    return 2784;
                                }
                        }
                        break;
                    }
            }

            // Unmatched combinations return 0. GetDataByteLength returns length 0 for exactly the
            // same combinations, so GetCurrentDataArray yields an empty array for them.
            return 0;
        }

        /// <summary>
        /// 引数のDataAddressInfo情報からDataParam内でのデータ容量を取得する
        /// </summary>
        /// <param name="daInfo"></param>
        /// <returns></returns>
        static public int GetDataByteLength(DataAddressInfo daInfo)
        {
            // Gives each block's length, paired entry by entry with GetStartDataAddress. Together
            // the blocks cover offsets 0 to 4024, leaving the last 72 bytes, including the counter
            // at 4088, outside every block.
            switch (daInfo.BOXNO)
            {
                case BOXNO.BT_GAIN:
                    {
                        return 128;
                    }
                case BOXNO.BT_IN_FADER: // 16Byte * 20ch
                    {
                        switch (daInfo.CHAREA)
                        {
                            case CHAREA.MONO_INPUT:
                                {
                                    return 96;
                                }
                            case CHAREA.ST_INPUT:
                                {
                                    return 24;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_IN_PCVOL: // 16Byte * 20ch
                    {
                        switch (daInfo.CHAREA)
                        {
                            case CHAREA.MONO_INPUT:
                                {
                                    return 96;
                                }
                            case CHAREA.ST_INPUT:
                                {
                                    return 24;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_IN_EXTVOL: // 16Byte * 20ch
                    {
                        switch (daInfo.CHAREA)
                        {
                            case CHAREA.MONO_INPUT:
                                {
                                    return 96;
                                }
                            case CHAREA.ST_INPUT:
                                {
                                    return 24;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_TRIM: // 48Byte
                    {
                        return 24;
                    }
                case BOXNO.BT_TONE: // 48Byte
                    {
                        switch (daInfo.CHAREA)
                        {
                            case CHAREA.MONO_INPUT:
                                {
                                    return 384;
                                }
                            case CHAREA.ST_INPUT:
                                {
                                    return 96;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_FBS: // 112Byte
                    {
                        return 896;
                    }
                case BOXNO.BT_MATRIX_MONO: // 16Byte * 10ch
                    {
                        // CH_NO は1オリジンで 1 - 10
                        return 96;
                    }
                case BOXNO.BT_MATRIX_ST: // 16Byte * 2ch
                    {
                        return 32;
                    }
                case BOXNO.BT_AUTOMUTE_MONO: // 16Byte * 10ch
                    {
                        return 96;
                    }
                case BOXNO.BT_AUTOMUTE_ST: // 16Byte * 2ch
                    {
                        return 64;
                    }
                case BOXNO.BT_PEQ: // 80Byte
                    {
                        // CH_NO は1オリジンで 1 - 4
                        return 320;
                    }
                case BOXNO.BT_ARC: // CHFILTER 144Byte*8ch + MASTERFILTER 144Byte*2ch、ARCMODE 16Byte*4ch
                    {
                        switch (daInfo.PARAMETER)
                        {
                            case PARAMETER.ARCFILTER:
                                {
                                    // CH_NO は1オリジンで 1 - 10 の2系統
                                    return 1152;
                                }
                            case PARAMETER.ARCMODE:
                                {
                                    // CH_NO は1オリジンで 1 - 4の1系統
                                    return 64;
                                }
                        }
                        break;
                    }
                case BOXNO.BT_OUT_FADER: // 8or24Byte? * 10ch 
                    {
                        return 48;
                    }
                case BOXNO.BT_OUT_PCVOL: // 8or24Byte? * 10ch
                    {
                        return 48;
                    }
                case BOXNO.BT_OUT_EXTVOL: // 8or24Byte? * 10ch
                    {
                        return 48;
                    }
                case BOXNO.BT_RECOUT_ASSIGN: // 2or8Byte? * 4ch
                    {
                        return 24;
                    }
                case BOXNO.BT_RECOUT_FRONTVOL: // 8or24Byte? * 4ch
                    {
                        return 24;
                    }
                case BOXNO.BT_RECOUT_PCVOL: // 8or24Byte? * 4ch
                    {
                        return 24;
                    }
                case BOXNO.BT_RECOUT_EXTVOL: // 8or24Byte? * 4ch
                    {
                        return 24;
                    }
                case BOXNO.BT_ATT:
                    {
                        switch (daInfo.CHAREA)
                        {
                            case CHAREA.OUTPUT: // 4or12Byte? * 10ch
                                {
                                    return 48;
                                }
                            case CHAREA.RECOUT: // 4or12Byte? * 4ch
                                {
                                    return 24;
                                }
                        }
                        break;
                    }
            }

            return 0;
        }

        /// <summary>
        /// DataParam より引数のDataAddressInfo情報からカレントデータを取得する
        /// </summary>
        /// <param name="daInfo"></param>
        /// <returns></returns>
        static public byte[] GetCurrentDataArray(DataAddressInfo daInfo)
        {
            // Concatenating onto this empty array just produces a new array with the same bytes as
            // currentData.
            byte[] buffer = new byte[0];

            // For example, BT_TRIM gives address 416 and length 24, so bytes 416–439 of area 0 are
            // returned.
            int address = DataParam.GetStartDataAddress(daInfo);
            int length = DataParam.GetDataByteLength(daInfo);

            byte[] currentData = DataParam.GetCurrentDataArray(address, length);

            buffer = Enumerable.ToArray(Enumerable.Concat(buffer, currentData));

            return buffer;
        }
        
        /// <summary>
        /// DataParam データより address から lengthバイト分の CurrentDataArrayを返す
        /// </summary>
        /// <param name="nAddress"></param>
        /// <param name="nLength"></param>
        /// <returns></returns>
        static public byte[] GetCurrentDataArray(int nAddress, int nLength)
        {
            // The MemoryStream wraps area 0 without copying it, so reads see the live bytes; it is
            // only a cursor over that array.
            using (MemoryStream msBuffer = new MemoryStream(_DSPDataList[0]))
            {
                msBuffer.Seek(nAddress, SeekOrigin.Begin);

                byte[] returnData = new byte[nLength];

                // If nAddress + nLength runs past 4096, Read returns fewer bytes and the rest of
                // returnData stays zero. Address 4090 with length 10, for example, yields 6 real
                // bytes followed by 4 zeros.
                msBuffer.Read(returnData, 0, nLength);

                return returnData;
            }
        }

        /// <summary>
        /// Current Dataへデータの書き出し
        /// </summary>
        /// <param name="dicCurrentDataObj"></param>
        static public void WriteToCurrentDataArray(Dictionary<DataAddressInfo, List<IParamData>> dicCurrentDataObj)
        {
            // Writes land directly in area 0 because the stream wraps that array. The stream
            // cannot grow, so a write running past byte 4096 throws NotSupportedException. Presets
            // are untouched until Store copies area 0 out.
            using (MemoryStream msBuffer = new MemoryStream(_DSPDataList[0]))
            {
                foreach (var lstDataClasses in dicCurrentDataObj.Values)
                {
                    foreach (var data in lstDataClasses)
                    {
                        // Each item moves the shared stream to its own DataAddress before writing,
                        // so items may arrive in any order. Where two items overlap, the one
                        // enumerated later wins.
                        msBuffer.Seek(data.DataAddress, SeekOrigin.Begin);
                        data.Write(msBuffer);
                    }
                }
            }
        }

        /// <summary>
        /// Preset<-->カレントデータの同期、UIへのプレビューはここで行う。
        /// </summary>
        /// <param name="nNewPresetNo"></param>
        static public void ReadFromDataArray(int nNewPresetNo)
        {
            // Only raises CurrentDataChanged with the given number and a null sender; it copies
            // nothing, so callers such as PresetLoad fill area 0 beforehand.
            if (_CurrentDataChangedHandler != null)
            {
                _CurrentDataChangedHandler(null, new NotifyChangePresetMemoryEventArgs(nNewPresetNo));
            }
        }

        /// <summary>
        /// カレントデータとして初期化する。
        /// </summary>
        /// <param name="dicCurrentDataObj"></param>
        static public void InitializeDataArray(Dictionary<DataAddressInfo, List<IParamData>> dicCurrentDataObj)
        {
            // Writes every item into area 0 exactly as WriteToCurrentDataArray does.
            using (MemoryStream msBuffer = new MemoryStream(_DSPDataList[0]))
            {
                foreach (var lstDataClasses in dicCurrentDataObj.Values)
                {
                    foreach (var data in lstDataClasses)
                    {
                        msBuffer.Seek(data.DataAddress, SeekOrigin.Begin);
                        data.Write(msBuffer);
                    }
                }
            }

            // プリセットへ反映
            foreach (int presetNo in DataConst.MemoryNoEnumeration())
            {
                // Then copies the whole current area into every preset, so all presets equal the
                // newly initialized current data, including its trailing counter bytes.
                Array.Copy(_DSPDataList[0], _DSPDataList[presetNo], 4096);
            }
        }

        /// <summary>
        /// パラメータデータバイナリのカウンタを数値に変換して返す
        /// </summary>
        /// <param name="presetNo"></param>
        /// <returns></returns>
        public UInt32 CalcCounter(int presetNo)
        {
            // Reads the 4 bytes at offsets 4088–4091 as an unsigned 32-bit value in the machine's
            // byte order; on little-endian hardware, bytes 01 00 00 00 give 1. presetNo 0 reads
            // the current area.
            return BitConverter.ToUInt32(_DSPDataList[presetNo], 4088);
        }

        #endregion
    }
    #endregion
}
