/*
 * Abstract subclass of SPViewModelBase that only passes the data model through to the base
 * constructor.
 */
using System.Windows;
using System.Xml.Serialization;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// RECでないSPViewModelの基底クラス
	/// </summary>
	public abstract class SubViewModelBase : SPViewModelBase
	{
		#region コンストラクタ
		public SubViewModelBase(IBoxDataObjBase data)
			: base(data) {
		}

		#endregion
	}
}
