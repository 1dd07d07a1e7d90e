/*
 * Holds the primary preset reference as a 32-bit value with change notification. Only its lowest
 * byte goes out to the device and comes back from it, as a single one-byte packet. Pasting copies
 * from another instance of the same type, and cloning builds an independent copy.
 */
using System;
using System.Text;
using System.Collections.Generic;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{

    /// <summary>
    /// プライマリ基準設定
    /// </summary>
    public class PrimaryPresetReferenceDataObj : DataModelBase,IConfigDialogData, ICloneable
    {
        /// <summary> コンストラクタ </summary>
        public PrimaryPresetReferenceDataObj()
        {
            try
            {
                // Assigns through the property, so construction raises a PrimaryReference
                // notification.
                PrimaryReference = 0;
            }
            catch (Exception exp)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }
        /// <summary> コピーコンストラクタ</summary>
        private PrimaryPresetReferenceDataObj(PrimaryPresetReferenceDataObj org)
        {
            try
            {
                PrimaryReference = org.PrimaryReference;
            }
            catch (Exception exp)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }

        /// <summary> プライマリリファレンス </summary>
        private UInt32 _PRIMARY_REFERENCE;
        public UInt32 PrimaryReference
        {
            get { return _PRIMARY_REFERENCE; }
            set
            {
                _PRIMARY_REFERENCE = value;
                OnNotifyPropertyChanged("PrimaryReference");
            }
        }

        #region コンフィグパラメータをセットする
        /// <summary> コンフィグパラメータをセットする </summary>
        /// <param name="unReference"> Reference </param>
        public void SetData(UInt32 unReference)
        {
            // Behaves like the property setter and always notifies, even when the value is
            // unchanged.
            _PRIMARY_REFERENCE = unReference;
            OnNotifyPropertyChanged("PrimaryReference");
            return;
        }
        #endregion コンフィグパラメータをセットする

        #region コンフィグパラメータを取得する
        /// <summary> コンフィグパラメータを取得する </summary>
        /// <returns> Reference </returns>
        public UInt32 GetData()
        {
            return _PRIMARY_REFERENCE;
        }
        #endregion コンフィグパラメータを取得する

        #region Send 情報の作成
        /// <summary> SendPacketで送信する情報を作成 </summary>
        /// <returns>パラメータパケットのリスト</returns>
        public List<byte[]> CreateSendEditData()
        {
            // パケットはひとつ。
            List<byte[]> objPacketsList = new List<byte[]>();

            // uintをbyte[]に変換
            byte[] aryTmpPref = BitConverter.GetBytes(_PRIMARY_REFERENCE);

            // reference は下位に入っている
            int nDataSize = sizeof(byte) * 1;
            // A single byte is sent, so only values 0–255 survive. On little-endian machines,
            // index 0 below is the least significant byte: for example, 258 (0x102) sends 2.
            byte[] aryTmp = new byte[nDataSize];

            // １個だけ下位byteを貼り付ける
            aryTmp[0] = aryTmpPref[0];

            // packetデータに追加
            objPacketsList.Add(aryTmp);

            return objPacketsList;
        }
        #endregion Send 情報の作成
        #region Receive 情報の設定
        /// <summary> 受け取った情報によりパラメータを設定する </summary>
        /// <param name="data">受信データ byte配列型</param>
        public void ApplyEditData(List<byte[]> data)
        {
            // Byte配列から型を変換しデータを取り出す
            // まずパケット配列をとり出し
            byte[] aryData = data[0];
            // Reads byte 0 of the first packet, so the result is 0–255. An empty list or empty
            // packet throws.
            UInt32 unData = Convert.ToUInt32(aryData[0]);

            SetData(unData);
        }
        #endregion Receive 情報の設定

        #region 情報の貼り付けを行う
        /// <summary> 情報の貼り付けを行う </summary>
        public void PasteAllParameters(IConfigDialogData objConfigData)
        {
            if (objConfigData is PrimaryPresetReferenceDataObj)
            {
                // Goes through the property, so pasting notifies; any other data type is ignored.
                PrimaryReference = (objConfigData as PrimaryPresetReferenceDataObj).PrimaryReference;
            }
        }
        #endregion 情報の貼り付けを行う


        #region クローンを作成する
        /// <summary> クローンを作成する </summary>
        public object Clone()
        {
            return new PrimaryPresetReferenceDataObj(this);
        }
        #endregion クローンを作成する

    }
}
