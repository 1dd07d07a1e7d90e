/*
 * Per-AREA static byte arrays with get and set. Its send and query flag events carry
 * NotifyDataStaticUpdatedEventArgs.
 */
using System;

namespace MELDARIA.M864D.Data
{
	public interface IStaticEditData
	{
		void SetStaticData(byte[] aryData, int AREA);
		byte[] GetStaticData(int AREA);
		event EventHandler<NotifyDataStaticUpdatedEventArgs> SendFlagUpdated;
		event EventHandler<NotifyDataStaticUpdatedEventArgs> QueryFlagUpdated;
	}
}
