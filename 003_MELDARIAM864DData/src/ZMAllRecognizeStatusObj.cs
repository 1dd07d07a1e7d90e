/*
 * Keeps one recognize-status object per ZM ID, 1 to 16, in a list whose index is the ID minus one.
 * The constructor fills the list in ID order and GetStatusObj looks entries up by ID.
 * ApplyStatusData and ResetStatusData write the status byte of every entry in that same order.
 */
using System;
using System.Collections.Generic;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// ZM認識ステータスオブジェクトのクラス
    /// </summary>
    public class ZMAllRecognizeStatusObj : IDynamicData
    {
        private List<ZMRecognizeStatusObj> _lstStatusObj = new List<ZMRecognizeStatusObj>();
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public ZMAllRecognizeStatusObj()
        {
            try
            {
                ZMRecognizeStatusObj statusObj;
                foreach (int nIDNo in DataConst.ZMIDNoEnumeration())
                {
                    statusObj = new ZMRecognizeStatusObj(nIDNo);
                    _lstStatusObj.Add(statusObj);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// ID番号
        /// </summary>
        public int IDNo { get; private set; }

        /// <summary>
        /// ID番号指定で搬ZM認識ステータスオブジェクト取得
        /// </summary>
        /// <param name="nIDNo">ID番号</param>
        /// <returns>ZM認識ステータスオブジェクト</returns>
        public ZMRecognizeStatusObj GetStatusObj(int nIDNo)
        {
            // An ID outside 1–16 throws ArgumentOutOfRangeException. The list is filled only in
            // the constructor, so a valid ID always finds its entry.
            ZMRecognizeStatusObj obj = _lstStatusObj[nIDNo - 1];
            if (obj != null)
            {
                return obj;
            }
            return null;
        }

        /// <summary>
        /// ZMステータスオブジェクト取得返答データを適用する
        /// </summary>
        public void ApplyStatusData(byte[] aryData)
        {
            int nIndex = 0;
            foreach (ZMRecognizeStatusObj obj in _lstStatusObj)
            {
                // Byte i of the reply goes to ID i + 1, so the reply needs at least 16 bytes. Any
                // extra bytes are ignored.
                obj.RecognizeStatus = aryData[nIndex];
                nIndex++;
            }
        }

        /// <summary>
        /// ZMステータスオブジェクト取得返答データを初期化する
        /// </summary>
        public void ResetStatusData()
        {
            foreach (ZMRecognizeStatusObj statusObj in _lstStatusObj)
            {
                statusObj.RecognizeStatus = 0x00;
            }
        }
    }
}
