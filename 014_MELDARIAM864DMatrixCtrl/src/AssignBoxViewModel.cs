using System;
using System.ComponentModel;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MatrixCtrl
{
	/// <summary>
	/// Assign BOX ViewModelクラス
	/// 入力チャンネルのBus1～4へのアサイン（ON/OFF）を表示・切替する
	/// </summary>
	public class AssignBoxViewModel : BoxViewModelBase
	{
		public AssignBoxViewModel(MatrixMonoChDataObj objData)
			: base(objData)
		{
			try
			{
				// One handler per bus, so an IsOn change on any bus raises the matching IsOnBusN.
				foreach (BusKind nBus in new BusKind[] { BusKind.Bus1, BusKind.Bus2, BusKind.Bus3, BusKind.Bus4 })
				{
					// Local copy so each handler keeps its own bus.
					BusKind nBusKind = nBus;
					objData.GetMatrixItemDataObj(nBusKind).PropertyChanged += (sender, e) =>
					{
						// Relies on Bus1 to Bus4 having values 0 to 3; for example Bus3, with
						// value 2, raises "IsOnBus3".
						if (e.PropertyName == "IsOn") { OnPropertyChanged("IsOnBus" + ((int)nBusKind + 1).ToString()); }
					};
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				// Logged and then rethrown, so construction fails.
				throw ex;
			}
		}

		private MatrixMonoChDataObj DataObj
		{
			get { return _data as MatrixMonoChDataObj; }
		}

		public override string ViewName { get { return "ASSIGN"; } }

		/// <summary>
		/// Bus1～4へのアサインON/OFF
		/// </summary>
		public bool IsOnBus1 { get { return DataObj.GetMatrixItemDataObj(BusKind.Bus1).IsOn; } set { DataObj.GetMatrixItemDataObj(BusKind.Bus1).IsOn = value; } }
		public bool IsOnBus2 { get { return DataObj.GetMatrixItemDataObj(BusKind.Bus2).IsOn; } set { DataObj.GetMatrixItemDataObj(BusKind.Bus2).IsOn = value; } }
		public bool IsOnBus3 { get { return DataObj.GetMatrixItemDataObj(BusKind.Bus3).IsOn; } set { DataObj.GetMatrixItemDataObj(BusKind.Bus3).IsOn = value; } }
		public bool IsOnBus4 { get { return DataObj.GetMatrixItemDataObj(BusKind.Bus4).IsOn; } set { DataObj.GetMatrixItemDataObj(BusKind.Bus4).IsOn = value; } }

		public override bool IsSafeTarget
		{
			get { return DataObj.IsSafeTarget; }
		}
	}
}
