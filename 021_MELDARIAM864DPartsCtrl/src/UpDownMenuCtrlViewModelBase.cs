using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.PartsCtrl
{
    /// <summary>
    /// アップダウン＋選択メニューのコントロールの ViewModel 基底クラス
    /// 値ボタンで表示するメニューは派生クラスが MenuViewModel で返す
    /// </summary>
    public abstract class UpDownMenuCtrlViewModelBase : UpDownCtrlViewModelBase
    {
        /// <summary>選択メニューの ViewModel（派生クラスで生成する）</summary>
        protected IPopupMenuViewModel _MenuViewModel;

        protected UpDownMenuCtrlViewModelBase(DataModelBase objData)
            : base(objData)
        {
        }

        /// <summary>
        /// 選択メニューの ViewModel
        /// </summary>
        public abstract IPopupMenuViewModel MenuViewModel { get; }
    }
}
