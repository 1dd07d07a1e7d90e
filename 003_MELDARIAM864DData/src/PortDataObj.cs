/*
 * Holds the control port number, clamped to 3000..49151 when set through PortNo, and converts it
 * to and from the two-byte big-endian form exchanged with the unit. SetData and ApplyEditData
 * store values without clamping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    public class PortDataObj : MVVMHelper.ErrorCheckDataModelBase
    {
        #region 構築・破棄

        public PortDataObj()
        {
            try
            {
                //初期化
                this.PortNo = 3000;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw (e);
            }
        }

        #endregion

        #region プロパティ

        private uint _CTRLPORTNO;

        public int PortNo
        {
            get
            {
                return Convert.ToInt32(_CTRLPORTNO);
            }
            set
            {
                int nValidateValue;
                var strMessage = ValidatePortNoValue(value, out nValidateValue);

                // The clamped value is never below 3000, so the conversion to uint cannot
                // overflow.
                _CTRLPORTNO = Convert.ToUInt32(nValidateValue);
                OnNotifyPropertyChanged("PortNo");
            }
        }

        #endregion

        #region 入力検証

        public static string ValidatePortNoValue(int nValue, out int nValidateValue)
        {
            nValidateValue = nValue;

            var nMaxValue = 49151;
            var nMinValue = 3000;

            if (nValue < nMinValue)
            {
                nValidateValue = nMinValue;
                return "Min : " + nMinValue.ToString();
            }
            if (nMaxValue < nValue)
            {
                nValidateValue = nMaxValue;
                return "Max : " + nMaxValue.ToString();
            }

            return null;
        }

        #endregion

        #region 読み込み・書き込み系

        public void SetData(uint unPortNo,bool bInit)
        {
            // With bInit true the value is stored without a PortNo notification; no clamping is
            // applied either way.
            _CTRLPORTNO = unPortNo;
            if (bInit == false)
            {
                OnNotifyPropertyChanged("PortNo");
            }
        }

        public uint GetData()
        {
            return _CTRLPORTNO;
        }

        public List<byte[]> CreateSendEditData()
        {
            var lstSendData = new List<byte[]>();
            byte[] arySendData;

            // GetBytes uses host byte order. On a little-endian host, bytes 1 and 0 are the high
            // and low bytes of the lower 16 bits, so 3000 (0x0BB8) goes out as {0x0B, 0xB8}. The
            // upper 16 bits are dropped, and the 49151 (0xBFFF) maximum fits in the two bytes.
            arySendData = BitConverter.GetBytes(this._CTRLPORTNO);

            var aryTempData =new Byte[2];
            aryTempData[0] = arySendData[1];
            aryTempData[1] = arySendData[0];

            lstSendData.Add(aryTempData);
            return lstSendData;

        }

        public void ApplyEditData(List<byte[]> data)
        {
            var aryReceiveData = data[0]; //マイコン側の制御を依存しているため、先頭のインデックスに制御パラメータがあることを想定

            if (BitConverter.IsLittleEndian)
            {
                // Reverses the caller's array in place; the unit's 2 bytes are big-endian, as sent.
                Array.Reverse(aryReceiveData);
            }

            // The first two bytes are read after the reversal, so a 2-byte {0x0B, 0xB8} becomes
            // 3000.
            var unPortNo = BitConverter.ToUInt16(aryReceiveData, 0);

            SetData(unPortNo, false);
        }

        #endregion
    }
}
