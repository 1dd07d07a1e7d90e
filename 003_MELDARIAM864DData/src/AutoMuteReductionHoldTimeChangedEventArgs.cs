/*
 * Holds a channel number, a reduction level in dB and a hold time in seconds for an
 * AutoMuteReductionHoldTimeChanged notification. All three are plain ints fixed at construction
 * through private setters.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// AutoMuteReductionHoldTimeChangedイベントのイベント情報
    /// </summary>
    public class AutoMuteReductionHoldTimeChangedEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nChannel">MIX Channel</param>
        /// <param name="nReductionLevel">エンジニアリング値[dB]</param>
        /// <param name="nHoldTime">秒数</param>
        public AutoMuteReductionHoldTimeChangedEventArgs(int nChannel, int nReductionLevel, int nHoldTime)
        {
            // Nothing is converted or validated here. The level and time arrive in the units the
            // raiser already uses, and negative values are kept as they are.
            this.Channel = nChannel;
            this.ReductionLevel = nReductionLevel;
            this.HoldTime = nHoldTime;
        }
        #endregion

        #region プロパティの宣言と定義
        #region Channel プロパティ
        /// <summary>
        /// MIX Channel
        /// </summary>
        public int Channel
        {
            get;
            private set;
        }
        #endregion
        #region ReductionLevel プロパティ
        /// <summary>
        /// エンジニアリング値[dB]
        /// </summary>
        public int ReductionLevel
        {
            get;
            private set;
        }
        #endregion

        #region HoldTime プロパティ
        /// <summary>
        /// 秒数
        /// </summary>
        public int HoldTime
        {
            get;
            private set;
        }
        #endregion
        #endregion
    }
}
