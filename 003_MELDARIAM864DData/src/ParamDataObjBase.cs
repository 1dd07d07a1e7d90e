/*
 * Gives a parameter object its box number, order, and disabled, protection and grouping bytes,
 * plus two signalling flags. Editable property setters raise PropertyChanged and then set
 * SendFlag, which fires SendFlagRaised carrying IsSafeTarget; CreateSendEditData clears the flag
 * again. The query path writes a three-byte header from ChArea, ChNo and the order. ApplyEditData
 * reads the reply, refreshes the disabled and protection bytes and lowers QueryFlag, which fires
 * QueryFlagLowered. The raw setters change either flag without raising any event, and
 * GetEditParamLength gives the edit record size for each box type.
 */
using System;
using System.IO;
using System.ComponentModel;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data{
    [Serializable]
    public abstract class ParamDataObjBase : ErrorCheckDataModelBase, IParamData, IChangeSafeSettableData, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised each time SendFlag is set to true, never when it is cleared.
        /// </summary>
        public event EventHandler<NotifySendQueryFlagRaisedEventArgs> SendFlagRaised;
        /// <summary>
        /// Raised each time QueryFlag is set to false.
        /// </summary>
        public event EventHandler<NotifySendQueryFlagRaisedEventArgs> QueryFlagLowered;


        public abstract int DataAddress { get; }
        public abstract int DataSize { get; }

        public abstract int ChNo { get; }

        public abstract void Read(Stream ms, uint nFileVersion, bool bSafeTarget);
        public abstract void Write(Stream ms);

        public abstract void InitializeParamData();   //プロパティだけを初期状態に変更する
        public abstract void ClearParamData(); 
        public abstract void NotifyClearParamDataPropertyChanged();  //プロパティのPropertyChangedだけ実行する

        /// <summary>
        /// Byte-sized backing values for the properties below; _BOXNO and _ORDEROFBOX have no
        /// setter here, so only this class or derived classes can assign them.
        /// </summary>
        protected ushort _ADDRESS;
        protected byte _BOXNO;
        protected byte _DISABLED;
        protected byte _PROTECTLEVEL;
        protected byte _ORDEROFBOX;
        protected byte _GROUPINGTYPE;
        protected byte _GROUPINGNO;

        private bool _SendFlag;
        private bool _QueryFlag;
        private bool _IsSafeTarget;

        protected ParamDataObjBase()
        {
            // Starts at protection level 0, and the other bytes keep their default of 0.
            this._PROTECTLEVEL = (byte)0;
        }

        /// <summary>
        /// データが属するBOXNOを取得します。
        /// </summary>
        public BOXNO BoxNo
        {
            get { return (BOXNO)_BOXNO; }
        }

        /// <summary>
        /// データが属するChAreaを取得します。
        /// </summary>
        public virtual CHAREA ChArea
        {
            get
            {
                // Groups box types into channel areas; unlisted boxes such as BT_TONE or BT_ATT
                // map to CHAREA.NONE.
                switch (this.BoxNo)
                {
                    case BOXNO.BT_GAIN:
                    case BOXNO.BT_FBS:
                        return CHAREA.MONO_INPUT;

                    case BOXNO.BT_TRIM:
                        return CHAREA.ST_INPUT;

                    case BOXNO.BT_MATRIX_MONO:
                    case BOXNO.BT_AUTOMUTE_MONO:
                        return CHAREA.MO_MATRIX_AUTOMUTE;

                    case BOXNO.BT_MATRIX_ST:
                    case BOXNO.BT_AUTOMUTE_ST:
                        return CHAREA.ST_MATRIX_AUTOMUTE;

                    case BOXNO.BT_PEQ:
                    case BOXNO.BT_ARC:
                        return CHAREA.OUTPUT;

                    case BOXNO.BT_RECOUT_ASSIGN:
                        return CHAREA.RECOUT;

                    default:
                        return CHAREA.NONE;
                }
            }
        }

        public virtual int OffSet
        {
            // Defaults to the order within the box; derived classes may override it.
            get { return Order; }
        }

        /// <summary>
        /// Disable状態を設定／取得します。DISABLEの場合は、リモコンから操作が行われず、
        /// 画面での操作もできません。
        /// </summary>
        public virtual bool IsDisabled
        {
            get { return Convert.ToBoolean(_DISABLED); }
            set
            {
                // Stored as 1 or 0. Every assignment notifies listeners and raises the send flag,
                // even when the value is unchanged.
                _DISABLED = Convert.ToByte(value);
                OnNotifyPropertyChanged("IsDisabled");

                this.SendFlag = true;
            }
        }

        /// <summary>
        /// プロテクトレベル。プロテクトレベルによる表示は画面に任せている。
        /// プロテクト設定不可で変更するのはリモコン以外不可能なので、こちらで画面の値を判断して設定値を変更
        /// しに行く必要はない。
        /// </summary>
        public virtual ProtectionLevel ProtectionLevel
        {
            get { return (ProtectionLevel)_PROTECTLEVEL; }
            set
            {
                _PROTECTLEVEL = (byte)value;
                OnNotifyPropertyChanged("ProtectionLevel");
                // IsProtected is notified as well because it is derived from this level.
                OnNotifyPropertyChanged("IsProtected");
                this.SendFlag = true;
            }
        }

        /// <summary>
        /// 保護されている場合はTrueを返却する。
        /// </summary>
        public virtual bool IsProtected
        {
            get
            {
                // True only when this object's level is above the current logon level in
                // DataDynamic; an equal level does not protect.
                return this.ProtectionLevel >  DataDynamic.UserLogonLevel  ? true : false;
            }
        }

        /// <summary>
        /// Boxに対するOrderNo。リスト内のORDERNOをインデックスに使って、ロードバスを読み出しに行く
        /// </summary>
        public int Order
        {
            get { return _ORDEROFBOX; }
        }

        /// <summary>
        /// グルーピング機能のグループ番号
        /// </summary>
        public virtual int GroupingNo
        {
            get { return Convert.ToInt32(_GROUPINGNO); }
            set
            {
                // Stored as a single byte, and each assignment raises the send flag.
                _GROUPINGNO = (byte)value;
                OnNotifyPropertyChanged("GroupingNo");
                this.SendFlag = true;
            }
        }


        /// <summary>
        /// DataHandlerレイヤーが、ウィンドウ側に送信を促すためのフラグ。
        /// フラグを立てると変更通知が行われる。
        /// </summary>
        public bool SendFlag
        {
            get { return _SendFlag; }
            set
            {
                _SendFlag = value;
                // Only a rising flag fires the event, and the argument tells listeners whether
                // this object belongs to the safe data set.
                if (_SendFlag && SendFlagRaised != null)
                {
                    SendFlagRaised(this, new NotifySendQueryFlagRaisedEventArgs(this.IsSafeTarget));
                }
            }
        }

        /// <summary>
        /// 問い合わせ中を示すフラグ。
        /// フラグを下ろすと変更通知が行われる。
        /// </summary>
        public bool QueryFlag
        {
            get { return _QueryFlag; }
            set
            {
                _QueryFlag = value;
                // Only lowering the flag fires the event, and ApplyEditData lowers it when a reply
                // is applied.
                if (!_QueryFlag && QueryFlagLowered != null)
                {
                    QueryFlagLowered(this, new NotifySendQueryFlagRaisedEventArgs(this.IsSafeTarget));
                }
            }
        }

        public bool QueryRawFlag
        {
            set
            {
                // Changes the flag without raising QueryFlagLowered.
                _QueryFlag = value;
            }
        }

        public bool SendRawFlag
        {
            set
            {
                // Changes the flag without raising SendFlagRaised.
                _SendFlag = value;
            }
        }

        /// <summary>
        /// SafeDataかMainDataかの判別フラグ
        /// </summary>
        public bool IsSafeTarget
        {
            get { return this._IsSafeTarget; }
            set
            {
                this._IsSafeTarget = value;
                OnNotifyPropertyChanged("IsSafeTarget");
            }
        }

        #region NotifyPropertyChanged
        public virtual void CreateSendEditData(BinaryWriter bw)
        {
            // The base version writes nothing and only clears SendFlag, which raises no event.
            this.SendFlag = false;
        }

        public virtual int GetEditParamLength()
        {
            return GetEditParamLength(this.BoxNo);
        }

        public virtual void CreateQueryEditData(BinaryWriter bw)
        {
            // Writes three bytes: the channel area, the channel number and the order within the
            // box.
            bw.Write(Convert.ToByte(this.ChArea));
            bw.Write(Convert.ToByte(this.ChNo));
            bw.Write(_ORDEROFBOX);
        }

        public virtual void ApplyEditData(byte[] aryData)
        {
            // Reads byte 3 as the disabled flag and byte 4 as the protection level, so the array
            // needs at least five bytes. Unlike the setters, this does not set SendFlag.
            _DISABLED = aryData[3];
            _PROTECTLEVEL = aryData[4];

            OnNotifyPropertyChanged("IsDisabled");
            OnNotifyPropertyChanged("ProtectionLevel");
            OnNotifyPropertyChanged("IsProtected");

            this.QueryFlag = false;
        }

        public void NotifyInitializeParamDataPropertyChanged()
        {
            // Raises PropertyChanged for the base properties without changing their values.
            OnNotifyPropertyChanged("IsDisabled");
            OnNotifyPropertyChanged("ProtectionLevel");
            OnNotifyPropertyChanged("IsProtected");
            OnNotifyPropertyChanged("GroupingNo");
        }
        #endregion

        public static int GetEditParamLength(BOXNO nBoxNo)
        {
            // Box types not listed return 0.
            switch (nBoxNo)
            {
                case BOXNO.BT_GAIN:
                    return 12;

                case BOXNO.BT_IN_FADER:
                case BOXNO.BT_IN_PCVOL:
                case BOXNO.BT_IN_EXTVOL:
                case BOXNO.BT_OUT_FADER:
                case BOXNO.BT_OUT_PCVOL:
                case BOXNO.BT_OUT_EXTVOL:
                case BOXNO.BT_RECOUT_FRONTVOL:
                case BOXNO.BT_RECOUT_PCVOL:
                case BOXNO.BT_RECOUT_EXTVOL:
                    return 11;

                case BOXNO.BT_TRIM:
                    return 13;

                case BOXNO.BT_TONE:
                case BOXNO.BT_PEQ:
                    return 15;

                case BOXNO.BT_ARC:
                    // Evaluates to 23 bytes.
                    return 1 + 12 + 10;

                case BOXNO.BT_FBS:
                    return 15;

                case BOXNO.BT_MATRIX_MONO:      //地味にサイズが違うのは理由がある。
                    return 9;                   // MATRIX_MONOのプロテクト変更通知を行うのが、MATRIX_ST
                // のエディット端子であるためだけに
                // サイズが違う。

                case BOXNO.BT_MATRIX_ST:
                    return 10;

                case BOXNO.BT_AUTOMUTE_MONO:
                    return 6;

                case BOXNO.BT_AUTOMUTE_ST:
                    return 17;

                case BOXNO.BT_RECOUT_ASSIGN:
                    return 9;
                case BOXNO.BT_ATT:
                    return 8;
                default:
                    return 0;
            }
        }
    }
}
