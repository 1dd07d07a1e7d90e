/*
 * Carries the channel, stereo side, bus kind and enable flag of an AutoMuteIsEnableChanged
 * notification. The constructor is the only place they are set, because every setter is private,
 * so each handler sees exactly what the raiser passed.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// AutoMuteIsEnableChangedイベントのイベント情報
    /// </summary>
    public class AutoMuteIsEnableChangedEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nChannel">MIX Channel</param>
        /// <param name="nLR">Stereoのウエイヤー指定</param>
        /// <param name="nBusKind">出力Bus種別</param>
        /// <param name="bEnable">ミュートリダクション/フォールアウト機能Enable</param>
        public AutoMuteIsEnableChangedEventArgs(int nChannel, StereoLR nLR, BusKind nBusKind, bool bEnable)
        {
            // The values are stored as given with no range check. An out-of-range channel number
            // reaches every handler unchanged.
            this.Channel = nChannel;
            this.LR = nLR;
            this.BusKind = nBusKind;
            this.IsEnable = bEnable;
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
        #region LR プロパティ
        /// <summary>
        /// Stereoのウエイヤー指定
        /// </summary>
        public StereoLR LR
        {
            get;
            private set;
        }
        #endregion

        #region BusKind プロパティ
        /// <summary>
        /// 出力Bus種別
        /// </summary>
        public BusKind BusKind
        {
            get;
            private set;
        }
        #endregion
        #region IsEnable プロパティ
        /// <summary>
        /// ミュートリダクション/フォールアウト機能Enable
        /// </summary>
        public bool IsEnable
        {
            get;
            private set;
        }
        #endregion
        #endregion
    }
}
