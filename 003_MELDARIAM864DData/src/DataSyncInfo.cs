/*
 * Tracks one sync item's local and unit-side timestamps for transfer checks and stages a 4096-byte
 * data block. Timestamps are file-time values held in DataStatic.TimeStampData (local) and
 * DataDynamic.TimeStampData (unit). LocalDate and UnitDate turn them into local DateTime values
 * for display, using MinValue and MaxValue where there is no date to show. IsDifferent compares
 * the stored stamps to decide whether the item differs between the two sides. Received data is
 * staged with SetDataToBuffer and LocalTimeStampBuffer. SetData then writes the buffer to
 * DataStatic for the eight Static items or to DataParam otherwise, records the buffered stamp, and
 * ClearBuffer resets the staging state.
 */
using System;
using System.Linq;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// FTPのデータ転送確認用情報
    /// </summary>
    /// <remarks>日時等の情報は表示の際に時差を計算するため、内部にUTCで保持する。</remarks>
    public class DataSyncInfo : MVVMHelper.DataModelBase
    {
        #region 定数

        /// <summary>
        /// Sentinel stamp value: where a stamp equals it, the dates below report DateTime.MaxValue
        /// and IsDifferent falls back to counters.
        /// </summary>
        private const long FILETIME_UNIT = -1;

        #endregion

        #region 構築

        public DataSyncInfo(SyncItem item)
        {
            SynItem = item;
        }

        #endregion

        #region プロパティ

        public SyncItem SynItem { get; private set; }


        //表示用


        private CONNECTSTATUS _status;

        public CONNECTSTATUS Status
        {
            get
            {
                return _status;
            }
            set
            {
                // UnitDate is notified too, because it returns MinValue while Status is
                // DISCONNECT.
                _status = value;
                OnNotifyPropertyChanged("Status");
                OnNotifyPropertyChanged("UnitDate");
            }
        }

        private DIRECTION _direction;

        public DIRECTION Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                _direction = value;
                OnNotifyPropertyChanged("Direction");
            }
        }

        public long LocalTimeStamp
        {
            get
            {
                // A buffered stamp of 0 means nothing is staged, so the stored local stamp is
                // used; any non-zero buffered value takes precedence.
                if (this.LocalTimeStampBuffer == 0)
                {
                    return DataStatic.TimeStampData.GetTimeStamp((int)SynItem);
                }
                else
                {
                    return this.LocalTimeStampBuffer;
                }
            }
        }

        public long RemoteTimeStamp
        {
            get
            {
                return DataDynamic.TimeStampData.GetTimeStamp((int)SynItem);
            }
            set
            {
                DataDynamic.TimeStampData.SetTimeStamp(value, (int)SynItem);
                this.OnNotifyPropertyChanged("UnitDate");
            }
        }

        public DateTime LocalDate
        {
            get
            {
                if ((int)SynItem == (int)SyncItem.MainUnit)
                {
                    return DateTime.MinValue;
                }
                var lTimeStamp = LocalTimeStamp;

                if (lTimeStamp != FILETIME_UNIT)
                {
                    // FromFileTimeUtc throws ArgumentOutOfRangeException for other negative values
                    // or values beyond its range, and this getter does not catch it.
                    return DateTime.FromFileTimeUtc(lTimeStamp).ToLocalTime();
                }
                else
                {
                    return DateTime.MaxValue;
                }
            }
        }

        public DateTime UnitDate
        {
            get
            {
                if ((int)SynItem == (int)SyncItem.MainUnit)
                {
                    return DateTime.MinValue;
                }
                else if ((int)Status == (int)CONNECTSTATUS.DISCONNECT)
                {
                    return DateTime.MinValue;
                }

                //転送先から取得
                var lTimeStamp = RemoteTimeStamp;
                DateTime dtTimeStamp;
                if (lTimeStamp != FILETIME_UNIT)
                {
                    // If the stamp cannot be converted, the value passed through
                    // EndianHelper.Change is tried; if that also fails, MinValue is returned.
                    try
                    {
                        var dtUTCTimeStamp = DateTime.FromFileTimeUtc(lTimeStamp);
                        dtTimeStamp = dtUTCTimeStamp.ToLocalTime();
                    }
                    catch
                    {
                        try
                        {
                            dtTimeStamp = DateTime.FromFileTimeUtc(EndianHelper.Change(lTimeStamp)).ToLocalTime();
                        }
                        catch
                        {
                            return DateTime.MinValue;
                        }
                    }
                }
                else
                {
                    return DateTime.MaxValue;
                }
                return dtTimeStamp;
            }
            set
            {
                // ToFileTimeUtc converts a Local-kind DateTime to UTC first, so the stored stamp
                // stays in UTC as the class remarks require.
                this.RemoteTimeStamp = value.ToFileTimeUtc();
                OnNotifyPropertyChanged("UnitDate");
            }
        }

        public string RemoteFileName
        {
            get
            {
                // The number is the item's offset from Static1 or Preset1 plus one, padded to two
                // digits; an item two past Static1 gives static03.dat.
                if (IsStatic)
                {
                    //static00.dat
                    return String.Format("static{0:D2}.dat", (int)SynItem - (int)SyncItem.Static1 + 1);
                }
                else
                {
                    //preset00.dat
                    return String.Format("preset{0:D2}.dat", (int)SynItem - (int)SyncItem.Preset1 + 1);
                }
            }
        }


        //処理用

        private bool IsStatic
        {
            get
            {
                switch (this.SynItem)
                {
                    case SyncItem.Static1:
                    case SyncItem.Static2:
                    case SyncItem.Static3:
                    case SyncItem.Static4:
                    case SyncItem.Static5:
                    case SyncItem.Static6:
                    case SyncItem.Static7:
                    case SyncItem.Static8:
                        return true;
                    default:
                        break;
                }
                return false;
            }
        }

        private long _LocalTimeStampBuffer;
        public long LocalTimeStampBuffer
        {
            get
            {
                return _LocalTimeStampBuffer;
            }
            set
            {
                _LocalTimeStampBuffer = value;
                OnNotifyPropertyChanged("LocalDate");
            }
        }

        private Byte[] _FTPBuffer = new Byte[4096];
        public Byte[] FTPBuffer
        {
            get
            {
                return _FTPBuffer;
            }
        }

        #endregion

        #region データ入出力制御

        public bool IsDifferent()
        {
            // This compares the stored stamps, not LocalTimeStampBuffer. When only one side is the
            // sentinel the stamps differ, so the item counts as different.
            long lLocalTimeStamp = DataStatic.TimeStampData.GetTimeStamp((int)SynItem);
            long lRemoteTimeStamp = DataDynamic.TimeStampData.GetTimeStamp((int)SynItem);
            if (lLocalTimeStamp == FILETIME_UNIT && lRemoteTimeStamp == FILETIME_UNIT)
            {
                // 外部同期が失敗しているので、カウンタで比較
                long lLocalTimeCounter = DataStatic.TimeStampData.GetCounter((int)SynItem);
                long lRemoteTimeCounter = DataDynamic.TimeStampData.GetCounter((int)SynItem);
                return !(lLocalTimeCounter == lRemoteTimeCounter);
            }

            return (!(lLocalTimeStamp == lRemoteTimeStamp));
        }

        public void SetDataToBuffer(Byte[] data)
        {
            // Exactly 4096 bytes are copied: a shorter array makes Array.Copy throw
            // ArgumentException, and bytes past 4096 are ignored.
            Array.Copy(data, this._FTPBuffer, 4096);
        }

        public void SetData()
        {
            //DataStatic Or DataParam
            if (this.IsStatic)
            {
                DataStatic.Instance.SetStaticData(_FTPBuffer, (int)this.SynItem);
            }
            else
            {
                DataParam.Instance.SetStaticData(_FTPBuffer, (int)this.SynItem);
            }
            // The stored stamp comes from LocalTimeStampBuffer, so that buffer must be set before
            // calling; if it is still 0, the stored stamp becomes 0.
            DataStatic.TimeStampData.SetTimeStamp(this._LocalTimeStampBuffer, (int)this.SynItem);

            this.OnNotifyPropertyChanged("LocalDate");
        }

        public Byte[] GetData()
        {
            //DataStatic Or DataParam
            if (this.IsStatic)
            {
                return DataStatic.Instance.GetStaticData((int)this.SynItem);
            }
            return DataParam.Instance.GetStaticData((int)this.SynItem);
        }

        public void ClearBuffer()
        {
            // A new zeroed array replaces the old one, so a reference taken earlier from FTPBuffer
            // keeps the old contents. The stamp field is reset directly, so no LocalDate
            // notification is raised.
            _FTPBuffer = Enumerable.Repeat((Byte)0, 4096).ToArray();
            _LocalTimeStampBuffer = 0;
        }

        #endregion

    }
}
