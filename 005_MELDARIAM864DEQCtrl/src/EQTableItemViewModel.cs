/*
 * Row view model for a text table of EQ point values. It inherits the formatted texts from
 * EQPointInfoViewModelBase and adds a marker view model over the same data.
 */
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
	/// <summary>
	/// eLXg̃ARpItemViewModel
	/// </summary>
	public class EQTableItemViewModel : EQPointInfoViewModelBase
	{
		#region --// Contructor //--

		public EQTableItemViewModel(EQPointDataObj objData)
			: base(objData)
		{
		}
 
		#endregion

		#region --// Public //--

		/// <summary>
		/// |CgClXnɗp\ViewModel
		/// </summary>
		public EQPointItemViewModel PointItemViewModel
		{
			get
			{
				// Created on first read and cached, so every binding shares one
				// EQPointItemViewModel that wraps the same EQDataObj.
				if (_PointItemViewModel == null) {
					_PointItemViewModel = new EQPointItemViewModel(EQDataObj);
				}
				return _PointItemViewModel;
			}
		}
		#endregion

		#region --// Protected //--

		/// <summary>
		/// EQPointItemViewModel
		/// </summary>
		protected EQPointItemViewModel _PointItemViewModel;

		#endregion
	}
}
