/*
 * Declares one readable and writable integer group number, so grouping code can read and change it
 * on any implementing data object.
 */
namespace MELDARIA.M864D.Data
{
    #region using

    using MELDARIA.M864D.Contents;
    using MELDARIA.WPFHelper;

    #endregion

    #region IGroupingDataインターフェイスの宣言
    /// <summary>
    /// グループ番号の概念をインターフェイスで振る舞わせる。
    /// </summary>
    public interface IGroupingData
    {
        #region GroupingNoプロパティ
        /// <summary>
        /// グループ番号プロパティ
        /// </summary>
        int GroupingNo
        {
            get;
            set;
        }
        #endregion
    }
    #endregion
}
