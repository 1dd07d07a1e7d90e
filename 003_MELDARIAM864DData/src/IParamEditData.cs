/*
 * Per-AREA static byte arrays with get and set, plus events for send and query flag updates.
 */
using System;

namespace MELDARIA.M864D.Data
{
	public interface IParamEditData
	{
		void SetStaticData(byte[] aryData, int AREA);
		byte[] GetStaticData(int AREA);

		event EventHandler<NotifyDataParamUpdatedEventArgs> SendFlagUpdated;
		event EventHandler<NotifyDataParamUpdatedEventArgs> QueryFlagUpdated;
	}
}
