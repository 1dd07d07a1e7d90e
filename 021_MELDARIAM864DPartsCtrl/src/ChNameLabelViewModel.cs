using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.PartsCtrl
{
    /// <summary>
    /// Ch名ラベルの ViewModel
    /// bClone が true のときは Ch名の複製を編集し、呼び出し側が OK 時に書き戻す
    /// </summary>
    public class ChNameLabelViewModel : ChNameViewModelBase
    {
        public ChNameLabelViewModel(ChannelInfo nChInfo, bool bClone)
            : base(nChInfo, bClone)
        {
        }
    }
}
