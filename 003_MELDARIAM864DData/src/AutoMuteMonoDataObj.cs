/*
 * Holds one channel's auto-mute start threshold for a mono box and moves it between the UI, the
 * local data file and the unit. The constructor stores the channel info and order.
 * InitializeParamData then fills the header fields, and ClearParamData sets the default threshold
 * of -40. StartThresh, IncLevel and DecLevel route edits through ValidateStartThreshLevelValue,
 * which clamps to -69..24, and each accepted change raises SendFlag. Read and Write keep a fixed
 * record, while CreateSendEditData, CreateQueryEditData and ApplyEditData build and parse the
 * shorter messages exchanged with the unit.
 */
using System;
using System.Linq;
using System.IO;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    [Serializable]
    public class AutoMuteMonoDataObj : ParamDataObjBase
    {
        #region 構築・破棄

        public AutoMuteMonoDataObj(ChannelInfo nInfo, int nOrder)
        {
            try
            {
                // ChInfo must be set before InitializeParamData runs, because it reads
                // ChInfo.ChKind and ChInfo.Channel to compute the box address.
                ChInfo = nInfo;
                _ORDEROFBOX = Convert.ToByte(nOrder);

                OnNotifyPropertyChanged("Order");
                OnNotifyPropertyChanged("OffSet");

                InitializeParamData();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw (e);
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// チャンネル情報取得
        /// </summary>
        public ChannelInfo ChInfo { get; private set; }

        /// <summary>
        /// ブロック先頭アドレスからのパラメーターデータの開始アドレスを取得(データの配置順序から計算する)
        /// </summary>
        public override int DataAddress
        {
            get
            {
                // Each channel's record sits DataSize bytes after the previous one, so channel 3
                // starts at the box's top address + 36.
                return (DataParam.GetBoxDataParamTopDataAddress(ChInfo.ChKind, BoxNo) + (DataSize * ChInfo.Channel));
            }
        }

        /// <summary>
        /// データサイズを取得
        /// </summary>
        public override int DataSize
        {
            get { return 12; }
        }

        /// <summary>
        /// スナップのときに処理するための識別情報
        /// </summary>
        public override CHAREA ChArea
        {
            get { return CHAREA.MO_MATRIX_AUTOMUTE; }
        }

        public override int ChNo
        {
            get
            {
                return this.ChInfo.ChNo;
            }
        }

        /// <summary>
        /// 転送データのオフセット（送信・問い合わせとも 0。MATRIX モノと同じ）
        /// </summary>
        public override int OffSet
        {
            get { return 0; }
        }

        #endregion

        #region バインド用プロパティ

        private int _THRESHOLD;

        public int StartThresh
        {
            get { return _THRESHOLD; }
            set
            {
                // An unchanged value returns early without notification or SendFlag. The
                // comparison uses the raw input before clamping, so setting 30 while the threshold
                // is already 24 still continues, is clamped back to 24 and raises SendFlag.
                if (_THRESHOLD == value)
                {
                    return;
                }
                int nValidateValue = 0;
                var strMessage = ValidateStartThreshLevelValue(value, out nValidateValue);
                // After this assignment _THRESHOLD always lies within -69..24.
                _THRESHOLD = nValidateValue;

                OnNotifyPropertyChanged("StartThresh");
                SendFlag = true;
            }
        }

        #endregion

        #region 入力検証

        /// <summary>
        /// 引数の値がOK/NGどちらであるかを判定して下記ルールに従い、戻り値の文字列と引数で渡された変数に値を返却する。
        /// </summary>
        /// <param name="nValue">現在の値</param>
        /// <param name="nValidateValue">適切な値の引数</param>
        /// <returns></returns>
        /// <remarks>計算された適切な値と、現在の値を比較して
        /// <para>適切でない場合は、戻り値：メッセージを返し、引数：現在の値から算出した適切な値を返す</para>
        /// <para>適切である場合は、戻り値：空文字を返し、引数：引き渡された現在の値をそのまま返却する</para></remarks>
        public static string ValidateStartThreshLevelValue(int nValue, out int nValidateValue)
        {
            const int TEN_PARCENT = 1;

            const int MAX_THRESH_LEVEL = 24;
            const int MIN_THRESH_LEVEL = -69;

            // With a step of 1 the rounding leaves the value unchanged, so an in-range input comes
            // back as is and null is returned.
            nValidateValue = RoundLevel(nValue, TEN_PARCENT);

            // The range checks test the input, not the rounded value. For example, -75 yields -69
            // with the message "-69に補正します", and 30 yields 24.
            if (nValue < MIN_THRESH_LEVEL)
            {
                nValidateValue = MIN_THRESH_LEVEL;
                return MIN_THRESH_LEVEL.ToString() + "に補正します";
            }

            if (MAX_THRESH_LEVEL < nValue)
            {
                nValidateValue = MAX_THRESH_LEVEL;
                return MAX_THRESH_LEVEL.ToString() + "に補正します";
            }

            return null;
        }

        #endregion

        #region レベルの先頭２桁を抜き出す

        /// <summary>
        /// レベルの先頭がステップとして、正しいかどうかの判定
        /// </summary>
        /// <param name="nLevel"></param>
        /// <param name="nStep"></param>
        /// <returns></returns>
        /// <remarks>表示の際に利用するため、不正な値ではないかを判定して後、切り捨てられた値を返却</remarks>    
        public static int RoundLevel(int nLevel, int nStep)
        {
            // Integer division truncates toward zero, so the remainder keeps the sign of nLevel. A
            // remainder of at least half a step moves the result one step away from zero: with
            // step 5, 7 gives 5, 8 gives 10 and -8 gives -10 (quotient -1, remainder -3). A step
            // of 0 throws DivideByZeroException.
            var nQuotient = nLevel / nStep;     // 商
            var nRemainder = nLevel % nStep;    //余り

            var nResult = nQuotient * nStep;  //結果

            if (Math.Abs(nRemainder) >= nStep / 2.0)
            {
                if (nRemainder > 0)
                {
                    nResult += nStep;
                }
                else if (nRemainder < 0)
                {
                    nResult -= nStep;
                }
            }
            return nResult;
        }

        #endregion

        #region ステップ増減

        public void IncLevel()
        {
            // This goes through the StartThresh setter, so stepping past 24 or below -69 is
            // clamped and SendFlag is raised.
            StartThresh += 1;
        }

        public void DecLevel()
        {
            StartThresh -= 1;
        }

        #endregion

        #region 読み込み・書き込み系

        public override void Read(Stream ms, uint nFileVersion, bool bSafeTarget)
        {
            // Read consumes 12 bytes (a 16-bit address, six single bytes and a 32-bit threshold),
            // which matches DataSize.
            var br = new BinaryReader(ms);

            _ADDRESS = br.ReadUInt16();
            _BOXNO = br.ReadByte();
            _DISABLED = br.ReadByte(); //Undo(読み込み)時にランプ点灯表示対応
            _PROTECTLEVEL = br.ReadByte();
            _ORDEROFBOX = br.ReadByte();
            _GROUPINGTYPE = br.ReadByte();
            _GROUPINGNO = br.ReadByte();
            _THRESHOLD = br.ReadInt32();

            // Both notifications are needed because Read assigns the backing fields directly and
            // bypasses the property setters.
            NotifyInitializeParamDataPropertyChanged();
            NotifyClearParamDataPropertyChanged();
        }

        public override void Write(Stream ms)
        {
            var bw = new BinaryWriter(ms);

            // The field order must match Read exactly, or reading the record back shifts every
            // later field.
            bw.Write(_ADDRESS);
            bw.Write(_BOXNO);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_ORDEROFBOX);
            bw.Write(_GROUPINGTYPE);
            bw.Write(_GROUPINGNO);
            bw.Write(_THRESHOLD);
        }

        public override void CreateSendEditData(BinaryWriter bw)
        {
            //オフセットやBoxNoや↓のIDは機能しない

            bw.BaseStream.WriteByte(4); //M/I{InputAUX}-M.SKN
            // Convert.ToByte throws OverflowException if ChNo is outside 0..255.
            bw.Write(Convert.ToByte(ChNo));
            bw.BaseStream.WriteByte(0);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            // Only the low 8 bits of the threshold are sent. For example, -40 & 0xFF is 216, which
            // ApplyEditData turns back into -40 through its sbyte cast.
            bw.Write(Convert.ToByte(_THRESHOLD & 0xFF));

            base.CreateSendEditData(bw);
        }

        public override void CreateQueryEditData(BinaryWriter bw)
        {
            //オフセットやBoxNoや↓のIDは機能しない

            bw.BaseStream.WriteByte(4); //M/I{InputAUX}-M.SKN
            bw.Write(Convert.ToByte(ChNo));
            bw.BaseStream.WriteByte(0);
        }

        public override void ApplyEditData(byte[] aryData)
        {
            //スレショルド
            var nValue = aryData[5];
            // The sbyte cast restores the sign lost in the one-byte form, so 216 reads back as
            // -40. The value is stored without range checking and without raising SendFlag.
            sbyte nValue1 = (sbyte)nValue;
            _THRESHOLD = nValue1;
            NotifyClearParamDataPropertyChanged();

            base.ApplyEditData(aryData);
        }

        public override void InitializeParamData()
        {
            _BOXNO = Convert.ToByte(BOXNO.BT_AUTOMUTE_MONO);

            _ADDRESS = Convert.ToUInt16(global::MELDARIA.M864D.Data.DataParam.GetBoxAddress(this.BoxNo, this.ChInfo.ChKind, this.ChInfo.Channel, this.Order));
            _DISABLED = 0;
            _PROTECTLEVEL = 0;
            _ORDEROFBOX = Convert.ToByte(Order);
            _GROUPINGTYPE = 0;
            _GROUPINGNO = 0;

            NotifyInitializeParamDataPropertyChanged();

            // Chaining to ClearParamData puts the threshold at its default, so a new object starts
            // at -40.
            ClearParamData();
        }

        public override void ClearParamData()
        {
            // Resetting here does not raise SendFlag; ClearData adds that when the reset should be
            // sent.
            _THRESHOLD = -40;
            NotifyClearParamDataPropertyChanged();
        }

        public override void NotifyClearParamDataPropertyChanged()
        {
            OnNotifyPropertyChanged("StartThresh");
        }

        #endregion

        #region コピー・クリア系

        public void PasteData(AutoMuteMonoDataObj objSrcData)
        {
            // Only the threshold is copied; the address, box and protection fields stay as they
            // are.
            _THRESHOLD = objSrcData._THRESHOLD;
            NotifyClearParamDataPropertyChanged();

            SendFlag = true;
        }

        public void ClearData()
        {
            // A protected object is left unchanged and nothing is marked for sending.
            if (IsProtected)
            {
                return;
            }
            ClearParamData();
            SendFlag = true;
        }

        #endregion
    }
}
