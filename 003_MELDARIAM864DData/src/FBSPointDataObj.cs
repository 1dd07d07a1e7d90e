/*
 * Models one FBS analysis point on top of the EQ point base, adding a single mode byte that packs
 * a guard flag in bit 7 and a dynamic-mode flag in the low bits. The same fields travel three
 * ways. Read and Write move a fixed 16-byte record to and from a stream, CreateSendEditData builds
 * the outgoing edit packet, and ApplyEditData loads a packet with that same layout back into the
 * fields. The setters and paste set SendFlag, which CreateSendEditData clears, and a
 * self-subscribed PropertyChanged handler keeps HasParameterFBSFilterPoint in step with frequency,
 * gain and Q edits.
 */
using System;
using System.IO;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// FBS(Feed Back Suppressor) 解析パラメータクラス
    /// </summary>
    [Serializable]
    public class FBSPointDataObj : EQPointDataObj
    {
        // メンバ変数
        protected byte _MODE_GUARD;


        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name="entBox">ボックス</param>
        /// <param name="nOrder">ボックス内連続番号</param>
        public FBSPointDataObj(BoxEntity entBox, int nOrder)
            : base(entBox, nOrder)
        {
            // The handler is attached to this object's own event, so each Freq, Gain or QIndex
            // notification also raises HasParameterFBSFilterPoint. A failure here is logged and
            // rethrown, which aborts construction.
            try
            {
                // プロパティ変更の通知ハンドラの登録
                this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(FBSPointDataObj_PropertyChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// バイナリデータサイズ
        /// </summary>
        public override int DataSize
        {
            // This matches the record that Read consumes: a 2-byte address, eight single bytes, a
            // 2-byte gain and a 4-byte frequency, so 2 + 8 + 2 + 4 = 16.
            get { return 16; }
        }

        /// <summary>
        /// Guard有効フラグ
        /// true のとき解析ポイント9 から適用される
        /// </summary>
        public bool IsGuard
        {
            // Shifting the byte right by 7 leaves only bit 7, so 0x81 and 0x80 read true and 0x01
            // reads false.
            get { return Convert.ToBoolean(_MODE_GUARD >> 7); }
            set
            {
                // When editing is disabled, the setter returns before touching the byte, so no
                // notification is raised and SendFlag stays unchanged.
                if (IsEnableEdit == false) return;

                byte flag;
                flag = Convert.ToByte(value);
                byte bvalue1 = (byte)(flag << 7); //0x?0
                // The low part is rebuilt from the current dynamic flag as exactly 0 or 1, so bits
                // 1 to 6 are cleared. For example, 0x81 with guard set to false becomes 0x01.
                byte bvalue2 = (byte)(Convert.ToByte(this.IsDynamicModeOn) & 0x7F); //0x0?
                byte bvalue = (byte)(bvalue1 | bvalue2); //0x??
                _MODE_GUARD = Convert.ToByte(bvalue);
                OnNotifyPropertyChanged("IsGuard");
                SendFlag = true;
            }
        }

        /// <summary>
        /// Dynamic Mode 有効フラグ
        /// true のとき HowlingCanceler の Dynamic Mode が適用される
        /// </summary>
        public bool IsDynamicModeOn
        {
            // Any of the low seven bits counts as on, although the setters only store 0 or 1
            // there.
            get { return Convert.ToBoolean(_MODE_GUARD & 0x7F); }
            set
            {
                if (IsEnableEdit == false) return;

                // Keeps the current guard bit and writes the new flag as 0 or 1 into bit 0. For
                // example, 0x80 with dynamic mode set to true becomes 0x81.
                byte bvalue1_0 = Convert.ToByte(this.IsGuard);
                byte bvalue1 = (byte)(bvalue1_0 << 7); //0x?0
                byte bvalue2 = (byte)(Convert.ToByte(value) & 0x7F); //0x0?
                byte bvalue = (byte)(bvalue1 | bvalue2); //0x??
                _MODE_GUARD = Convert.ToByte(bvalue);
                OnNotifyPropertyChanged("IsDynamicModeOn");
                SendFlag = true;
            }
        }

        /// <summary>
        /// FBSフィルタ設定を行うポイント使用フラグ
        /// </summary>
        public bool HasParameterFBSFilterPoint
        {
            get
            {
                // Reports false only for this one combination of stored values with guard off.
                // Changing any of the three fields, or turning guard on, makes it true.
                if (_QINDEX == 80
                    && _GAIN == 0
                    && _FREQ == 10000000u
                    && !IsGuard)
                { return false; }
                return true;
            }
        }

        #region プロパティ変更の通知ハンドラ
        /// <summary>
        /// プロパティ変更の通知ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FBSPointDataObj_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // プロパティの内容が以下だった場合、通知処理を呼んでいる
                switch (e.PropertyName)
                {
                    // 以下は、ダイヤグラムポイントの色情報更新通知
                    case "Freq":
                    // These three raise a follow-up notification for HasParameterFBSFilterPoint
                    // because its value is derived from them. Exceptions in this handler are
                    // logged and not rethrown.
                    case "Gain":
                    case "QIndex":
                        OnNotifyPropertyChanged("HasParameterFBSFilterPoint");
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region ファイル関連メソッド
        /// <summary>
        /// 入力ストリームからオブジェクトの内容を読み込む
        /// </summary>
        /// <param name="ms">入力ストリーム</param>
        /// <param name="nFileVersion">ファイルバージョン</param>
        public override void Read(Stream ms, UInt32 nFileVersion, bool bSafeTarget)
        {
            IsSafeTarget = bSafeTarget;
            BinaryReader br = new BinaryReader(ms);

            // A safe target still reads all 16 bytes, so the stream position ends just past the
            // record as it does in the other branch. The values are discarded, the current fields
            // are kept and no notifications are raised.
            if (IsSafeTarget)   // 逃げシーン対象かどうか
            {
                br.ReadUInt16();    // アドレス
                br.ReadByte();      // BOXNO
                br.ReadByte();      // DISABLED
                br.ReadByte();      // PROTECT
                br.ReadByte();      // ORDEROFBOX
                br.ReadByte();      // GROUPINGTYPE
                br.ReadByte();      // GROUPINGNO
                br.ReadByte();      // MODE_GUARD
                br.ReadByte();      // QINDEX
                br.ReadInt16();     // GAIN
                br.ReadUInt32();    // FREQ
            }
            else
            {
                _ADDRESS = br.ReadUInt16();         // アドレス
                _BOXNO = br.ReadByte();             // BOXNO
                _DISABLED = br.ReadByte();          // DISABLED
                _PROTECTLEVEL = br.ReadByte();      // PROTECT
                _ORDEROFBOX = br.ReadByte();        // ORDEROFBOX
                _GROUPINGTYPE = br.ReadByte();      // GROUPINGTYPE
                _GROUPINGNO = br.ReadByte();        // GROUPINGNO
                _MODE_GUARD = br.ReadByte();        // MODE_GUARD
                _QINDEX = br.ReadByte();            // QINDEX
                _GAIN = br.ReadInt16();             // GAIN
                _FREQ = br.ReadUInt32();            // FREQ

                // プロパティ変更の通知処理を呼ぶ
                this.NotifyInitializeParamDataPropertyChanged();
                // These notifications run only after every field is loaded, and
                // NotifyClearParamDataPropertyChanged calls RecalcCoef before raising its
                // notifications.
                this.NotifyClearParamDataPropertyChanged();
            }
        }

        /// <summary>
        /// 出力ストリームにオブジェクトの内容を書き込む
        /// </summary>
        /// <param name="ms">出力ストリーム</param>
        public override void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);

            // Field order and widths must match Read exactly, since the record has no header or
            // length and Read restores the fields purely by position.
            bw.Write(_ADDRESS);         // アドレス
            bw.Write(_BOXNO);           // BOXNO
            bw.Write(_DISABLED);        // DISABLED
            bw.Write(_PROTECTLEVEL);    // PROTECT
            bw.Write(_ORDEROFBOX);      // ORDEROFBOX
            bw.Write(_GROUPINGTYPE);    // GROUPINGTYPE
            bw.Write(_GROUPINGNO);      // GROUPINGNO
            bw.Write(_MODE_GUARD);      // MODE_GUARD
            bw.Write(_QINDEX);          // QINDEX
            bw.Write(_GAIN);            // GAIN
            bw.Write(_FREQ);            // FREQ
        }
        #endregion

        #region データ送受信関連メソッド
        /// <summary>
        /// 編集値送信用データ作成メソッド
        /// </summary>		
        public override void CreateSendEditData(BinaryWriter bw)
        {
            // Packet layout by index: 0 is command type 1, 1 channel, 2 order in box, 3 disabled,
            // 4 protect level, 5 group number, 6 dynamic bit, 7 guard bit, 8 to 11 frequency, 12
            // and 13 gain, and 14 Q index. ApplyEditData reads the same offsets, and the grouping
            // type is not sent.
            bw.BaseStream.WriteByte((byte)1);    // コマンドタイプ
            bw.Write(Convert.ToByte(this.ChNo));    // チャンネル番号
            bw.Write(_ORDEROFBOX);  // ボックス内連続番号
            bw.Write(_DISABLED);    // DISABLED

            // プロテクトレベル
            bw.Write(_PROTECTLEVEL);
            // グループ番号
            bw.Write(_GROUPINGNO);

            //_MODE_GUARDを分割して送信
            bw.Write((byte)((_MODE_GUARD) & 0x01)); // Bit0

            // The dynamic flag is sent as bit 0 only and the guard flag as bit 7, each in its own
            // 0-or-1 byte.
            bw.Write((byte)((_MODE_GUARD >> 7) & 0x01)); // Bit7

            // 周波数
            byte[] aryFrqData; //周波数バイナリデータ
            aryFrqData = ParamDataParser.ParseFilterFREQ(_FREQ);
            bw.Write(aryFrqData[0]);
            bw.Write(aryFrqData[1]);
            bw.Write(aryFrqData[2]);
            bw.Write(aryFrqData[3]);

            // ゲイン
            byte[] aryGainData; //ゲインバイナリデータ
            aryGainData = ParamDataParser.ParseFilterGAIN(_GAIN);
            bw.Write(aryGainData[0]);
            bw.Write(aryGainData[1]);

            // Ｑ値
            bw.Write(_QINDEX);

            // 送信フラグを初期化
            this.SendFlag = false;
        }
        #endregion

        #region 変更安全関連メソッド
        /// <summary>
        /// 編集値を適用する
        /// </summary>
        /// <param name="aryData">値</param>
        public override void ApplyEditData(byte[] aryData)
        {
            // Requires at least 15 bytes. The channel and order bytes at indexes 1 and 2 are not
            // applied.
            _DISABLED = aryData[3];
            _PROTECTLEVEL = aryData[4];
            _GROUPINGNO = aryData[5];
            OnNotifyPropertyChanged("IsDisabled");
            OnNotifyPropertyChanged("ProtectionLevel");
            OnNotifyPropertyChanged("IsProtected");
            OnNotifyPropertyChanged("GroupingNo");
            // Only 0 and 1 change a bit. Any other value in byte 6 or 7 leaves the current dynamic
            // or guard bit as it was.
            if (aryData[6] == 1)
                _MODE_GUARD |= 0x01;
            else if (aryData[6] == 0)
                _MODE_GUARD &= 0xFE;
            if (aryData[7] == 1)
                _MODE_GUARD |= 0x80;
            else if (aryData[7] == 0)
                _MODE_GUARD &= 0x7F;
            byte[] aryFrequency = new byte[4];
            // Bytes 8 to 11 and 12 to 13 are copied out and decoded by the ParamDataParser
            // overloads that take byte arrays.
            Array.Copy(aryData, 8, aryFrequency, 0, 4);
            _FREQ = ParamDataParser.ParseFilterFREQ(aryFrequency);	// 値取得 

            byte[] aryGain = new byte[2];
            Array.Copy(aryData, 12, aryGain, 0, 2);
            _GAIN = ParamDataParser.ParseFilterGAIN(aryGain);	// 値取得 

            _QINDEX = aryData[14];
            NotifyClearParamDataPropertyChanged();

            //問い合わせフラグをオフにする(編集値送信に対する応答が返ってきただけなので、問い合わせはしない)
            this.QueryFlag = false;
        }
        #endregion

        #region CopyPaste関連
        /// <summary>
        /// パラメータ値の初期化
        /// </summary>
        public override void ClearParamData()
        {
            // The mode byte is zeroed here because it is declared in this class rather than the
            // base, and base.ClearParamData then resets the remaining fields.
            this._MODE_GUARD = 0x00;
            base.ClearParamData();

        }
        /// <summary>
        /// クリアステータスを受け取ったときのプロパティ変更通知
        /// </summary>
        public override void NotifyClearParamDataPropertyChanged()
        {
            // RecalcCoef is called before any property notification is raised.
            this.RecalcCoef();
            OnNotifyPropertyChanged("IsDisabled");
            OnNotifyPropertyChanged("FilterType");
            OnNotifyPropertyChanged("FilterKind");
            OnNotifyPropertyChanged("IsFilterOn");
            OnNotifyPropertyChanged("IsGuard");
            OnNotifyPropertyChanged("IsDynamicModeOn");
            OnNotifyPropertyChanged("QIndex");
            OnNotifyPropertyChanged("QValue");
            OnNotifyPropertyChanged("Gain");
            OnNotifyPropertyChanged("Freq");
            OnNotifyPropertyChanged("HasParameterFBSFilterPoint");
        }
        /// <summary>
        /// 指定のポイント情報を貼り付け
        /// </summary>
        /// <param name="objSrcPointData">参照情報</param>
        /// <param name="bGroupingAction">同一グループ内の操作か</param>
        public override void PasteEQPointData(ICopyPasteEQPointData objSrcPointData, bool bGroupingAction)
        {
            // A source of any other type is ignored: nothing is copied and SendFlag is not set.
            // Address, protect level, order and grouping are not copied, so the target keeps its
            // own position and group.
            FBSPointDataObj targetObj = objSrcPointData as FBSPointDataObj;

            if (targetObj != null)
            {
                _DISABLED = targetObj._DISABLED;
                _FILTERTYPE_BYPASS = targetObj._FILTERTYPE_BYPASS;
                _MODE_GUARD = targetObj._MODE_GUARD;
                _QINDEX = targetObj._QINDEX;
                _GAIN = targetObj._GAIN;
                _FREQ = targetObj._FREQ;

                NotifyClearParamDataPropertyChanged();
                SendFlag = true;
            }
        }
        #endregion
    }
}
