using System;
using System.Collections.Generic;
using MELDARIA.WPFHelper;


namespace MELDARIA.M864D.Data
{
	public class ZMAllBtnStatusObj : IDynamicData
	{
		private List<ZMBtnStatusObj> _lstStatusObj = new List<ZMBtnStatusObj>();


		public ZMAllBtnStatusObj(int nIDNo)
		{
			try
			{
				IDNo = nIDNo;

				ZMBtnStatusObj objStatus;
				foreach (int nLEDNo in DataConst.ZMBtnNoEnumeration())
				{
					objStatus = new ZMBtnStatusObj(nLEDNo);
					_lstStatusObj.Add(objStatus);
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}


		public int IDNo { get; private set; }


		public ZMBtnStatusObj GetStatusObj(int nLEDNo)
		{
			// nLEDNo is 1-based. Values outside the list throw rather than returning null, so the
			// null check cannot catch them.
			ZMBtnStatusObj objStatus = _lstStatusObj[nLEDNo - 1];
			if (objStatus != null)
			{
				return objStatus;
			}
			return null;
		}


		public byte[] CreateQueryEditData()
		{
			byte[] aryData = new byte[] { Convert.ToByte(IDNo) };
			return aryData;
		}


		public void ApplyStatusData(byte[] aryData)
		{
			if (aryData == null)
			{
				return;
			}

			// Byte 0 of the status data is not used for buttons. Button n reads byte n, and
			// buttons beyond the array keep their previous status.
			int nBtnNo = 1;
			foreach (ZMBtnStatusObj objData in _lstStatusObj)
			{
				if (nBtnNo >= aryData.Length)
				{
					break;
				}

				objData.BtnStatus = aryData[nBtnNo];
				nBtnNo++;
			}
		}


		public void ResetStatusData()
		{
			foreach (ZMBtnStatusObj objData in _lstStatusObj)
			{
				// 0xFF marks every button status as reset.
				objData.BtnStatus = 0xFF;
			}
		}
	}
}
