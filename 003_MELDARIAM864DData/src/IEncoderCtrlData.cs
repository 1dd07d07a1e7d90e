/*
 * Change-notifying encoder data with a settable int position and a read-only enable flag.
 */
using System.ComponentModel;

namespace MELDARIA.M864D.Data
{
	public interface IEncoderCtrlData : INotifyPropertyChanged
	{
		int			PosValue { get; set; }
		bool		IsPosValueEnable { get; }
	}
}
