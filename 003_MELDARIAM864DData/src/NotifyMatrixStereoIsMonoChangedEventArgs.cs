/*
 * Reports the matrix stereo mono state as one flag fixed at construction. Unlike
 * MatrixIsMonoChangedEventArgs, it carries no channel number, so handlers cannot tell channels
 * apart from these arguments.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// MatrixStereoIsMonoChangedイベントのイベント情報
    /// </summary>
    public class NotifyMatrixStereoIsMonoChangedEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="bMono">モノラルならTrue</param>
        public NotifyMatrixStereoIsMonoChangedEventArgs(bool bMono)
        {
            this.IsMono = bMono;
        }
        #endregion

        #region プロパティの宣言と定義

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
