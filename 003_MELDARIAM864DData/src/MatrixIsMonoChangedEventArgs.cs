/*
 * Reports that a matrix channel switched between mono and stereo: Channel identifies it, and
 * IsMono is true for mono. Both are set once in the constructor and cannot change afterwards,
 * because the setters are private.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// MatrixIsMonoChangedイベントのイベント情報
    /// </summary>
    public class MatrixIsMonoChangedEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nChannel">Matrix Channel</param>
        /// <param name="bMono">モノラルならTrue</param>
        public MatrixIsMonoChangedEventArgs(int nChannel, bool bMono)
        {
            this.Channel = nChannel;
            this.IsMono = bMono;
        }
        #endregion

        #region プロパティの宣言と定義
        #region Channel プロパティ
        /// <summary>
        /// Matrix Channel
        /// </summary>
        public int Channel
        {
            get;
            private set;
        }
        #endregion
        #region IsMono プロパティ
        /// <summary>
        /// モノラルならTrue
        /// </summary>
        public bool IsMono
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
