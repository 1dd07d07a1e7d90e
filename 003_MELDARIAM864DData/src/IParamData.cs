/*
 * Contract for one parameter block. It gives the block's location by address, size, BoxNo, ChArea,
 * ChNo and OffSet; send and query flags with their events; stream persistence; and the building or
 * applying of edit messages.
 */
using System.IO;
using System;

namespace MELDARIA.M864D.Data
{
	public interface IParamData : IChangeSafeSettableData
	{
		// IsSafeTarget IS defined in IChangeSafeSettableData.
		int DataAddress { get; } // SMG.
		int DataSize { get; } // SMG.
		BOXNO BoxNo { get; }
		CHAREA ChArea { get; }
		int ChNo { get; }
		int OffSet { get; }
		bool SendFlag { get; set; }
		bool QueryFlag { get; set; }
		/// <summary>
		/// QueryRawFlag and SendRawFlag are write-only, set alongside the readable QueryFlag and
		/// SendFlag.
		/// </summary>
		bool QueryRawFlag { set; }
		bool SendRawFlag { set; }
		event EventHandler<NotifySendQueryFlagRaisedEventArgs> SendFlagRaised;
		event EventHandler<NotifySendQueryFlagRaisedEventArgs> QueryFlagLowered;
		/// <summary>
		/// Read takes a file version and a safe-target flag, while Write needs only the stream.
		/// </summary>
		void Read( Stream ms, uint nFileVersion, bool bSafeTarget );
		void Write( Stream ms );

		void CreateSendEditData( BinaryWriter bw );
		int GetEditParamLength();
		void CreateQueryEditData( BinaryWriter bw );
		void ApplyEditData( byte[] aryData );

		/// <summary>
		/// Initialize and clear each have a separate method that notifies the matching property
		/// changes.
		/// </summary>
		void InitializeParamData();
		void NotifyInitializeParamDataPropertyChanged();
		void ClearParamData();
		void NotifyClearParamDataPropertyChanged();		
	}
}
