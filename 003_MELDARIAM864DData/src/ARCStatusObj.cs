/*
 * Holds the ARC status and ARC error of one channel as properties that raise change notifications,
 * and converts them to and from raw bytes. CreateQueryStatusDataArray builds the request for the
 * channel number fixed at construction. ApplyStatusData decodes the reply into Status and Error,
 * and ResetStatusData sets both back to Idle and None.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// ARCステータスオブジェクトのクラス
    /// </summary>
    public class ARCStatusObj : DataModelBase, IDynamicData
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="nChNo">チャンネル番号</param>
        public ARCStatusObj(int nChNo)
        {
            try
            {
                ChNo = nChNo;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// チャンネル番号
        /// </summary>
        public int ChNo { get; private set; }

        private ARC_STATUS _Status;
        /// <summary>
        /// ARCステータス取得
        /// </summary>
        public ARC_STATUS Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
                OnNotifyPropertyChanged("Status");
            }
        }

        private ARC_ERROR _Error;
        /// <summary>
        /// ARCエラーステータス取得
        /// </summary>
        public ARC_ERROR Error
        {
            get
            {
                return _Error;
            }
            set
            {
                _Error = value;
                OnNotifyPropertyChanged("Error");
            }
        }

        /// <summary>
        /// ARCステータス取得クエリ取得
        /// </summary>
        /// <returns>ARCステータス取得クエリ</returns>
        public byte[] CreateQueryStatusDataArray()
        {
            // The request is three bytes with the channel number in the middle byte.
            // Convert.ToByte throws OverflowException for a ChNo outside 0–255.
            return new byte[] { 
                0x03,
                Convert.ToByte(ChNo),
                0x00
            };
        }

        /// <summary>
        /// ARCステータス取得返答データを適用する
        /// </summary>
        public void ApplyStatusData(byte[] aryData)
        {
            // Byte 3 is read as the status and byte 4 as the error, so the reply must be at least
            // five bytes long. The enum casts accept any byte value, whether or not it has a named
            // member.
            Status = (ARC_STATUS)aryData[3];

            Error = (ARC_ERROR)aryData[4];
        }

        /// <summary>
        /// ARCステータス取得返答データを初期化する
        /// </summary>
        public void ResetStatusData()
        {
            // Both setters raise a notification, so a reset refreshes bound views in the same way
            // an applied reply does.
            Status = ARC_STATUS.Idle;

            Error = ARC_ERROR.None;
        }
    }
}
