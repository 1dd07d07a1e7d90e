using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;

namespace MELDARIA.M864D.ToneCtrl
{
	/// <summary>
	/// Tone サブ画面ViewModel
	/// </summary>
	public class ToneSubViewModel : ToneContentsViewModel, ISubViewModel
	{
		public ToneSubViewModel(ToneChnlDataObj objData, GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo)
			: base(objData, objGraphMinMax, objGraphLineInfo)
		{
		}

		BoxEntity ISubViewModel.BoxEntity
		{
			get { return base.BoxEntity; }
		}
	}
}
