/*
 * Holds the LED states of one unit identified by IDNo, with one ZMLEDStatusObj per LED number from
 * DataConst.ZMLEDNoEnumeration, kept in enumeration order. A query is a single ID byte.
 * ApplyStatusData copies a reply into the LEDs, and ResetStatusData sets them all to 255.
 */
using System;
using System.Collections.Generic;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    public class ZMAllLEDStatusObj : IDynamicData
    {
        public ZMAllLEDStatusObj(int nIDNo)
        {
            try
            {
                IDNo = nIDNo;

                foreach (var nLEDNo in DataConst.ZMLEDNoEnumeration())
                {
                    var objStatusObj = new ZMLEDStatusObj(nLEDNo);
                    _lstStatusObj.Add(objStatusObj);
                }
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw (e);
            }
        }

        #region プロパティ

        public int IDNo { get; private set; }

        #endregion

        #region ZMLEDStatusObj

        private List<ZMLEDStatusObj> _lstStatusObj = new List<ZMLEDStatusObj>();

        public ZMLEDStatusObj GetStatusObj(int nLEDNo)
        {
            // LED numbers map to list positions as nLEDNo - 1, so this matches only when the
            // enumeration yields 1, 2, 3 in order. A number out of range throws
            // ArgumentOutOfRangeException.
            var objStatusObj = _lstStatusObj[nLEDNo - 1];
            if (objStatusObj != null)
            {
                return objStatusObj;
            }
            return null;
        }

        #endregion

        #region 読み込み・書き込み系

        public byte[] CreateQueryEditData()
        {
            // Convert.ToByte throws OverflowException for an IDNo outside 0..255.
            return new byte[] { Convert.ToByte(IDNo) };
        }

        public void ApplyStatusData(byte[] aryData)
        {
            // Byte 0 of the reply is skipped and byte n goes to the nth LED, so aryData needs one
            // more byte than there are LEDs.
            var nLEDNo = 1;
            foreach (var objStatusObj in _lstStatusObj)
            {
                objStatusObj.LEDStatus = aryData[nLEDNo];
                nLEDNo++;
            }
        }

        public void ResetStatusData()
        {
            foreach (var objStatusObj in _lstStatusObj)
            {
                objStatusObj.LEDStatus = 255;
            }
        }

        #endregion
    }
}
