/*
 * Represents the Set4 part of a change-safe setting for one layer, packing four byte-sized flag
 * groups A to D into the inherited _SAFESET value. AttatchFlags stores the four groups and then
 * UpdateFlags rebuilds _SAFESET from them, while NotifyUpdateFlags works the other way and splits
 * _SAFESET back into the four groups. IsSafe maps channels 1 to 8 onto the groups in pairs, using
 * the low nibble of a group for the odd channel and the high nibble for the even channel.
 */
using System;
using System.Windows;


namespace MELDARIA.M864D.Data
{
    //--------------------------------
    /// <summary>
    /// チェンジセーフ セット4 特定チャンネルセット部分 データオブジェクト
    /// </summary>
    public class ChangeSafeSet4DataObj : ChangeSafeSafeSetDataObjBase
    {
        #region 構築/破棄

        //-----------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nLayer">レイヤー</param>
        public ChangeSafeSet4DataObj(ChangeSafeLayer nLayer)
            : base(nLayer, ChangeSafeSet.Set4)
        {

        }

        #endregion

        #region プロパティ

        /// <summary>
        /// Aフラグ
        /// </summary>
        public ChangeSafeSetMonoInputBusFlags FlagA
        {
            get;
            private set;
        }

        /// <summary>
        /// Bフラグ
        /// </summary>
        public ChangeSafeSetMonoInputBusFlags FlagB
        {
            get;
            private set;
        }

        /// <summary>
        /// Cフラグ
        /// </summary>
        public ChangeSafeSetMonoInputBusFlags FlagC
        {
            get;
            private set;
        }

        /// <summary>
        /// Dフラグ
        /// </summary>
        public ChangeSafeSetMonoInputBusFlags FlagD
        {
            get;
            private set;
        }

        #endregion

        #region Flag操作

        //-----------
        /// <summary>
        /// Flagを合わせる
        /// </summary>
        /// <param name="nFlagA">Aフラグ</param>
        /// <param name="nFlagB">Bフラグ</param>
        /// <param name="nFlagC">Cフラグ</param>
        /// <param name="nFlagD">Dフラグ</param>
        public void AttatchFlags(ChangeSafeSetMonoInputBusFlags nFlagA, ChangeSafeSetMonoInputBusFlags nFlagB, ChangeSafeSetMonoInputBusFlags nFlagC, ChangeSafeSetMonoInputBusFlags nFlagD)
        {
            FlagA = nFlagA;
            FlagB = nFlagB;
            FlagC = nFlagC;
            FlagD = nFlagD;

            // The groups are stored before this call because UpdateFlags reads these properties to
            // build _SAFESET; the reverse order would pack the previous values.
            UpdateFlags();
        }

        #endregion

        #region ChangeSafeSafeSetDataObjBase オーバーライド

        //-----------
        /// <summary>
        /// Flag変更を通知する
        /// </summary>
        protected override void NotifyUpdateFlags()
        {
            // Each group is one byte of _SAFESET: A from bits 0-7, B from 8-15, C from 16-23 and D
            // from 24-31. For example 0x0000F001 gives A = 0x01, B = 0xF0, C = 0 and D = 0.
            FlagA = (ChangeSafeSetMonoInputBusFlags)((byte)((this._SAFESET >> 0) & 0xff));
            FlagB = (ChangeSafeSetMonoInputBusFlags)((byte)((this._SAFESET >> 8) & 0xff));
            FlagC = (ChangeSafeSetMonoInputBusFlags)((byte)((this._SAFESET >> 16) & 0xff));
            FlagD = (ChangeSafeSetMonoInputBusFlags)((byte)((this._SAFESET >> 24) & 0xff));
        }

        //-----------
        /// <summary>
        /// Flagを更新する
        /// </summary>
        protected override void UpdateFlags()
        {
            // Inverse of NotifyUpdateFlags: each group is widened to uint before shifting so that
            // B, C and D land at bits 8, 16 and 24; A = 0x01 with B = 0xF0 packs back to
            // 0x0000F001.
            uint bA = ((byte)FlagA);
            uint bB = ((uint)((byte)FlagB)) << 8;
            uint bC = ((uint)((byte)FlagC)) << 16;
            uint bD = ((uint)((byte)FlagD)) << 24;

            this._SAFESET = (bA | bB | bC | bD);
        }

        #endregion

        #region ChangeSafeDataObjBase オーバーライド

        //-----------
        /// <summary>
        /// フラグを取得する
        /// </summary>
        /// <param name="nChNo">チャンネル番号</param>
        /// <returns>フラグ</returns>
        private ChangeSafeSetMonoInputBusFlags GetFlag(int nChNo)
        {
            int nRoundChNo = nChNo;

            // Channels share groups in pairs: 1-2 use A, 3-4 use B, 5-6 use C and 7-8 use D. Any
            // other number, including 0 or a negative one, yields an empty flag value.
            switch (nRoundChNo)
            {
                case 1:
                case 2:
                    return FlagA;
                case 3:
                case 4:
                    return FlagB;
                case 5:
                case 6:
                    return FlagC;
                case 7:
                case 8:
                    return FlagD;
            }

            return (ChangeSafeSetMonoInputBusFlags)0;
        }

        //-----------
        /// <summary>
        /// セーフかどうか取得する
        /// </summary>
        /// <param name="nBoxNo">BOX番号</param>
        /// <param name="nChNo">チャンネル番号</param>
        /// <returns>セーフならtrue</returns>
        public override bool IsSafe(BOXNO nBoxNo, int nChNo)
        {
            // Only the channel number decides the result; nBoxNo is not read.
            ChangeSafeSetMonoInputBusFlags flags = GetFlag(nChNo);

            //偶数ch（上限）か
            bool isChannelForUpperBit = false;

            // Within a pair the odd channel tests the low nibble (mask 0x0F) and the even channel
            // the high nibble (mask 0xF0). With B = 0xF0, channel 3 gives 0 and is not safe, while
            // channel 4 gives 0xF0 and is safe.
            if (nChNo % 2 == 0)
            {
                isChannelForUpperBit = true;
            }

            if (!isChannelForUpperBit)
            {
                return Convert.ToBoolean((byte)flags & 0xf);
            }
            else
            {
                return Convert.ToBoolean((byte)flags & 0xf0);
            }
        }
        #endregion
    }
}
