/*
 * Models the routing of a RECOUT channel to four buses. MatrixOnOffDataObj wraps a single bus byte
 * as a bool with change notification. MatrixRecOutChDataObj owns one of them per bus in
 * _dicMatrixItemDataObj and keeps _BUS1–_BUS4 as copies used for file and edit-message I/O. Bus
 * changes made through IsOn raise the channel's SendFlag through a shared callback, whereas loads,
 * edit replies, clears and pastes go through SetData, which only notifies the view. Read and Write
 * handle a fixed 12-byte record, and CreateSendEditData, CreateQueryEditData and ApplyEditData
 * build and consume edit messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// One bus on/off state; any nonzero byte reads as on, and only the IsOn setter calls the
    /// send-flag callback.
    /// </summary>
    [Serializable]
    public class MatrixOnOffDataObj : DataModelBase
    {
        // ===============================================================================
        // メンバー変数宣言
        // ===============================================================================
        /// <summary>
        /// BUS情報
        /// </summary>
        private byte _BUS;

        /// <summary>
        /// 送信フラグを立てるデリゲートメソッド
        /// </summary>
        private Action _dlgRaiseSendFlag;

        // ===============================================================================
        // コンストラクタ
        // ===============================================================================
        /// <summary>
        /// MatrixItemEntityクラスのインスタンスを引数で指定し、インスタンスを生成する
        /// </summary>
        /// <param name="entItem">MatrixItemEntity</param>
        public MatrixOnOffDataObj(MatrixItemEntity entItem, byte byteBUS, Action dlgRaiseSendFlag)
        {
            // SetData runs before the callback is stored and never calls it anyway, so
            // constructing an instance does not raise the owner's send flag.
            this.ItemEntity = entItem;
            this.SetData(byteBUS);
            this._dlgRaiseSendFlag = dlgRaiseSendFlag;
        }

        // ===============================================================================
        // 公開プロパティ宣言
        // ===============================================================================
        /// <summary>
        /// MatrixItemEntityクラスのインスタンス
        /// </summary>
        public MatrixItemEntity ItemEntity { get; private set; }

        /// <summary>
        /// BUSの値をbool型で取得・設定するプロパティ
        /// </summary>
        public bool IsOn
        {
            // Nonzero means on, so a stored 2 also reads as true.
            get { return Convert.ToBoolean(this._BUS); }
            set
            {
                // Writing stores 1 or 0, then notifies the view and, if a callback was given,
                // marks the owner as needing to send.
                this._BUS = Convert.ToByte(value);
                this.OnNotifyPropertyChanged("IsOn");
                if (this._dlgRaiseSendFlag != null) this._dlgRaiseSendFlag();
            }
        }

        /// <summary>
        /// 値を設定するメソッド
        /// </summary>
        /// <param name="byteBUS">BUSの値</param>
        public void SetData(byte byteBUS)
        {
            // Stores the raw byte without calling the send-flag callback. The owner calls this
            // when loading, applying edit data, clearing and pasting.
            this._BUS = byteBUS;
            this.OnNotifyPropertyChanged("IsOn");
        }

        /// <summary>
        /// BUSの値を返す読み取り専用メソッド
        /// </summary>
        /// <returns>BUSの値</returns>
        public byte GetData()
        {
            return this._BUS;
        }
    }

    /// <summary>
    /// RECOUTチャンネルのデータ
    /// </summary>
    [Serializable]
    public class MatrixRecOutChDataObj : SPDataObjBase, IBoxDataObjBase, IMatrixChDataObj, IChangeSafeSettableData, INotifyPropertyChanged, ICopyPasteData
    {
        // ===============================================================================
        // メンバー変数宣言
        // ===============================================================================
        /// <summary>
        /// BUS情報1
        /// </summary>
        private byte _BUS1;

        /// <summary>
        /// BUS情報2
        /// </summary>
        private byte _BUS2;

        /// <summary>
        /// BUS情報3
        /// </summary>
        private byte _BUS3;

        /// <summary>
        /// BUS情報4
        /// </summary>
        private byte _BUS4;

        /// <summary>
        /// MatrixItemDataObjクラスのインスタンスを格納する辞書型インスタンス
        /// </summary>
        private Dictionary<BusKind, MatrixOnOffDataObj> _dicMatrixItemDataObj = new Dictionary<BusKind, MatrixOnOffDataObj>();

        // ===============================================================================
        // コンストラクタ
        // ===============================================================================
        /// <summary>
        /// BoxEntityクラスのインスタンスを引数にとり、インスタンスを生成する
        /// </summary>
        /// <param name="entBox">BoxEntity</param>
        public MatrixRecOutChDataObj(BoxEntity entBox)
            : base(entBox)
        {
            // One lambda is shared by all four bus objects, so toggling any bus through IsOn sets
            // this channel's SendFlag.
            Action dlgRaiseSendFlag = () => { this.SendFlag = true; };
            // Each bus object is created with its matching MatrixItemEntity and the current copy
            // byte; the real values are set afterwards by InitializeParamData.
            this._dicMatrixItemDataObj.Add(BusKind.Bus1, new MatrixOnOffDataObj(new MatrixItemEntity(this.ChInfo, BusKind.Bus1), this._BUS1, dlgRaiseSendFlag));
            this._dicMatrixItemDataObj.Add(BusKind.Bus2, new MatrixOnOffDataObj(new MatrixItemEntity(this.ChInfo, BusKind.Bus2), this._BUS2, dlgRaiseSendFlag));
            this._dicMatrixItemDataObj.Add(BusKind.Bus3, new MatrixOnOffDataObj(new MatrixItemEntity(this.ChInfo, BusKind.Bus3), this._BUS3, dlgRaiseSendFlag));
            this._dicMatrixItemDataObj.Add(BusKind.Bus4, new MatrixOnOffDataObj(new MatrixItemEntity(this.ChInfo, BusKind.Bus4), this._BUS4, dlgRaiseSendFlag));
            // Must follow the four Add calls, since ClearParamData indexes every bus key and would
            // otherwise throw KeyNotFoundException.
            this.InitializeParamData();
        }

        // ===============================================================================
        // 公開プロパティ宣言
        // ===============================================================================
        /// <summary>
        /// DB値のアドレス
        /// </summary>
        public override Int32 DataAddress
        {
            // Each channel occupies DataSize bytes after the top address for this kind and box, so
            // Channel 2 starts 24 bytes past that address.
            get { return DataParam.GetBoxDataParamTopDataAddress(this.ChKind, this.BoxNo) + this.DataSize * this.Channel; }
        }

        /// <summary>
        /// データサイズ
        /// </summary>
        public override Int32 DataSize
        {
            // Matches the record that Read and Write handle: a two-byte address followed by ten
            // single bytes.
            get { return 12; }
        }

        /// <summary>
        /// CHAREA
        /// </summary>
        public override CHAREA ChArea
        {
            get { return CHAREA.RECOUT; }
        }

        /// <summary>
        /// チャンネルのプロテクトレベル
        /// </summary>
        public override ProtectionLevel ProtectionLevel
        {
            get { return base.ProtectionLevel; }
            set
            {
                // Setting the same level again does nothing. A real change updates the base and
                // then reports the new level to NotifyProtectedAction if a handler is set.
                if (this.ProtectionLevel != value)
                {
                    base.ProtectionLevel = value;
                    if (this.NotifyProtectedAction != null) this.NotifyProtectedAction(this.ProtectionLevel);
                }
            }
        }

        /// <summary>
        /// プロテクトが変更された際にMainWindowへ通知するコールバック
        /// </summary>
        public Action<ProtectionLevel> NotifyProtectedAction { get; set; }

        /// <summary>
        /// MatrixItemDataObjのインスタンスを返すメソッド
        /// </summary>
        /// <param name="nBusKind">MatrixNo</param>
        /// <returns>MatrixItemDataObjのインスタンス</returns>
        public MatrixOnOffDataObj GetMatrixItemDataObj(BusKind nBusKind)
        {
            // Returns null for any bus kind other than Bus1 to Bus4.
            if (this._dicMatrixItemDataObj.ContainsKey(nBusKind))
            {
                return this._dicMatrixItemDataObj[nBusKind];
            }

            return null;
        }

        /// <summary>
        /// データ読み込みメソッド
        /// </summary>
        /// <param name="ms">インプットストリーム</param>
        /// <param name="nFileVersion">ファイルバージョン</param>
        public override void Read(Stream ms, UInt32 nFileVersion, Boolean bSafeTarget)
        {
            // Recorded before branching, so the flag is set on both paths.
            this.IsSafeTarget = bSafeTarget;
            BinaryReader br = new BinaryReader(ms);

            // 安全ビット対象の場合はDataSize分だけストリームを読み進めて返ります
            if (this.IsSafeTarget)
            {
                // A safe-target channel still consumes its 12 bytes so the stream stays aligned
                // for the next record, but it keeps its current values.
                br.ReadUInt16();    //address      
                br.ReadByte();      //boxNo
                br.ReadByte();      //disabled
                br.ReadByte();      //protectLevel
                br.ReadByte();      //orderOfBox
                br.ReadByte();      //groupType
                br.ReadByte();      //groupNo
                br.ReadByte();      //BUS1
                br.ReadByte();      //BUS2
                br.ReadByte();      //BUS3
                br.ReadByte();      //BUS4

                return;
            }

            // Field order must match Write exactly.
            this._ADDRESS = br.ReadUInt16();
            this._BOXNO = br.ReadByte();
            this._DISABLED = br.ReadByte();
            this._PROTECTLEVEL = br.ReadByte();
            this._ORDEROFBOX = br.ReadByte();
            this._GROUPINGTYPE = br.ReadByte();
            this._GROUPINGNO = br.ReadByte();
            this._BUS1 = br.ReadByte();
            this._BUS2 = br.ReadByte();
            this._BUS3 = br.ReadByte();
            this._BUS4 = br.ReadByte();
            // SetData pushes the loaded values to the bus objects without raising the send flag.
            this._dicMatrixItemDataObj[BusKind.Bus1].SetData(this._BUS1);
            this._dicMatrixItemDataObj[BusKind.Bus2].SetData(this._BUS2);
            this._dicMatrixItemDataObj[BusKind.Bus3].SetData(this._BUS3);
            this._dicMatrixItemDataObj[BusKind.Bus4].SetData(this._BUS4);
            this.NotifyInitializeParamDataPropertyChanged();
            this.NotifyClearParamDataPropertyChanged();
        }

        /// <summary>
        /// データ書き込みメソッド
        /// </summary>
        /// <param name="ms">アウトプットストリーム</param>
        public override void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(this._ADDRESS);
            bw.Write(this._BOXNO);
            bw.Write(this._DISABLED);
            bw.Write(this._PROTECTLEVEL);
            bw.Write(this._ORDEROFBOX);
            bw.Write(this._GROUPINGTYPE);
            bw.Write(this._GROUPINGNO);
            // Bus edits made through IsOn only change the bus objects, so the copies are refreshed
            // from them before writing.
            this._BUS1 = this._dicMatrixItemDataObj[BusKind.Bus1].GetData();
            this._BUS2 = this._dicMatrixItemDataObj[BusKind.Bus2].GetData();
            this._BUS3 = this._dicMatrixItemDataObj[BusKind.Bus3].GetData();
            this._BUS4 = this._dicMatrixItemDataObj[BusKind.Bus4].GetData();
            bw.Write(this._BUS1);
            bw.Write(this._BUS2);
            bw.Write(this._BUS3);
            bw.Write(this._BUS4);
        }

        /// <summary>
        /// 編集データ作成メソッド
        /// </summary>
        /// <param name="bw">格納先のバイナリライター</param>
        public override void CreateSendEditData(BinaryWriter bw)
        {
            // ボックスタイプ
            bw.BaseStream.WriteByte((Byte)ChArea);

            // チャンネル番号
            bw.Write(Convert.ToByte(ChNo));

            // Group:常に0
            bw.BaseStream.WriteByte(0);

            // DISABLED
            bw.Write(this._DISABLED);

            // PROTECTLEVEL
            bw.Write(this._PROTECTLEVEL);

            // ROUTING
            this._BUS1 = this._dicMatrixItemDataObj[BusKind.Bus1].GetData();
            // Refreshed from the bus objects for the same reason as in Write.
            this._BUS2 = this._dicMatrixItemDataObj[BusKind.Bus2].GetData();
            this._BUS3 = this._dicMatrixItemDataObj[BusKind.Bus3].GetData();
            this._BUS4 = this._dicMatrixItemDataObj[BusKind.Bus4].GetData();
            // Message layout: area at byte 0, channel at 1, group 0 at 2, DISABLED at 3,
            // PROTECTLEVEL at 4 and the four buses at 5–8, followed by the base class fields.
            // Convert.ToByte throws OverflowException for a channel number above 255.
            bw.Write(this._BUS1);
            bw.Write(this._BUS2);
            bw.Write(this._BUS3);
            bw.Write(this._BUS4);

            // BOXDataObjの変数
            base.CreateSendEditData(bw);
        }

        /// <summary>
        /// 編集データ取得要求データ作成メソッド
        /// </summary>
        /// <param name="bw">格納先のバイナリライター</param>
        public override void CreateQueryEditData(BinaryWriter bw)
        {
            // ボックスタイプ
            bw.BaseStream.WriteByte((Byte)ChArea);

            // チャンネル番号
            bw.Write(Convert.ToByte(ChNo));

            // Group：常に0
            bw.BaseStream.WriteByte(0);
        }

        /// <summary>
        /// 編集データを適用するメソッド
        /// </summary>
        /// <param name="aryData"></param>
        public override void ApplyEditData(byte[] aryData)
        {
            // Reads the buses from offsets 5–8, the positions CreateSendEditData writes them to;
            // data shorter than 9 bytes throws IndexOutOfRangeException. The values then go
            // through SetData, so applying a reply does not mark the channel for sending.
            this._BUS1 = aryData[5];
            this._BUS2 = aryData[6];
            this._BUS3 = aryData[7];
            this._BUS4 = aryData[8];
            this._dicMatrixItemDataObj[BusKind.Bus1].SetData(this._BUS1);
            this._dicMatrixItemDataObj[BusKind.Bus2].SetData(this._BUS2);
            this._dicMatrixItemDataObj[BusKind.Bus3].SetData(this._BUS3);
            this._dicMatrixItemDataObj[BusKind.Bus4].SetData(this._BUS4);
            // NotifyClearParamDataPropertyChanged has an empty body in this class, so this call
            // only has an effect in a subclass that overrides it.
            this.NotifyClearParamDataPropertyChanged();
            base.ApplyEditData(aryData);
        }

        /// <summary>
        /// 初期化メソッド
        /// </summary>
        public override void InitializeParamData()
        {
            //=============pro03_00の初期化仕様で=============
            this._BOXNO = Convert.ToByte(BOXNO.BT_RECOUT_ASSIGN);
            this._ADDRESS = Convert.ToUInt16(DataParam.GetBoxAddress(this.BoxNo, this.ChKind, this.Channel, 0));
            
            // disabled、ペアリング状態、プロテクト状態等をクリアします
            this._DISABLED = 0;
            this._PROTECTLEVEL = 0;
            this._ORDEROFBOX = 0;
            this._GROUPINGTYPE = 0;
            this._GROUPINGNO = 0;
            this.NotifyInitializeParamDataPropertyChanged();

            // 初期値はCh.1の場合はBUS1に、CH.2の場合はBUS2に振り分けられます
            this.ClearParamData();
        }

        /// <summary>
        /// チャンネル単位の初期化の場合
        /// </summary>
        public override void ClearParamData()
        {
            // Channel 0 routes to BUS1 only; every other channel, not just the second, routes to
            // BUS2 only. BUS3 and BUS4 start off.
            this._BUS1 = (this.Channel == 0) ? (byte)1 : (byte)0;
            this._BUS2 = (this.Channel == 0) ? (byte)0 : (byte)1;
            this._BUS3 = 0;
            this._BUS4 = 0;
            // SetData does not raise SendFlag; ClearData sets it itself after calling this method.
            this._dicMatrixItemDataObj[BusKind.Bus1].SetData(this._BUS1);
            this._dicMatrixItemDataObj[BusKind.Bus2].SetData(this._BUS2);
            this._dicMatrixItemDataObj[BusKind.Bus3].SetData(this._BUS3);
            this._dicMatrixItemDataObj[BusKind.Bus4].SetData(this._BUS4);
            this.NotifyClearParamDataPropertyChanged();
        }

        /// <summary>
        /// データ初期化された際のコールバックメソッドを引数にマルチキャストデリゲートに通知する
        /// </summary>
        public override void NotifyClearParamDataPropertyChanged()
        {
        }

        /// <summary>
        /// コピーしたデータをインスタンスに貼りつけるメソッド
        /// </summary>
        /// <param name="objSrcData">MatrixIRecOutChDataObjのインスタンス</param>
        public void PasteData(MatrixRecOutChDataObj objSrcData)
        {
            // Values come from the source's bus objects, not its _BUS copies, so toggles made on
            // the source since its last write are included.
            this._BUS1 = objSrcData.GetMatrixItemDataObj(BusKind.Bus1).GetData();
            this._BUS2 = objSrcData.GetMatrixItemDataObj(BusKind.Bus2).GetData();
            this._BUS3 = objSrcData.GetMatrixItemDataObj(BusKind.Bus3).GetData();
            this._BUS4 = objSrcData.GetMatrixItemDataObj(BusKind.Bus4).GetData();
            this._dicMatrixItemDataObj[BusKind.Bus1].SetData(this._BUS1);
            this._dicMatrixItemDataObj[BusKind.Bus2].SetData(this._BUS2);
            this._dicMatrixItemDataObj[BusKind.Bus3].SetData(this._BUS3);
            this._dicMatrixItemDataObj[BusKind.Bus4].SetData(this._BUS4);
            this.NotifyClearParamDataPropertyChanged();
            // Set once after all four buses change, rather than once per bus as IsOn would.
            this.SendFlag = true;
        }

        /// <summary>
        /// ペーストメソッド
        /// </summary>
        /// <param name="objClipBoardData">ペーストデータ</param>
        public void PasteData(object objClipBoardData)
        {
            // A protected channel ignores the paste, and clipboard data of any other type is
            // ignored.
            if (this.IsProtected) { return; }
            MatrixRecOutChDataObj objSrcData = objClipBoardData as MatrixRecOutChDataObj;
            if (objSrcData != null)
            {
                this.PasteData(objSrcData);
            }
        }

        /// <summary>
        /// パラメータをクリアするメソッド
        /// </summary>
        public void ClearData()
        {
            // A protected channel keeps its routing.
            if (this.IsProtected) { return; }
            this.ClearParamData();
            this.SendFlag = true;
        }

        /// <summary>
        /// Returns false for every data object.
        /// </summary>
        public override bool IsEnablePaste(IDataObject objData)
        {
            return false;
        }
    }
}
