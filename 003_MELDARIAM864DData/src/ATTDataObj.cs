/*
 * Holds the attenuation level of one channel's ATT box and moves it between a 12-byte file record,
 * edit and query packets for the device, and the clipboard. The constructor calls
 * InitializeParamData, which resets the header fields and then ClearParamData, so a new object
 * starts at level 0. User edits go through Level, IncLevel, DecLevel or PasteData; each clamps the
 * value with ValidateLevelValue and sets SendFlag. File loads and received packets write the field
 * directly.
 */
using System;
using System.ComponentModel;
using System.IO;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    [Serializable]
    public class ATTDataObj : SPDataObjBase, IBoxDataObjBase, INotifyPropertyChanged, ICopyPasteData
    {
        /// <summary>コンストラクタ</summary>
        /// <param name="entBox"></param>
        public ATTDataObj(BoxEntity entBox)
            : base(entBox)
        {
            try
            {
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
        /// オーバーライドしてATTに対応。
        /// </summary>
        public override int DataAddress
        {
            // Records sit DataSize bytes apart from the box's top address, so channel 3 is at top
            // + 12 * 3 = top + 36.
            get { return DataParam.GetBoxDataParamTopDataAddress(ChKind, BoxNo) + DataSize * Channel; }
        }

        /// <summary>
        /// データ長。
        /// オーバーライドでATTに対応。
        /// </summary>
        public override int DataSize
        {
            // Matches what Read consumes: 2 bytes of address, 6 header bytes and a 4-byte Int32
            // level, 12 in all.
            get { return 12; }
        }


        #endregion

        /// <summary>
        /// ゲイン
        /// </summary>
        private int _ATT;

        /// <summary>
        /// The setter clamps, stores, notifies and sets SendFlag on every assignment, even an
        /// unchanged one. It discards the correction message.
        /// </summary>
        public int Level
        {
            get { return _ATT; }
            set
            {
                int nValue;
                // チェック＆補正
                ValidateLevelValue(value, out nValue, (ChKind==ChKind.RecOutput));

                _ATT = nValue;
                OnNotifyPropertyChanged("Level");

                SendFlag = true;
            }
        }

        /// <summary>
        /// Clamps nValue to -42..0, or to -36..0 when bRecOut is true. It returns a message only
        /// when it clamped, otherwise null. For example, -48 with bRecOut false gives
        /// nValidateValue -42 and the message "-42に補正します"; 5 gives 0; -20 is kept and returns null.
        /// </summary>
        public static string ValidateLevelValue(int nValue, out int nValidateValue, bool bRecOut)
        {
            nValidateValue = nValue;
            const int MAX_PLAY = 0;
            int MIN_REC = bRecOut ? -36 : -42;

            if (MIN_REC > nValue)
            {
                nValidateValue = MIN_REC;
                return MIN_REC.ToString() + "に補正します";
            }

            if (MAX_PLAY < nValue)
            {
                nValidateValue = MAX_PLAY;
                return MAX_PLAY.ToString() + "に補正します";
            }

            return null;
        }

        public void IncLevel()
        {
            // Steps by 6 through the Level setter, so the result is clamped: from -3 the step to 3
            // is stored as 0.
            Level += 6;
        }

        public void DecLevel()
        {
            Level -= 6;
        }

        /// <summary>
        /// データの読み込み。
        /// SPDataObjBaseデータ格納アドレス。
        /// オーバーライドしてATTに対応。
        /// </summary>
        /// <param name="ms">読み込み元のストリーム。</param>
        /// <param name="nFileVersion">読み込みファイルのバージョン。互換性のチェックに使われる。</param>
        public override void Read(Stream ms, uint nFileVersion,bool bSafeTarget)
        {
            // The fields are read in the same order Write emits them. The level is stored as read
            // and is not passed through ValidateLevelValue.
            BinaryReader br = new BinaryReader(ms);

            _ADDRESS = br.ReadUInt16();
            _BOXNO = br.ReadByte();
            _DISABLED = br.ReadByte();
            _PROTECTLEVEL = br.ReadByte();
            _ORDEROFBOX = br.ReadByte();
            _GROUPINGTYPE = br.ReadByte();
            _GROUPINGNO = br.ReadByte();

            _ATT = br.ReadInt32();

            NotifyInitializeParamDataPropertyChanged();
            NotifyClearParamDataPropertyChanged();
        }

        /// <summary>
        /// データの保存。
        /// SPDataObjBaseデータ格納アドレス。
        /// オーバーライドしてATTに対応。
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

            bw.Write(_ATT);
        }

        /// <summary>
        /// 同期データの作成
        /// SPDataObjBase同期データ長対応
        /// オーバーライドしてATTに対応。
        /// クラス差額に同期データを作成。
        /// </summary>
        /// <param name="bw">同期データを作成する</param>
        public override void CreateSendEditData(BinaryWriter bw)
        {
            // Packet layout, which ApplyEditData reads back by index: 0 ChArea, 1 ChNo, 2 zero, 3
            // disabled, 4 protect level, 5 grouping type, 6 grouping number, 7 level as a signed
            // byte. The base class then appends its part.
            bw.Write(Convert.ToByte(ChArea));
            bw.Write(Convert.ToByte(ChNo));
            bw.BaseStream.WriteByte(0); // 0
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_GROUPINGTYPE);
            bw.Write(_GROUPINGNO);

            // Convert.ToSByte throws OverflowException outside -128..127; a value set through
            // Level stays within -42..0.
            bw.Write(Convert.ToSByte(_ATT));

            base.CreateSendEditData(bw);
        }

        /// <summary>
        /// 問い合わせデータの作成
        /// SPDataObjBase問い合わせデータ長対応
        /// オーバーライドしてATTに対応。
        /// </summary>
        /// <param name="bw"></param>
        public override void CreateQueryEditData(BinaryWriter bw)
        {
            bw.Write(Convert.ToByte(ChArea));
            bw.Write(Convert.ToByte(ChNo));
            bw.BaseStream.WriteByte(0); // 0
        }

        /// <summary>
        /// 受信データの反映
        /// ILockData受信データ長対応
        /// オーバーライドしてATTに対応。
        /// </summary>
        /// <param name="aryData"></param>
        public override void ApplyEditData(byte[] aryData)
        {
            _GROUPINGTYPE = aryData[5];
            _GROUPINGNO = aryData[6];
            OnNotifyPropertyChanged("GroupingNo");

            // The byte is reinterpreted as signed, so 0xDC (220) becomes -36. Writing _ATT instead
            // of Level skips clamping and leaves SendFlag untouched.
            Byte byGain = aryData[7];
            SByte sbyGain = (SByte)byGain;
            _ATT = sbyGain;

            NotifyClearParamDataPropertyChanged();
            
            base.ApplyEditData(aryData);
        }
        #region IBoxDataObjBase

        /// <summary>
        /// その他のデータの初期化。
        /// SPDataObjBase初期化メソッド。
        /// オーバーライドしてATTに対応。
        /// </summary>
        public override void InitializeParamData()
        {
            // Header fields are reset before ClearParamData, so both groups of notifications are
            // raised. The address is derived from BoxNo, ChKind and Channel.
            _BOXNO = Convert.ToByte(BOXNO.BT_ATT);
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
            _ATT = 0;

            NotifyClearParamDataPropertyChanged();
        }

        public override void NotifyClearParamDataPropertyChanged()
        {
            OnNotifyPropertyChanged("Level");
        }
        #endregion

        public void PasteData(object objClipBoardData)
        {
            // Paste does nothing on a protected box, and an object that is not an ATTDataObj is
            // ignored.
            if (IsProtected) { return; }

            ATTDataObj srcDataObj = objClipBoardData as ATTDataObj;
            if (srcDataObj != null)
            {
                int nValidatedData;
                // The source level is clamped to this channel's range, so -42 pasted into a
                // RecOutput channel becomes -36.
                ValidateLevelValue(srcDataObj._ATT, out nValidatedData, (ChKind == ChKind.RecOutput)); // 検証

                _ATT = nValidatedData;
                NotifyClearParamDataPropertyChanged();
                SendFlag = true;
            }
        }

        /// <summary>
        /// クラスコピーペースト時の、クリア操作
        /// ICopyPasteData
        /// </summary>
        public void ClearData()
        {
            // Resets the level to 0 and marks it for sending, unless the box is protected.
            if (IsProtected) { return; }

            ClearParamData();
            SendFlag = true;
        }
    }
}
