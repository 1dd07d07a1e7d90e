/*
 * Models one stereo matrix channel. It adds a mono/stereo flag to the mono matrix data and keeps
 * bus 1 and bus 2 identical while the flag is off. It does this both by mirroring every bus 1 or
 * bus 2 item change and by syncing the buses whenever the flag changes outside initialization. The
 * class serializes a 16-byte record to streams and builds device edit and query packets, applying
 * replies at fixed byte offsets. Loading and initialization call IsMonoChanged(true), which only
 * raises the stereo event. User changes, clearing and pasting pass false, which syncs the buses
 * and also raises the channel event.
 */
using System;
using System.IO;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// マトリックスのステレオチャンネルのデータオブジェクトクラス
    /// </summary>
    [Serializable]
    public class MatrixStereoChDataObj : MatrixMonoChDataObj ,IMatrixChDataObj,IChangeSafeSettableData, System.ComponentModel.INotifyPropertyChanged
    {
        #region パラメータデータ項目用フィールド
        /// <summary> モノ/ステレオ </summary>
        private UInt32 _MONOMIX_ON;
        #endregion パラメータデータ項目用フィールド


        #region IChangeSafeSettableData メンバ
        /// <summary> SAFE解除時のマトリックースのボリューム処理で使用 </summary>
        [field: NonSerialized]
        public event EventHandler<NotifyMatrixStereoIsMonoChangedEventArgs> NotifyMatrixStereoIsMonoChanged;
        /// <summary> マトリックスの上下とモノラルを同期する事を通知 </summary>
        [field: NonSerialized]
        public event EventHandler<MatrixIsMonoChangedEventArgs> NotifyMatrixIsMonoChanged;
        #endregion IChangeSafeSettableData メンバ

        #region コンストラクタ

        /// <summary>
        /// マトリックスのステレオチャンネルのデータオブジェクト生成
        /// </summary>
        /// <param name="entBox">
        ///	ボックス情報
        ///		使用するボックス情報は ST MATRIX(マトリックス BUS データグループ)
        /// </param>
        public MatrixStereoChDataObj(BoxEntity entBox)
            : base(entBox)
        {
            // バストグル時
            MatrixItemDataObj nBus1Data = GetMatrixItemDataObj(BusKind.Bus1);
            MatrixItemDataObj nBus2Data = GetMatrixItemDataObj(BusKind.Bus2);
            // Both upper and lower bus items feed the same mirroring handler, so a change to
            // either one is copied to the other.
            nBus1Data.MatrixItemParameterChanged += new EventHandler(objBusData_MatrixItemParameterChanged);
            nBus2Data.MatrixItemParameterChanged += new EventHandler(objBusData_MatrixItemParameterChanged);            
        }
        #endregion コンストラクタ


        #region プロパティ

        #region DataSize
        /// <summary>バイト数(IOWriteStatus用 各オブジェクトで設定すること)</summary>
        public override int DataSize
        {
            // Matches the record Write emits: 2 bytes of address, 6 single bytes, 4 bus bytes and
            // 4 bytes of mono flag, 16 in total.
            get { return 16; }
        }
        #endregion

        #region ChArea
        public override CHAREA ChArea
        {
            get { return CHAREA.ST_MATRIX_AUTOMUTE; }
        }
        #endregion ChArea

        #region モノラル/ステレオ
        /// <summary> モノラル/ステレオ </summary>
        public Boolean IsMono
        {
            get { return Convert.ToBoolean(_MONOMIX_ON); }
            set
            {
                // There is no equality check, so setting the same value still marks the channel
                // for sending and re-runs the sync.
                _MONOMIX_ON = Convert.ToUInt32(value);

                OnNotifyPropertyChanged("IsMono");

                SendFlag = true;

                // ボリュームの同期処理を行う
                IsMonoChanged(false);
            }
        }
        #endregion モノラル/ステレオ

        #endregion プロパティ


        #region メソッド

        #region Busの位置データを入替える

        #region マトリックスデータのハンドラ
        /// <summary> マトリックスデータハンドラメソッド
        /// 
        ///  入力(バス1-4)、出力(バス1-4)のデータの が変更された時に呼び出される
        /// 
        ///  "MONOMIX ON"がオフの時入力(バス1-4)は出力(バス1-4)と 交換しなければならない
        /// </summary>
        /// <param name="sender">"MatrixRowDataObj"</param>
        /// <param name="e">Empty</param>
        void objBusData_MatrixItemParameterChanged(object sender, EventArgs e)
        {
            try
            {
                #region MonoMixがOnのとき

                // ボリュームの同期処理を行う 
                if (!IsMono)
                {
                    // A sender that is not a matrix item is ignored, and then SendFlag stays
                    // unchanged.
                    MatrixItemDataObj objChangedItem = sender as MatrixItemDataObj;
                    MatrixItemDataObj objTargetItem = null;

                    #region 上側を呼んだ時のミラーリング
                    if (objChangedItem != null)
                    {
                        // Upper Lowerをカブセさせる
                        if (objChangedItem.ItemEntity.BusKind == BusKind.Bus1)
                        {
                            objTargetItem = GetMatrixItemDataObj(BusKind.Bus2);
                        }
                        else
                        {
                            objTargetItem = GetMatrixItemDataObj(BusKind.Bus1);
                        }

                        if (objTargetItem != null)
                        {
                            // The other bus item gets the changed value, and the matching master
                            // field below is updated as well. Both buses then carry the same level
                            // in the items and in the data that gets written.
                            objTargetItem.SetData(objChangedItem.GetData());

                            // ずれた カブセの値をMasterDataに代入
                            if (objTargetItem.ItemEntity.BusKind == BusKind.Bus1)
                            {
                                _BUS1 = objChangedItem.GetData();
                            }
                            else
                            {
                                _BUS2 = objChangedItem.GetData();
                            }
                        }

                        SendFlag = true;
                    }
                    #endregion
                }
                #endregion MonoMixがOnのとき
            }
            catch (Exception exp)
            {
                // Errors are logged and swallowed so that one failed mirror does not break the
                // change that triggered it.
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);
            }
        }

        #endregion

        #region マトリックス Stereo モノラル/ステレオ変更
        /// <summary>マトリックスの上下とモノラルのを同期する </summary>
        /// <param name="bInitialize"> Read時にtrueがセットされるので同期な条件分岐    Falseになっている時はユーザによるモノラルステレオのOn Off時の条件分岐を抜ける</param>
        private void IsMonoChanged(Boolean bInitialize)
        {
            if (NotifyMatrixStereoIsMonoChanged != null)
            {
                // Raised on every call, including initialization and loads.
                NotifyMatrixStereoIsMonoChanged(this, new NotifyMatrixStereoIsMonoChangedEventArgs(IsMono));
            }

            // SAFE 機能が開始されたらしないFLAG処理として使用する
            if (!bInitialize)
            {
                // ステレオ-> モノラルにした時にバス1 バス2の設定値が違う場合おいてはバス1の値をバス2に代入する
                if (!IsMono)
                {
                    // MonoMix On時のカブセデータ同期

                    MatrixItemDataObj objBus1 = GetMatrixItemDataObj(BusKind.Bus1);
                    MatrixItemDataObj objBus2 = GetMatrixItemDataObj(BusKind.Bus2);

                    MatrixItemDataObj objSrcData = null;
                    MatrixItemDataObj objDstData = null;

                    // Bus 1 is the source unless bus 1 is off and bus 2 is on. For example, bus 1
                    // off and bus 2 on copies bus 2 to bus 1; both on or both off copies bus 1 to
                    // bus 2.
                    if (objBus1.IsOn || !objBus2.IsOn)
                    {
                        objSrcData = objBus1;
                        objDstData = objBus2;
                    }
                    else
                    {
                        objSrcData = objBus2;
                        objDstData = objBus1;
                    }

                    if (objSrcData != null && objDstData != null)
                    {
                        // ずれた カブセの値をMasterDataに代入
                        objDstData.SetData(objSrcData.GetData());

                        // The destination's master field takes the source value, so the written
                        // record matches the items.
                        if (objDstData.ItemEntity.BusKind == BusKind.Bus1)
                        {
                            _BUS1 = objSrcData.GetData();
                        }
                        else
                        {
                            _BUS2 = objSrcData.GetData();
                        }
                    }
                }

                // Raised only outside initialization, so loads and replies do not report a mono
                // change to listeners.
                if (NotifyMatrixIsMonoChanged != null)
                {
                    NotifyMatrixIsMonoChanged(this, new MatrixIsMonoChangedEventArgs(Channel, IsMono));
                }
            }
        }

        #endregion マトリックス Stereo モノラル/ステレオ変更
        #endregion Busの位置データを入替える

        #region ストリームからパラメータを読み込む
        /// <summary> ストリームからパラメータを読み込む </summary>
        public override void Read(Stream ms, UInt32 nFileVersion, Boolean bSafeTarget)
        {
            // セーフメモリ内容か
            IsSafeTarget = bSafeTarget;

            BinaryReader br = new BinaryReader(ms);

            // ST用でつかっていないアドレス読み飛ばし
            if (IsSafeTarget)
            {
                // Consumes the full 16-byte record without storing it, so the stream stays aligned
                // for the next record while the current values are kept.
                br.ReadUInt16(); // _ADDRESS
                br.ReadByte(); // _BOXNO 
                br.ReadByte(); // _DISABLED 
                br.ReadByte(); // _PROTECTLEVEL 
                br.ReadByte(); // _ORDEROFBOX 
                br.ReadByte(); // _GROUPINGTYPE 
                br.ReadByte(); // _GROUPINGNO 
                br.ReadSByte(); // _BUS1 
                br.ReadSByte(); // _BUS2 
                br.ReadSByte(); // _BUS3 
                br.ReadSByte(); // _BUS4 
                br.ReadUInt32(); // _MONOMIX_ON
            }
            else
            {

                // The order must match Write exactly. After loading, the bus values are pushed
                // into the item objects so bound views reflect them.
                _ADDRESS = br.ReadUInt16();
                _BOXNO = br.ReadByte();
                _DISABLED = br.ReadByte();
                _PROTECTLEVEL = br.ReadByte();
                _ORDEROFBOX = br.ReadByte();
                _GROUPINGTYPE = br.ReadByte();
                _GROUPINGNO = br.ReadByte();
                _BUS1 = br.ReadSByte();
                _BUS2 = br.ReadSByte();
                _BUS3 = br.ReadSByte();
                _BUS4 = br.ReadSByte();

                // アイテムにセットする
                _dicMatrixItemDataObj[BusKind.Bus1].SetData(_BUS1);
                _dicMatrixItemDataObj[BusKind.Bus2].SetData(_BUS2);
                _dicMatrixItemDataObj[BusKind.Bus3].SetData(_BUS3);
                _dicMatrixItemDataObj[BusKind.Bus4].SetData(_BUS4);

                _MONOMIX_ON = br.ReadUInt32();

                // The notifications come before the sync call; Read passes true, so the buses are
                // not overwritten on load.
                NotifyInitializeParamDataPropertyChanged();
                NotifyClearParamDataPropertyChanged();

                // ボリュームの同期処理を行う
                IsMonoChanged(true);
            }
        }
        #endregion ストリームからパラメータを読み込む

        #region ストリームにパラメータを書き込む
        /// <summary> ストリームにパラメータを書き込む </summary>
        public override void Write(Stream ms)
        {
            // Writes the same 16-byte layout that Read consumes and DataSize reports.
            BinaryWriter bw = new BinaryWriter(ms);

            bw.Write(_ADDRESS);
            bw.Write(_BOXNO);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_ORDEROFBOX);
            bw.Write(_GROUPINGTYPE);
            bw.Write(_GROUPINGNO);
            bw.Write(_BUS1);
            bw.Write(_BUS2);
            bw.Write(_BUS3);
            bw.Write(_BUS4);
            bw.Write(_MONOMIX_ON);
        }
        #endregion ストリームにパラメータを書き込む

        #region 変更データを作成する
        /// <summary> 変更データを作成する </summary>
        public override void CreateSendEditData(BinaryWriter bw)
        {
            // 表 3- 28 ( 3 - 46 ページ参照)
            bw.BaseStream.WriteByte(0x05);
            // The packet is a 3-byte header of 0x05, channel number and 0, then disabled,
            // protection, four bus bytes and the mono flag: 10 bytes. Converting a channel number
            // above 255 throws.
            bw.Write(Convert.ToByte(ChNo));
            bw.BaseStream.WriteByte(0x00);

            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_BUS1);
            bw.Write(_BUS2);
            bw.Write(_BUS3);
            bw.Write(_BUS4);
            bw.Write(Convert.ToByte(_MONOMIX_ON));

            // Cleared once the packet is built, so the channel is not queued again until something
            // changes.
            SendFlag = false;

            return;
        }
        #endregion 変更データを作成する

        #region 要求データを作成する
        /// <summary> 要求データを作成する </summary>
        public override void CreateQueryEditData(BinaryWriter bw)
        {
            // A query is only the 3-byte header; the reply is decoded by ApplyEditData.
            bw.BaseStream.WriteByte(0x05);
            bw.Write(Convert.ToByte(ChNo));
            bw.BaseStream.WriteByte(0x00);               

            return;
        }
        #endregion 要求データを作成する

        #region 要求データを適用する
        /// <summary> 要求データを適用する </summary>
        public override void ApplyEditData(byte[] aryData)
        {
            // The offsets follow the edit packet layout, so the reply must hold at least 10 bytes.
            // Bus bytes are reinterpreted as signed, so 0xFF becomes -1.
            _DISABLED        = aryData[3];
            _PROTECTLEVEL    = aryData[4];
            OnNotifyPropertyChanged("IsDisabled");
            OnNotifyPropertyChanged("ProtectionLevel");
            OnNotifyPropertyChanged("IsProtected");
            
            _BUS1 = (SByte)aryData[5];
            _BUS2 = (SByte)aryData[6];
            _BUS3 = (SByte)aryData[7];
            _BUS4 = (SByte)aryData[8];

            // アイテムにセットする
            _dicMatrixItemDataObj[BusKind.Bus1].SetData(_BUS1);
            _dicMatrixItemDataObj[BusKind.Bus2].SetData(_BUS2);
            _dicMatrixItemDataObj[BusKind.Bus3].SetData(_BUS3);
            _dicMatrixItemDataObj[BusKind.Bus4].SetData(_BUS4);

            // Any nonzero byte reads as mono through IsMono.
            _MONOMIX_ON = aryData[9];

            NotifyClearParamDataPropertyChanged();

            // ボリュームの同期処理を行う
            IsMonoChanged(true);

            // Marks the query as answered.
            QueryFlag = false;

            return;
        }
        #endregion 要求データを適用する

        #region パラメータデータを初期化する
        /// <summary>パラメータデータを初期化する</summary>
        public override void InitializeParamData()
        {
            base.InitializeParamData();

            // The address call below takes BoxNo, so the box number is assigned first.
            _BOXNO = Convert.ToByte(BOXNO.BT_MATRIX_ST);

            // アドレス計算 -- アドレス計算には boxnoとボックスグループ番号(ch)配置順の参照が必要
            _ADDRESS = Convert.ToUInt16(DataParam.GetBoxAddress(BoxNo, ChKind, Channel, 0));
            // Zero means IsMono is false after initialization.
            _MONOMIX_ON = 0;

            NotifyClearParamDataPropertyChanged();

            // ボリュームの同期処理を行う
            IsMonoChanged(true);
        }
        #endregion パラメータデータを初期化する

        #region ClearData
        /// <summary>ClearInfoで指示された項目の初期化</summary>
        public override void ClearParamData()
        {
            base.ClearParamData();

            // Passing false afterward syncs bus 1 and bus 2 and raises both events, unlike
            // initialization.
            _MONOMIX_ON = 0;

            NotifyClearParamDataPropertyChanged();

            // ボリュームの同期処理を行う
            IsMonoChanged(false);
        }
        #endregion ClearData

        /// <summary> ClearInfoで指示された項目をDataContextに通知(子クラスで実装させる) </summary>
        public override void NotifyClearParamDataPropertyChanged()
        {
            // Only IsMono is notified here; PasteData calls the base version separately to cover
            // the inherited properties.
            OnNotifyPropertyChanged("IsMono");

        }

        #region パラメータをコピーする
        /// <summary> パラメータをコピーする </summary>
        public void PasteData(MatrixStereoChDataObj objSrcData)
        {
            // Copies bus levels and the mono flag from the source and pushes the levels into the
            // items. When the pasted flag is off, the sync below may then copy one bus over the
            // other.
            _BUS1 = objSrcData._BUS1;
            _BUS2 = objSrcData._BUS2;
            _BUS3 = objSrcData._BUS3;
            _BUS4 = objSrcData._BUS4;

            // アイテムにセットする
            _dicMatrixItemDataObj[BusKind.Bus1].SetData(_BUS1);
            _dicMatrixItemDataObj[BusKind.Bus2].SetData(_BUS2);
            _dicMatrixItemDataObj[BusKind.Bus3].SetData(_BUS3);
            _dicMatrixItemDataObj[BusKind.Bus4].SetData(_BUS4);

            _MONOMIX_ON = objSrcData._MONOMIX_ON;

            // 通知必要
            base.NotifyClearParamDataPropertyChanged();
            NotifyClearParamDataPropertyChanged();

            // ボリュームの同期処理を行う
            IsMonoChanged(false);

            SendFlag = true;
        }
        #endregion パラメータをコピーする
        #endregion メソッド
    }
}
