/*
 * Holds a box's lock settings as one 32-bit word. Each of eleven flag bits, when set to 1, means
 * that function is unlocked, and each function is exposed as a bool Is...Locked property. The
 * properties read and write single bits through IsLocked and SetLock. SetData replaces the whole
 * word and raises change notification for all eleven properties. The word is exchanged with the
 * device through CreateSendEditData and ApplyEditData, copied from another instance by
 * PasteAllParameters, and duplicated by Clone.
 */
using System;
using System.Collections.Generic;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// LOCK/OFF情報
    /// </summary>
    public class LockConfigDataObj : DataModelBase, IConfigDialogData, ICloneable
    {
        /// <summary>
        /// Bit positions within _LOCKOFF. Only the low eleven bits are defined, so every flag fits
        /// in the two bytes that CreateSendEditData sends.
        /// </summary>
        [Flags]
        private enum LockOffConfigFlags : int
        {
            PresetLoad  = 0x00000001,
            PresetStore = 0x00000002,
            LowCut      = 0x00000004,
            FBS         = 0x00000008,
            Mono        = 0x00000010,
            Tone        = 0x00000020,
            GainTrim    = 0x00000040,
            ARC         = 0x00000080,
            RecOut      = 0x00000100,
            Assign      = 0x00000200,
            Fader       = 0x00000400,
        }

        /// <summary>
        /// ロック情報変数
        /// </summary>
        private UInt32 _LOCKOFF;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LockConfigDataObj()
        {
            // Zero clears every bit, so a new instance reports all eleven functions as locked.
            try
            {
                // ロック情報を初期化
                _LOCKOFF = (UInt32)0x00000000;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="org">コピー元インスタンス</param>
        private LockConfigDataObj(LockConfigDataObj org)
        {
            try
            {
                // Only the flag word is copied. Notifications are then raised for every property,
                // so anything bound to the copy reads the copied state.
                this._LOCKOFF = org._LOCKOFF;

                NotifyAllPropertyChanged();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region ロックフラグプロパティ:値変更チェック無し
        /// <summary>
        /// プリセットロードロック状態
        /// </summary>
        public bool IsPresetLoadLocked
        {
            get { return IsLocked(LockOffConfigFlags.PresetLoad); }
            set { SetLock(LockOffConfigFlags.PresetLoad, value); OnNotifyPropertyChanged("IsPresetLoadLocked"); }
        }

        /// <summary>
        /// プリセットストアロック状態
        /// </summary>
        public bool IsPresetStoreLocked
        {
            get { return IsLocked(LockOffConfigFlags.PresetStore); }
            set { SetLock(LockOffConfigFlags.PresetStore, value); OnNotifyPropertyChanged("IsPresetStoreLocked"); }
        }

        /// <summary>
        /// ロウカットロック状態
        /// </summary>
        public bool IsLowCutLocked
        {
            get { return IsLocked(LockOffConfigFlags.LowCut); }
            set { SetLock(LockOffConfigFlags.LowCut, value); OnNotifyPropertyChanged("IsLowCutLocked"); }
        }

        /// <summary>
        /// FBSロック状態
        /// </summary>
        public bool IsFBSLocked
        {
            get { return IsLocked(LockOffConfigFlags.FBS); }
            set { SetLock(LockOffConfigFlags.FBS, value); OnNotifyPropertyChanged("IsFBSLocked"); }
        }

        /// <summary>
        /// モノロック状態
        /// </summary>
        public bool IsMonoLocked
        {
            get { return IsLocked(LockOffConfigFlags.Mono); }
            set { SetLock(LockOffConfigFlags.Mono, value); OnNotifyPropertyChanged("IsMonoLocked"); }
        }

        /// <summary>
        /// トーンロック状態
        /// </summary>
        public bool IsToneLocked
        {
            get { return IsLocked(LockOffConfigFlags.Tone); }
            set { SetLock(LockOffConfigFlags.Tone, value); OnNotifyPropertyChanged("IsToneLocked"); }
        }

        /// <summary>
        /// ゲイントリムロック状態
        /// </summary>
        public bool IsGainTrimLocked
        {
            get { return IsLocked(LockOffConfigFlags.GainTrim); }
            set { SetLock(LockOffConfigFlags.GainTrim, value); OnNotifyPropertyChanged("IsGainTrimLocked"); }
        }

        /// <summary>
        /// ARCロック状態
        /// </summary>
        public bool IsARCLocked
        {
            get { return IsLocked(LockOffConfigFlags.ARC); }
            set { SetLock(LockOffConfigFlags.ARC, value); OnNotifyPropertyChanged("IsARCLocked"); }
        }

        /// <summary>
        /// REC OUTロック状態
        /// </summary>
        public bool IsRecOutLocked
        {
            get { return IsLocked(LockOffConfigFlags.RecOut); }
            set { SetLock(LockOffConfigFlags.RecOut, value); OnNotifyPropertyChanged("IsRecOutLocked"); }
        }

        /// <summary>
        /// アサインロック状態
        /// </summary>
        public bool IsAssignLocked
        {
            get { return IsLocked(LockOffConfigFlags.Assign); }
            set { SetLock(LockOffConfigFlags.Assign, value); OnNotifyPropertyChanged("IsAssignLocked"); }
        }

        /// <summary>
        /// ファーダーロック状態
        /// </summary>
        public bool IsFaderLocked
        {
            get { return IsLocked(LockOffConfigFlags.Fader); }
            set { SetLock(LockOffConfigFlags.Fader, value); OnNotifyPropertyChanged("IsFaderLocked"); }
        }
        #endregion

        /// <summary>
        /// フラグよりロック情報取得
        /// </summary>
        /// <param name="nFlag">ロックフラグ</param>
        /// <returns>true:Locked false:Free</returns>
        private bool IsLocked(LockOffConfigFlags nFlag)
        {
            // The logic is inverted: a set bit means unlocked, so HasFlag returning true yields
            // false. Example: with _LOCKOFF = 0x00000005, PresetLoad and LowCut report unlocked
            // and the other nine report locked.
            if (((LockOffConfigFlags)_LOCKOFF).HasFlag(nFlag) == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// フラグよりロック情報設定
        /// </summary>
        /// <param name="nFlag">ロックフラグ</param>
        /// <param name="bLocked">ロック状態</param>
        private void SetLock(LockOffConfigFlags nFlag, bool bLocked)
        {
            // Unlocking sets the flag bit and locking clears it, and other bits are untouched.
            // Example: locking LowCut on 0x00000005 gives 0x00000001.
            if (bLocked == false)
            {
                _LOCKOFF |= (UInt32)nFlag;
            }
            else
            {
                _LOCKOFF &= ~((UInt32)nFlag);
            }
        }

        #region PropertyChanged通知用処理

        /// <summary>
        /// ロック情報全体のPropertyChangedを通知
        /// </summary>
        private void NotifyAllPropertyChanged()
        {
            OnNotifyPropertyChanged("IsPresetLoadLocked");
            OnNotifyPropertyChanged("IsPresetStoreLocked");
            OnNotifyPropertyChanged("IsLowCutLocked");
            OnNotifyPropertyChanged("IsFBSLocked");
            OnNotifyPropertyChanged("IsMonoLocked");
            OnNotifyPropertyChanged("IsToneLocked");
            OnNotifyPropertyChanged("IsGainTrimLocked");
            OnNotifyPropertyChanged("IsARCLocked");
            OnNotifyPropertyChanged("IsRecOutLocked");
            OnNotifyPropertyChanged("IsAssignLocked");
            OnNotifyPropertyChanged("IsFaderLocked");
        }
        #endregion

        #region データ設定・取得
        /// <summary>
        /// Accepts any 32-bit value, including bits above the eleven defined flags. Those bits are
        /// stored and returned by GetData but are never shown through a property.
        /// </summary>
        public void SetData(UInt32 infoLock)
        {
            _LOCKOFF = infoLock;
            NotifyAllPropertyChanged();
        }

        public UInt32 GetData()
        {
            // Convert.ToUInt32 of a UInt32 returns the same value.
            return Convert.ToUInt32(_LOCKOFF);
        }
        #endregion

        #region IConfigDialogData メンバ
        /// <summary>
        /// 送信用データ作成
        /// </summary>
        /// <returns>送信命令リスト</returns>
        public List<Byte[]> CreateSendEditData()
        {
            // The list always holds exactly one two-byte entry.
            List<Byte[]> sendCmdList = new List<Byte[]>();

            // ロック情報
            Byte[] data = BitConverter.GetBytes(_LOCKOFF);
            Byte[] prm = new Byte[2];
            // On a little-endian host data[1] and data[0] are the low two bytes of _LOCKOFF, sent
            // most significant first; the upper 16 bits are not sent.
            prm[0] = data[1];
            prm[1] = data[0];
            // Example: _LOCKOFF = 0x00000401 is sent as {0x04, 0x01}.
            sendCmdList.Add(prm);

            return sendCmdList;
        }

        /// <summary>
        /// 受信データ処理
        /// </summary>
        /// <param name="data">受信データ</param>
        public void ApplyEditData(List<Byte[]> data)
        {
            // Only the first array in the list is read, and its bytes are treated as big-endian.
            Byte[] recvData = data[0];

            // リトルエンディアンなら逆順に処理
            if (BitConverter.IsLittleEndian)
            {
                // Reverses the caller's array in place. Example: received {0x00, 0x00, 0x04, 0x01}
                // becomes {0x01, 0x04, 0x00, 0x00}, which ToUInt32 reads as 0x00000401, unlocking
                // PresetLoad and Fader.
                Array.Reverse(recvData);
            }

            // ToUInt32 reads four bytes starting at index 0, so the received array needs at least
            // four bytes.
            _LOCKOFF = BitConverter.ToUInt32(recvData, 0);

            // Stores the same value again; the call is there for its notification of all eleven
            // properties.
            SetData(_LOCKOFF);
        }

        /// <summary>
        /// ペーストデータ処理
        /// </summary>
        /// <param name="objConfigData">IConfigDataのデータ</param>
        public void PasteAllParameters(IConfigDialogData objConfigData)
        {
            // Input of any other type, including null, leaves this instance unchanged.
            if (objConfigData is LockConfigDataObj)
            {
                _LOCKOFF = (objConfigData as LockConfigDataObj)._LOCKOFF;

                SetData(_LOCKOFF);
            }
        }

        /// <summary>
        /// クローン作成
        /// </summary>
        /// <returns>クローンオブジェクト</returns>
        public Object Clone()
        {
            // The private copy constructor gives a separate instance with the same flag word, so
            // later changes to either one do not affect the other.
            return new LockConfigDataObj(this);
        }
        #endregion
    }
}
