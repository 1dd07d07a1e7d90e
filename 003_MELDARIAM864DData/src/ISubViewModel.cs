namespace MELDARIA.M864D.Data
{
    #region using


    #endregion

    #region ISubViewModelインターフェイス
    // SubView用ユーザーコントロールのビューモデルのインターフェース。
    public interface ISubViewModel
    {
        // 親ビューモデル
        object ParentViewModel { get; set; }
    }
    #endregion
}
