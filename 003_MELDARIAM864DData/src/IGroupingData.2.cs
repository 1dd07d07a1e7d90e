/*
 * Grouping contract with a settable GroupingNo, a read-only MaxGroupingNo, the owning BoxEntity,
 * and events that request a number or parameter change. ChangeGroupingDataParam takes its
 * parameters from another grouping object.
 */
using System.ComponentModel;
using System;

namespace MELDARIA.M864D.Data
{
	public interface IGroupingData : INotifyPropertyChanged
	{
		int GroupingNo { get; set; }
		int MaxGroupingNo { get; }
		BoxEntity BoxEntity { get; }
		event EventHandler<RequestGroupingNoChangedEventArgs> RequestGroupingNoChangedEvent;
		event EventHandler<RequestGroupingDataParamChangedEventArgs> RequestGroupingDataParamChangedEvent;
		void ChangeGroupingDataParam( IGroupingData objGroupingData );
	}
}
