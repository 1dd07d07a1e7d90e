namespace MELDARIA.M864D.Data
{
    #region using
    using System;
    using MELDARIA.WPFHelper;
    #endregion

    #region トーンチャンネルのイコライザデータ
    /// <summary>
    /// トーンチャンネルのイコライザデータ
    /// </summary>
    [Serializable]
    public class ToneChnlDataObj : EQChnlDataObj
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ。
        /// </summary>
        /// <param name="entBox">このオブジェクトが保持するBoxEntity</param>
        public ToneChnlDataObj(BoxEntity entBox)
            : base(entBox,3)
        {
        }
        #endregion
    }
    #endregion
}
