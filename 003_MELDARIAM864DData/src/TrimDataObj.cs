/*
 * Holds a TRIM box: an input mode and three line sources A, B and C, each a LineSourceDataObj with
 * an on flag and a trim value. Files, packets and the clipboard use the packed per-source bytes in
 * the _GAINSELECT fields. ApplySrcData unpacks them into the source objects, and Write and
 * PasteData repack them with GetData. Mode changes set fixed on/off patterns, and in Select mode a
 * PropertyChanged handler makes a user's choice of source exclusive. Every internal write of IsOn
 * first detaches that handler, so the rule does not react to its own changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// TRIMブロックのデータクラス。
    /// TRIMブロックはSPDataObjBase,IBoxDataObjBaseを継承。
    /// TRIMブロックのデータとして，入力モードとゲイン量を持つ。
    /// </summary>
    [Serializable]
    public class TrimDataObj : SPDataObjBase, IBoxDataObjBase, INotifyPropertyChanged, ICopyPasteData
    {
        /// <summary>TRIMブロックの入力モード</summary>
        private byte _LINEMODE;
        /// <summary>Aラインソースデータ</summary>
        private byte _GAINSELECT_A;
        /// <summary>Bラインソースデータ</summary>
        private byte _GAINSELECT_B;
        /// <summary>Cラインソースデータ</summary>
        private byte _GAINSELECT_C;
        /// <summary>ラインソースデータ格納用。A,B,C用の３項目</summary>
        private Dictionary<LineInSource, LineSourceDataObj> _SrcDataObjDictionary =
            new Dictionary<LineInSource, LineSourceDataObj>();

        /// <summary>コンストラクタ</summary>
        /// <param name="entBox"></param>
        public TrimDataObj(BoxEntity entBox)
            : base(entBox)
        {
            try
            {
                // Passed to every source so that it can set SendFlag on this box.
                Action nForceSend = () => SendFlag = true;

                _SrcDataObjDictionary.Add(LineInSource.A, new LineSourceDataObj(LineSourceInfo.GetLineSourceInfo(entBox.IsEven,LineInSource.A),nForceSend));
                _SrcDataObjDictionary.Add(LineInSource.B, new LineSourceDataObj(LineSourceInfo.GetLineSourceInfo(entBox.IsEven,LineInSource.B),nForceSend));
                _SrcDataObjDictionary.Add(LineInSource.C, new LineSourceDataObj(LineSourceInfo.GetLineSourceInfo(entBox.IsEven,LineInSource.C),nForceSend));

                AddIsOnChangedHandler();

                InitializeParamData();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region IBlankDataObjBase


        /// <summary>
        /// データ格納アドレス。
        /// オーバーライドしてTRIMに対応。
        /// </summary>
        public override int DataAddress
        {
            // Records are DataSize bytes apart, so channel 2 is at top + 24.
            get { return DataParam.GetBoxDataParamTopDataAddress(ChKind, BoxNo) + DataSize * Channel; }
        }

        /// <summary>
        /// データ長。
        /// オーバーライドでTRIMに対応。
        /// </summary>
        public override int DataSize
        {
            // Matches the 12 bytes Read consumes: a 2-byte address and ten single bytes.
            get { return 12; }
        }


        #endregion

        /// <summary>
        /// 入力モード
        /// </summary>
        public LineMode InputMode
        {
            get { return (LineMode)_LINEMODE; }
            set
            {
                // Setting the current mode does nothing. A real change resets the on flags,
                // notifies and sets SendFlag.
                if (_LINEMODE != Convert.ToByte(value))
                {
                    _LINEMODE = Convert.ToByte(value);
                    // In mode MixAll all three sources are switched on; in any other mode only A stays
                    // on. Handlers are detached meanwhile so the Select rule in
                    // SrcData_PropertyChanged does not fire.
                    if (InputMode == LineMode.MixAll) { SetIsOnWithoutSrcDataChanged(true, true, true); }
                    else { SetIsOnWithoutSrcDataChanged(true, false, false); }

                    OnNotifyPropertyChanged("InputMode");

                    SendFlag = true;
                }
            }
        }

        public override int OffSet { get { return 0; } }

        /// <summary>
        /// IsOnTrimの動作を調整するためのメソッド
        /// 静的にハンドラーを関連付けるとこのクラスを削除できなくなるため、ハンドラーを動的に追加する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SrcData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only IsOn changes made in Select mode are acted on; in any other mode sources
                // switch freely.
                if (e.PropertyName == "IsOn" && InputMode == LineMode.Select)
                {
                    LineSourceDataObj lineObj = sender as LineSourceDataObj;

                    if (lineObj != null)
                    {
                        LineInSource nTrimSource = lineObj.LineSrcInfo.Source;
                        bool bOn = lineObj.IsOn;

                        // Switching a source on turns the other two off: with A on, switching C on
                        // turns A and B off. Switching a source off sets it back on, so this path
                        // cannot deselect it.
                        if (bOn)
                        {
                            SetIsOnWithoutSrcDataChanged(nTrimSource);
                        }
                        else
                        {
                            SetIsOnWithoutSrcDataChanged(nTrimSource,true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so they do not propagate into the source's
                // property setter that raised the event.
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// LineSourceDataObjを返す
        /// </summary>
        /// <param name="nSrc"></param>
        /// <returns></returns>
        public LineSourceDataObj GetSrcDataObj(LineInSource nSrc)
        {
            // Returns null for any key other than A, B and C.
            if (_SrcDataObjDictionary.ContainsKey(nSrc))
            {
                return _SrcDataObjDictionary[nSrc];
            }

            return null;
        }

        private void AddIsOnChangedHandler()
        {
            foreach (LineSourceDataObj obj in _SrcDataObjDictionary.Values)
            {
                obj.PropertyChanged += SrcData_PropertyChanged;
            }
        }

        private void RemoveIsOnChangedHandler()
        {
            foreach (LineSourceDataObj obj in _SrcDataObjDictionary.Values)
            {
                obj.PropertyChanged -= SrcData_PropertyChanged;
            }
        }

        /// <summary>
        /// Indexes directly, relying on the constructor having added all three keys.
        /// </summary>
        private void SetIsOnWithoutSrcDataChanged(bool bOnA, bool bOnB, bool bOnC)
        {
            RemoveIsOnChangedHandler();

            _SrcDataObjDictionary[LineInSource.A].IsOn = bOnA;
            _SrcDataObjDictionary[LineInSource.B].IsOn = bOnB;
            _SrcDataObjDictionary[LineInSource.C].IsOn = bOnC;

            AddIsOnChangedHandler();
        }

        /// <summary>
        /// Detaches only this source's handler while its flag is set.
        /// </summary>
        private void SetIsOnWithoutSrcDataChanged(LineInSource nSrc,bool bOn)
        {
            if (_SrcDataObjDictionary.ContainsKey(nSrc))
            {
                _SrcDataObjDictionary[nSrc].PropertyChanged -= SrcData_PropertyChanged;
                _SrcDataObjDictionary[nSrc].IsOn = bOn;
                _SrcDataObjDictionary[nSrc].PropertyChanged += SrcData_PropertyChanged;
            }
        }

        /// <summary>
        /// Turns every other source off; nSrc itself is left as it is.
        /// </summary>
        private void SetIsOnWithoutSrcDataChanged(LineInSource nSrc)
        {
            foreach (LineSourceDataObj item in _SrcDataObjDictionary.Values)
            {
                if (item.LineSrcInfo.Source != nSrc)
                {
                    item.PropertyChanged -= SrcData_PropertyChanged;
                    item.IsOn = false;
                    item.PropertyChanged += SrcData_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// データの読み込み。
        /// SPDataObjBaseデータ格納アドレス。
        /// オーバーライドしてTRIMに対応。
        /// </summary>
        /// <param name="ms">読み込み元のストリーム。</param>
        /// <param name="nFileVersion">読み込みファイルのバージョン。互換性のチェックに使われる。</param>
        /// <param name="bSafeTarget">セーフを保存するかどうか</param>
        public override void Read(Stream ms, uint nFileVersion, bool bSafeTarget)
        {
            IsSafeTarget = bSafeTarget;

            BinaryReader br = new BinaryReader(ms);

            // For a safe target the 12-byte record is consumed but discarded. The current settings
            // are kept and the stream stays aligned for the next record.
            if (IsSafeTarget)
            {
                br.ReadUInt16();
                br.ReadByte();
                br.ReadByte();
                br.ReadByte();
                br.ReadByte();
                br.ReadByte();
                br.ReadByte();
                br.ReadByte();
                br.ReadByte();
                br.ReadByte();
                br.ReadByte();
                return;
            }

            _ADDRESS = br.ReadUInt16();
            _BOXNO = br.ReadByte();
            _DISABLED = br.ReadByte();
            _PROTECTLEVEL = br.ReadByte();
            _ORDEROFBOX = br.ReadByte();
            _GROUPINGTYPE = br.ReadByte();
            _GROUPINGNO = br.ReadByte();
            _LINEMODE = br.ReadByte();
            _GAINSELECT_A = br.ReadByte();
            _GAINSELECT_B = br.ReadByte();
            _GAINSELECT_C = br.ReadByte();

            // Unpacks the three bytes into the source objects before raising notifications.
            ApplySrcData();

            NotifyInitializeParamDataPropertyChanged();
            NotifyClearParamDataPropertyChanged();
        }

        /// <summary>
        /// データの保存。
        /// SPDataObjBaseデータ格納アドレス。
        /// オーバーライドしてTRIMに対応。
        /// </summary>
        /// <param name="ms">書き込み先のストリーム。</param>
        public override void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);

            bw.Write(_ADDRESS);
            bw.Write(_BOXNO);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_ORDEROFBOX);
            bw.Write(_GROUPINGTYPE);
            bw.Write(_GROUPINGNO);
            bw.Write(_LINEMODE);

            // Repacks the current source state first, so the file holds edits made through the
            // source objects rather than the last unpacked bytes.
            _GAINSELECT_A = _SrcDataObjDictionary[LineInSource.A].GetData();
            _GAINSELECT_B = _SrcDataObjDictionary[LineInSource.B].GetData();
            _GAINSELECT_C = _SrcDataObjDictionary[LineInSource.C].GetData();

            bw.Write(_GAINSELECT_A);
            bw.Write(_GAINSELECT_B);
            bw.Write(_GAINSELECT_C);
        }

        /// <summary>
        /// 同期データの作成
        /// SPDataObjBase同期データ長対応
        /// オーバーライドしてTRIMに対応。
        /// クラス差額に同期データを作成。
        /// </summary>
        /// <param name="bw">同期データを作成する</param>
        public override void CreateSendEditData(BinaryWriter bw)
        {
            // Packet layout read back by ApplyEditData: 0 value 2, 1 ChNo, 2 zero, 3 disabled, 4
            // protect level, 5 grouping number, 6 line mode, 7–9 on flags of A, B, C as 1 or 0,
            // 10–12 trim values as signed bytes. The base class then appends its part.
            bw.BaseStream.WriteByte(2); // 0x02
            bw.Write(Convert.ToByte(ChNo));
            bw.BaseStream.WriteByte(0); // 0
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_GROUPINGNO);
            bw.Write(_LINEMODE);

            bw.Write(Convert.ToByte(_SrcDataObjDictionary[LineInSource.A].IsOn));
            bw.Write(Convert.ToByte(_SrcDataObjDictionary[LineInSource.B].IsOn));
            bw.Write(Convert.ToByte(_SrcDataObjDictionary[LineInSource.C].IsOn));

            // Convert.ToSByte throws OverflowException for a Trim outside -128..127.
            bw.Write(Convert.ToSByte(_SrcDataObjDictionary[LineInSource.A].Trim));
            bw.Write(Convert.ToSByte(_SrcDataObjDictionary[LineInSource.B].Trim));
            bw.Write(Convert.ToSByte(_SrcDataObjDictionary[LineInSource.C].Trim));

            base.CreateSendEditData(bw);
        }

        /// <summary>
        /// 問い合わせデータの作成
        /// SPDataObjBase問い合わせデータ長対応
        /// オーバーライドしてTRIMに対応。
        /// </summary>
        /// <param name="bw"></param>
        public override void CreateQueryEditData(BinaryWriter bw)
        {
            bw.BaseStream.WriteByte(2); // 0x02
            bw.Write(Convert.ToByte(ChNo));
            bw.BaseStream.WriteByte(0); // 0
        }

        /// <summary>
        /// 受信データの反映
        /// ILockData受信データ長対応
        /// オーバーライドしてTRIMに対応。
        /// </summary>
        /// <param name="aryData"></param>
        public override void ApplyEditData(byte[] aryData)
        {
            _GROUPINGNO = aryData[5];
            OnNotifyPropertyChanged("GroupingNo");

            // The mode goes to the field, not through InputMode, so the received on flags are not
            // overwritten by the mode pattern and SendFlag stays unset.
            _LINEMODE = aryData[6];

            // Each source's on flag (index 7–9) and trim (index 10–12) are combined into the
            // packed byte, which ApplySrcData then unpacks.
            _GAINSELECT_A = LineSourceDataObj.ConvetToGAINSELECTData(aryData[7], aryData[10]);
            _GAINSELECT_B = LineSourceDataObj.ConvetToGAINSELECTData(aryData[8], aryData[11]);
            _GAINSELECT_C = LineSourceDataObj.ConvetToGAINSELECTData(aryData[9], aryData[12]);	

            ApplySrcData();

            NotifyClearParamDataPropertyChanged();

            base.ApplyEditData(aryData);
        }
        #region IBoxDataObjBase

        /// <summary>
        /// その他のデータの初期化。
        /// SPDataObjBase初期化メソッド。
        /// オーバーライドしてTRIMに対応。
        /// </summary>
        public override void InitializeParamData()
        {
            // Resets the header fields, then ClearParamData resets the mode and the sources.
            _BOXNO = Convert.ToByte(BOXNO.BT_TRIM);
            _ADDRESS = Convert.ToUInt16(DataParam.GetBoxAddress(BoxNo,ChKind,Channel,0));
            _DISABLED = 0;
            _PROTECTLEVEL = 0;
            _ORDEROFBOX = 0;
            _GROUPINGTYPE = 0;
            _GROUPINGNO = 0;

            NotifyInitializeParamDataPropertyChanged();

            ClearParamData();
        }

        /// <summary>
        /// 各データの消去，任意の値を代入。
        /// SPDataObjBase初期データ作成メソッド。
        /// </summary>
        public override void ClearParamData()
        {
            _LINEMODE = 0;

            // All three sources get the same packed default, which ApplySrcData pushes into the
            // source objects.
            _GAINSELECT_A = 238;
            _GAINSELECT_B = 238;
            _GAINSELECT_C = 238;

            ApplySrcData();

            NotifyClearParamDataPropertyChanged();
        }

        public override void NotifyClearParamDataPropertyChanged()
        {
            OnNotifyPropertyChanged("InputMode");
        }
        #endregion
        /// <summary>
        /// クラスコピーペースト時の、クラス間でのデータ連携
        /// ICopyPasteData
        /// </summary>
        /// <param name="objClipBoardData"></param>
        public void PasteData(object objClipBoardData)
        {
            if (IsProtected) { return; }

            TrimDataObj trimdata = objClipBoardData as TrimDataObj;
            if (trimdata != null)
            {
                // The mode is copied to the field, not through InputMode, so the copied on flags
                // are kept. GetData reads the clipboard object's current source state rather than
                // its packed fields.
                _LINEMODE = trimdata._LINEMODE;
                NotifyClearParamDataPropertyChanged();
                _GAINSELECT_A = trimdata._SrcDataObjDictionary[LineInSource.A].GetData();
                _GAINSELECT_B = trimdata._SrcDataObjDictionary[LineInSource.B].GetData();
                _GAINSELECT_C = trimdata._SrcDataObjDictionary[LineInSource.C].GetData();
                ApplySrcData();
                SendFlag = true;
            }
        }

        /// <summary>
        /// クラスコピーペースト時の、クリア操作
        /// ICopyPasteData
        /// </summary>
        public void ClearData()
        {
            // Clear does nothing on a protected box.
            if (IsProtected) { return; }

            ClearParamData();
            SendFlag = true;
        }

        private void ApplySrcData()
        {
            // Handlers are detached so that SetData changing IsOn does not trigger the Select
            // rule, which could switch off sources the data marks as on.
            RemoveIsOnChangedHandler();
            _SrcDataObjDictionary[LineInSource.A].SetData(_GAINSELECT_A);
            _SrcDataObjDictionary[LineInSource.B].SetData(_GAINSELECT_B);
            _SrcDataObjDictionary[LineInSource.C].SetData(_GAINSELECT_C);
            AddIsOnChangedHandler();
        }
    }
}
