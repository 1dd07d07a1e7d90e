/*
 * Holds one switching source host IP address as a 32-bit value. It converts that value to and from
 * IPAddress for the property, and to and from a four-byte buffer for edit data. The property
 * setter, SetData and ApplyEditData all end in the same field with a SwtchingSourceHost
 * notification. CreateSendEditData and ApplyEditData are the outgoing and incoming sides of that
 * buffer.
 */
namespace MELDARIA.M864D.Data
{
    #region using
    using MVVMHelper;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net;
    using UsabilityHelper;
    using WPFHelper;
    using System.Text;
    using System.Xml.Serialization; 
    #endregion    

    #region SwitchingSourceHostDataObjクラス
    /// <summary>
    /// 入出力切替先ホストデータを扱うクラス
    /// </summary>
    public class SwitchingSourceHostDataObj : DataModelBase, IConfigDialogData,ICloneable
    {
        #region 宣言
        /// <summary>
        /// 切替先ホストのＩＰアドレス
        /// </summary>
        private UInt32 _SWITCHING_SOURCEHOST;
        #endregion

        #region プロパティの宣言と定義

        #region ＩＰアドレス

        #region ＩＰアドレスのプロパティの宣言
        /// <summary>
        /// ＩＰアドレス
        /// </summary>
        public IPAddress SwtchingSourceHost
        {
            get
            {
                // Builds a new IPAddress from the stored value on every read, using
                // IPSettingDataObj's conversion.
                return IPSettingDataObj.UInt32ToIPAddress(this._SWITCHING_SOURCEHOST);
            }
            set
            {
                // The notification string must stay spelled exactly like the property name,
                // SwtchingSourceHost, or listeners bound to that name will not be told.
                this._SWITCHING_SOURCEHOST = IPSettingDataObj.IPAddressToUInt32(value);

                // ＩＰアドレスのプロパティ変更を通知する。
                this.OnNotifyPropertyChanged("SwtchingSourceHost");
            }
        }
        #endregion
        #endregion
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化を行うコンストラクタ。
        /// </summary>
        public SwitchingSourceHostDataObj()
        {
            try
            {
                this.SwtchingSourceHost = IPAddress.Parse("0.0.0.0");
            }
            catch (Exception stEX)
            {
                LoggingHelper.ErrorLog(stEX);
                throw stEX;
            }
        }
        /// <summary>
        /// Cloneメソッドが呼ばれたときにオブジェクトコピーに使用するコンストラクタ
        /// </summary>
        /// <param name="org">元データ</param>
        private SwitchingSourceHostDataObj(SwitchingSourceHostDataObj org)
        {
            try
            {
                // Copies through the property, converting the value to IPAddress and back.
                this.SwtchingSourceHost = org.SwtchingSourceHost;
            }
            catch (Exception stEX)
            {
                LoggingHelper.ErrorLog(stEX);
                throw stEX;
            }
        }
        #endregion

        #region 設定処理
        #region DataObjに対してParameterを流しこむ
        /// <summary>
        /// ＳｗｉｔｃｈｉｎｇＳｏｕｒｃｅＨｏｓｔパラメータをデータオブジェクトに設定する
        /// </summary>
        /// <param name="unHost">ＳｗｉｔｃｈｉｎｇＳｏｕｒｃｅＨｏｓｔ</param>
        public void SetData(UInt32 unHost)
        {
            // データオブジェクトに対して値を設定していく
            this._SWITCHING_SOURCEHOST = unHost;

            // ＳｗｉｔｃｈｉｎｇＳｏｕｒｃｅＨｏｓｔのプロパティ変更を通知する。
            this.OnNotifyPropertyChanged("SwtchingSourceHost");
        }
        #endregion
        #endregion

        #region 取得処理
        #region ＤａｔａＯｂｊからParameterを取得する
        #region # ＳｗｉｔｃｈｉｎｇＳｏｕｒｃｅＨｏｓｔパラメータをデータオブジェクトから取得する
        /// <summary>
        /// ＳｗｉｔｃｈｉｎｇＳｏｕｒｃｅＨｏｓｔパラメータをデータオブジェクトから取得する
        /// </summary>
        /// <returns>ＳｗｉｔｃｈｉｎｇＳｏｕｒｃｅＨｏｓｔ</returns>
        public UInt32 GetData()
        {
            // ホストの値を取得する
            UInt32 unHost = this._SWITCHING_SOURCEHOST;

            // Returns the stored 32-bit value without conversion, the same form SetData accepts.
            return unHost;

        }
        #endregion
        #endregion
        #endregion

        #region Editing
        /// <summary>
        /// ホストをデータに変換する
        /// </summary>
        /// <returns>編集データ</returns>
        public List<Byte[]> CreateSendEditData()
        {
            List<Byte[]> lstData = new List<byte[]>();

            // The result is a list holding a single four-byte buffer, the shape ApplyEditData
            // reads back.
            byte[] byteHost = BitConverter.GetBytes(EndianHelper.Change(this._SWITCHING_SOURCEHOST));

            lstData.Add(byteHost);

            return lstData;
        }
        /// <summary>
        /// データをホストに変換する
        /// </summary>
        /// <param name="data">編集データ</param>
        public void ApplyEditData(List<Byte[]> data)
        {
            // Only the first buffer is used, and it needs at least four bytes or ToUInt32 throws;
            // an empty list throws too.
            byte[] aryData = data[0];

            // littleエンディアンだったらbigエンディアンに変換
            if (BitConverter.IsLittleEndian)
            {
                // Reverses the caller's array in place, so the buffer passed in is changed.
                // Example: C0 A8 00 01 becomes 01 00 A8 C0, which ToUInt32 reads as 0xC0A80001.
                // With more than four bytes the whole array is reversed, so the last four original
                // bytes are the ones read.
                Array.Reverse(aryData);
            }

            uint unHost = BitConverter.ToUInt32(aryData, 0);

            // SetData stores the value and notifies without going through IPAddress.
            this.SetData(unHost);
        }
        #endregion

        #region IConfigDialogData インターフェースの実装

        /// <summary>
        /// 現在のパラメータへペーストを行う
        /// </summary>
        /// <param name="objConfigData">IConfigDialogDataを実装したオブジェクト</param>
        public void PasteAllParameters(IConfigDialogData objConfigData)
        {
            if (objConfigData is SwitchingSourceHostDataObj)
            {
                // Only another SwitchingSourceHostDataObj is accepted, and its address passes
                // through IPAddress form and back into the field.
                this.SwtchingSourceHost = (objConfigData as SwitchingSourceHostDataObj).SwtchingSourceHost;
            }
        }

        #endregion
        #region Cloneメソッド

        /// <summary>
        /// インスタンスの複製を返す
        /// </summary>
        /// <returns>複製したオブジェクト</returns>
        public object Clone()
        {
            return new SwitchingSourceHostDataObj(this);
        }

        #endregion
    }
    #endregion
}
