/*
 * Change-notifying data whose change-safe target flag can be read and set.
 */
using System.ComponentModel;

namespace MELDARIA.M864D.Data
{
	public interface IChangeSafeSettableData : INotifyPropertyChanged
	{
		bool IsSafeTarget { get; set; }
	}
}
