/*
 * Reuses the gain contents view model for the sub window and adds only an explicit
 * ISubViewModel.BoxEntity that returns the base BoxEntity.
 */
using System.Windows;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;

namespace MELDARIA.M864D.GainCtrl
{
    /// <summary>
    /// Gain CLibrary内のサブ画面viewModel
    /// </summary>
	public class GainSubViewModel : GainContentsViewModel, ISubViewModel
    {
		#region メソッド
		/// <summary>
		/// コントロール独自でModel作成する場合のコードです
		/// </summary>
		/// <param name="objData"></param>
		public GainSubViewModel(GainDataObj objData)
			: base(objData)
		{
		}
		#endregion
		#region ISubViewModel実装

		/// <summary>
		/// BoxEntityプロパティ
		/// </summary>
		BoxEntity ISubViewModel.BoxEntity
		{
			// Explicit implementation, so it is reachable only through an ISubViewModel reference.
			get { return base.BoxEntity; }
		}
		#endregion
	}
}
