/*
 * An abstract base for content view models that only hands the box data object to SPViewModelBase.
 */
extern alias MVVMHelper;
using MVVMHelper::MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// コンテンツのビューモデルクラス
	/// </summary>
	public abstract class ContentsViewModelBase : SPViewModelBase
	{
		public ContentsViewModelBase(IBoxDataObjBase data)
            : base (data)
		{
		}

	}
}
