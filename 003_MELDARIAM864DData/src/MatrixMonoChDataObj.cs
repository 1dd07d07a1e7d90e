/*
 * Holds one mono channel's row of a matrix box as a 12-byte record: the common box header fields
 * plus four signed bus values. Each bus has a MatrixItemDataObj built with a callback that writes
 * an edited value back into the matching _BUSn field and raises SendFlag. Values arrive through
 * Read from a stream, ApplyEditData from queried data, the initialize and clear methods and
 * PasteData; each of these sets the _BUSn fields first and then pushes them to the items with
 * SetData. Write emits fields in the order Read consumes them, and CreateSendEditData and
 * CreateQueryEditData build the transfer messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// マトリックスモノラルデータオブジェクト
    /// </summary>
    [Serializable]
    public class MatrixMonoChDataObj : SPDataObjBase, IBoxDataObjBase, IMatrixChDataObj, IChangeSafeSettableData, INotifyPropertyChanged, ICopyPasteData
    {
        #region 変数定義

        //DataParam.fhが変更された場合には確認すること

        protected sbyte _BUS1;
        /// <summary>
        /// _BUS1 to _BUS4 each hold one signed byte for one bus; initialization and clearing both
        /// set them to -128.
        /// </summary>
        protected sbyte _BUS2;
        protected sbyte _BUS3;
        protected sbyte _BUS4;
        /// <summary>
        /// Maps each bus to its item; the constructor fills it with Bus1 to Bus4 and nothing else
        /// adds entries.
        /// </summary>
        protected Dictionary<BusKind,MatrixItemDataObj> _dicMatrixItemDataObj = new Dictionary<BusKind,MatrixItemDataObj>();

        #endregion

        #region 構築/破棄

        //-----------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entBox">BOX定義</param>
        public MatrixMonoChDataObj(BoxEntity entBox)
            : base(entBox)
        {
            //データ変更通知

            Action<sbyte> dlgBusChanged = null;

            // One delegate per bus is built by reassigning the same variable; each lambda writes a
            // different field, so every item gets its own callback.
            dlgBusChanged = (sbyte sbBUS) =>
                {
                    _BUS1 = sbBUS;
                    // Every edit made through an item raises SendFlag as well as storing the
                    // value.
                    SendFlag = true;
                };

            Action<sbyte> dlgBus1Changed = dlgBusChanged;

            dlgBusChanged = (sbyte sbBUS) =>
                {
                    _BUS2 = sbBUS;
                    SendFlag = true;
                };

            Action<sbyte> dlgBus2Changed = dlgBusChanged;

            dlgBusChanged = (sbyte sbBUS) =>
                {
                    _BUS3 = sbBUS;
                    SendFlag = true;
                };

            Action<sbyte> dlgBus3Changed = dlgBusChanged;

            dlgBusChanged = (sbyte sbBUS) =>
                {
                    _BUS4 = sbBUS;
                    SendFlag = true;
                };

            Action<sbyte> dlgBus4Changed = dlgBusChanged;

            // Each item starts from the current field value; InitializeParamData below then sets
            // all four buses to -128 and pushes that value to the items.
            _dicMatrixItemDataObj.Add(BusKind.Bus1, new MatrixItemDataObj(new MatrixItemEntity(ChInfo, BusKind.Bus1), _BUS1, dlgBus1Changed));
            _dicMatrixItemDataObj.Add(BusKind.Bus2, new MatrixItemDataObj(new MatrixItemEntity(ChInfo, BusKind.Bus2), _BUS2, dlgBus2Changed));
            _dicMatrixItemDataObj.Add(BusKind.Bus3, new MatrixItemDataObj(new MatrixItemEntity(ChInfo, BusKind.Bus3), _BUS3, dlgBus3Changed));
            _dicMatrixItemDataObj.Add(BusKind.Bus4, new MatrixItemDataObj(new MatrixItemEntity(ChInfo, BusKind.Bus4), _BUS4, dlgBus4Changed));

            //初期化

            InitializeParamData();
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// アドレス(byte offset)
        /// </summary>
        public override int DataAddress
        {
            get
            {
                // Records sit back to back at 12 bytes each: the address is the box's top address
                // plus 12 times the channel, so channel 3 starts 36 bytes after the top.
                return DataParam.GetBoxDataParamTopDataAddress(ChKind, BoxNo) + DataSize * Channel;
            }
        }

        //-----------
        /// <summary>
        /// データサイズ(byte size)
        /// </summary>
        public override int DataSize
        {
            get
            {
                return 12;
            }
        }

        //-----------
        /// <summary>
        /// マスター変更エリア
        /// </summary>
        public override CHAREA ChArea
        {
            get
            {
                return CHAREA.MO_MATRIX_AUTOMUTE;
            }
        }

        //-----------
        /// <summary>
        /// オフセット(転送データ)
        /// </summary>
        public override int OffSet
        {
            get
            {
                return 0;
            }
        }

        #endregion

        #region IBoxDataObjBase プロパティ

        //-----------
        /// <summary>
        /// プロテクトレベル
        /// </summary>
        public override ProtectionLevel ProtectionLevel
        {
            get
            {
                return base.ProtectionLevel;
            }
            set
            {
                // The callback runs only on a real change, so setting the same level again does
                // nothing, and the owning box's write-back to every channel does not repeat.
                if (ProtectionLevel != value)
                {
                    base.ProtectionLevel = value;

                    if (NotifyProtectedAction != null)
                    {
                        NotifyProtectedAction(ProtectionLevel);
                    }
                }
            }
        }

        #endregion

        #region IMatarixChDataObj プロパティ

        /// <summary>
        /// Set by the owning box so that a protection change on this channel spreads to the other
        /// channels; when null, no one is told.
        /// </summary>
        public Action<ProtectionLevel> NotifyProtectedAction
        {
            get;
            set;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// マトリックスアイテムデータオブジェクトを取得します
        /// </summary>
        /// <param name="nBusKind">バス部分</param>
        /// <returns>マトリックスアイテムデータオブジェクト</returns>
        public MatrixItemDataObj GetMatrixItemDataObj(BusKind nBusKind)
        {
            // Returns null for any bus without an item; only Bus1 to Bus4 are present.
            if (_dicMatrixItemDataObj.ContainsKey(nBusKind))
            {
                return _dicMatrixItemDataObj[nBusKind];
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region 仮想メソッド

        //-----------
        /// <summary>
        /// 読み込み
        /// </summary>
        /// <param name="ms">ストリーム</param>
        /// <param name="nFileVersion">ファイルバージョン</param>
        /// <param name="bSafeTarget">セーフ表示対象</param>
        public override void Read(Stream ms, uint nFileVersion, bool bSafeTarget)
        {
            IsSafeTarget = bSafeTarget;

            BinaryReader br = new BinaryReader(ms);

            // For a safe-display target the 12 bytes are read and discarded, so the stream still
            // moves past the record while all current values stay as they are.
            if (IsSafeTarget)
            {
                br.ReadUInt16();//0:2
                br.ReadByte();//2:3
                br.ReadByte();//3:4
                br.ReadByte();//4:5
                br.ReadByte();//5:6
                br.ReadByte();//6:7
                br.ReadByte();//7:8
                br.ReadSByte();//8:9
                br.ReadSByte();//9:10
                br.ReadSByte();//10:11
                br.ReadSByte();//11:12
            }
            else
            {
                // The offset comments give the record layout; Write emits the same fields in the
                // same order, so both methods must change together.
                _ADDRESS = br.ReadUInt16();//0:2
                _BOXNO = br.ReadByte();//2:3
                _DISABLED = br.ReadByte();//3:4
                _PROTECTLEVEL = br.ReadByte();//4:5
                _ORDEROFBOX = br.ReadByte();//5:6
                _GROUPINGTYPE = br.ReadByte();//6:7
                _GROUPINGNO = br.ReadByte();//7:8
                _BUS1 = br.ReadSByte();//8:9
                _BUS2 = br.ReadSByte();//9:10
                _BUS3 = br.ReadSByte();//10:11
                _BUS4 = br.ReadSByte();//11:12

                // Items are updated only after every field is read, so they show the loaded
                // values.
                _dicMatrixItemDataObj[BusKind.Bus1].SetData(_BUS1);
                _dicMatrixItemDataObj[BusKind.Bus2].SetData(_BUS2);
                _dicMatrixItemDataObj[BusKind.Bus3].SetData(_BUS3);
                _dicMatrixItemDataObj[BusKind.Bus4].SetData(_BUS4);

                // The clear notification is empty in this class, so only the header notification
                // has an effect here.
                NotifyInitializeParamDataPropertyChanged();
                NotifyClearParamDataPropertyChanged();
            }
        }

        //-----------
        /// <summary>
        /// 書き込み
        /// </summary>
        /// <param name="ms">ストリーム</param>
        public override void Write(Stream ms)
        {
            // Field order mirrors Read exactly: the header fields first, then the four bus values.
            BinaryWriter br = new BinaryWriter(ms);

            br.Write(_ADDRESS);
            br.Write(_BOXNO);
            br.Write(_DISABLED);
            br.Write(_PROTECTLEVEL);
            br.Write(_ORDEROFBOX);
            br.Write(_GROUPINGTYPE);
            br.Write(_GROUPINGNO);
            br.Write(_BUS1);
            br.Write(_BUS2);
            br.Write(_BUS3);
            br.Write(_BUS4);
        }

        //-----------
        /// <summary>
        /// 転送用編集データの作成
        /// </summary>
        public override void CreateSendEditData(BinaryWriter bw)
        {
            // Message header: byte 0x04, the channel number as one byte and a zero byte;
            // CreateQueryEditData writes the same three bytes.
            bw.BaseStream.WriteByte(0x04);
            // Convert.ToByte throws OverflowException when ChNo is outside 0 to 255.
            bw.Write(Convert.ToByte(ChNo));
            bw.BaseStream.WriteByte(0);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_BUS1);
            bw.Write(_BUS2);
            bw.Write(_BUS3);
            bw.Write(_BUS4);

            // The base class appends its own part after the four bus bytes.
            base.CreateSendEditData(bw);
        }

        //-----------
        /// <summary>
        /// 問い合わせ用編集データの作成
        /// </summary>
        public override void CreateQueryEditData(BinaryWriter bw)
        {
            bw.BaseStream.WriteByte(0x04);
            bw.Write(Convert.ToByte(ChNo));
            bw.BaseStream.WriteByte(0);
        }

        //-----------
        /// <summary>
        /// 問い合わせ値の反映処理
        /// </summary>
        /// <param name="aryData">編集データ</param>
        public override void ApplyEditData(Byte[] aryData)
        {
            // The bus values are taken from indexes 5 to 8, and the whole array is then passed on
            // to the base class.
            _BUS1 = (sbyte)aryData[5];
            _BUS2 = (sbyte)aryData[6];
            _BUS3 = (sbyte)aryData[7];
            _BUS4 = (sbyte)aryData[8];

            _dicMatrixItemDataObj[BusKind.Bus1].SetData(_BUS1);
            _dicMatrixItemDataObj[BusKind.Bus2].SetData(_BUS2);
            _dicMatrixItemDataObj[BusKind.Bus3].SetData(_BUS3);
            _dicMatrixItemDataObj[BusKind.Bus4].SetData(_BUS4);

            NotifyClearParamDataPropertyChanged();

            base.ApplyEditData(aryData);
        }

        //-----------
        /// <summary>
        /// 初期化
        /// </summary>
        public override void InitializeParamData()
        {
            //只今の常駐パラメータを初期状態にする

            _BOXNO = Convert.ToByte(BOXNO.BT_MATRIX_MONO);
            // The address is derived from box number, channel kind and channel; Convert.ToUInt16
            // throws if the result falls outside 0 to 65535.
            _ADDRESS = Convert.ToUInt16(DataParam.GetBoxAddress(this.BoxNo, this.ChKind,this.Channel, 0));
            _DISABLED = 0;
            _PROTECTLEVEL = 0;
            _ORDEROFBOX = 0;
            _GROUPINGTYPE = 0;
            _GROUPINGNO = 0;

            NotifyInitializeParamDataPropertyChanged();

            // The items are given the same -128 value, so the record and its items agree.
            _BUS1 = -128;
            _BUS2 = -128;
            _BUS3 = -128;
            _BUS4 = -128;

            _dicMatrixItemDataObj[BusKind.Bus1].SetData(_BUS1);
            _dicMatrixItemDataObj[BusKind.Bus2].SetData(_BUS2);
            _dicMatrixItemDataObj[BusKind.Bus3].SetData(_BUS3);
            _dicMatrixItemDataObj[BusKind.Bus4].SetData(_BUS4);

            NotifyClearParamDataPropertyChanged();
        }

        //-----------
        /// <summary>
        /// パラメータ初期化
        /// </summary>
        public override void ClearParamData()
        {
            // Unlike InitializeParamData, only the bus values are reset; address, box number,
            // protection and the other header fields keep their values.
            _BUS1 = -128;
            _BUS2 = -128;
            _BUS3 = -128;
            _BUS4 = -128;

            _dicMatrixItemDataObj[BusKind.Bus1].SetData(_BUS1);
            _dicMatrixItemDataObj[BusKind.Bus2].SetData(_BUS2);
            _dicMatrixItemDataObj[BusKind.Bus3].SetData(_BUS3);
            _dicMatrixItemDataObj[BusKind.Bus4].SetData(_BUS4);

            NotifyClearParamDataPropertyChanged();
        }

        //-----------
        /// <summary>
        /// パラメータクリアプロパティの変更
        /// </summary>
        public override void NotifyClearParamDataPropertyChanged()
        {
        }

        #endregion

        #region ICopyPasteData メンバ

        //-----------
        /// <summary>
        /// ペースト処理
        /// </summary>
        /// <param name="objSrcData">ペーストソースデータ</param>
        public void PasteData(MatrixMonoChDataObj objSrcData)
        {
            // Copies only the four bus values, leaving the header fields unchanged. No protection
            // check is made here; the object overload and the owning box check protection before
            // calling.
            _BUS1 = objSrcData._BUS1;
            _BUS2 = objSrcData._BUS2;
            _BUS3 = objSrcData._BUS3;
            _BUS4 = objSrcData._BUS4;

            _dicMatrixItemDataObj[BusKind.Bus1].SetData(_BUS1);
            _dicMatrixItemDataObj[BusKind.Bus2].SetData(_BUS2);
            _dicMatrixItemDataObj[BusKind.Bus3].SetData(_BUS3);
            _dicMatrixItemDataObj[BusKind.Bus4].SetData(_BUS4);

            NotifyClearParamDataPropertyChanged();

            // Pasting raises SendFlag, just as an edit through an item does.
            SendFlag = true;
        }

        //-----------
        /// <summary>
        /// ペースト処理(ICopyPasteDataオーバーライド)
        /// </summary>
        /// <param name="objClipBoardData">クリップボードデータ</param>
        public new void PasteData(object objClipBoardData)
        {
            //プロテクトされている場合はペーストさせない
            if (IsProtected)
            {
                return;
            }

            // Clipboard data of any other type is ignored.
            MatrixMonoChDataObj objSrcData = objClipBoardData as MatrixMonoChDataObj;

            if (objSrcData != null)
            {
                PasteData(objSrcData);
            }
        }

        //-----------
        /// <summary>
        /// クリア処理
        /// </summary>
        public virtual void ClearData()
        {
            //プロテクトされている場合はクリアさせない
            if (IsProtected)
            {
                return;
            }

            // Protection is checked before the reset here, whereas ClearParamData resets the bus
            // values unconditionally.
            ClearParamData();

            SendFlag = true;
        }

        #endregion
    }
}
