/*
 * Packs four one-byte flag sets into the base class's 32-bit _SAFESET, one byte per value of
 * channel number modulo 4, and answers whether a box on a given channel is change-safe.
 * AttatchFlags stores the four sets and packs them through UpdateFlags; NotifyUpdateFlags unpacks
 * them again after a read. The constructor picks Set2 when bSecondHalf is true and Set1 otherwise.
 */
using System;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 変更安全セットの第1及び第2セットの値を管理します
    /// </summary>
    public class ChangeSafeSet1or2DataObj :ChangeSafeSafeSetDataObjBase
    {
        /// <summary>
        /// SAFESET1or2のインスタンスを生成します
        /// </summary>
        /// <param name="nLayer">ChangeSafeLayer</param>
        public ChangeSafeSet1or2DataObj(ChangeSafeLayer nLayer, Boolean bSecondHalf)
            : base(nLayer, bSecondHalf ? ChangeSafeSet.Set2 : ChangeSafeSet.Set1)
        {
        }

        /// <summary>
        /// チャンネル番号を4で割った余りが1のチャンネルのフラグ
        /// </summary>
        public ChangeSafeSetMonoInputFlags FlagA { get; private set; }

        /// <summary>
        /// チャンネル番号を4で割った余りが2のチャンネルのフラグ
        /// </summary>
        public ChangeSafeSetMonoInputFlags FlagB { get; private set; }

        /// <summary>
        /// チャンネル番号を4で割った余りが3のチャンネルのフラグ
        /// </summary>
        public ChangeSafeSetMonoInputFlags FlagC { get; private set; }

        /// <summary>
        /// チャンネル番号を4で割った余りが0のチャンネルのフラグ
        /// </summary>
        public ChangeSafeSetMonoInputFlags FlagD { get; private set; }

        /// <summary>
        /// Aそれぞれのフラグをアタッチします
        /// </summary>
        /// <param name="nFlagA">FlagAの初期状態</param>
        /// <param name="nFlagB">FlagBの初期状態</param>
        /// <param name="nFlagC">FlagCの初期状態</param>
        /// <param name="nFlagD">FlagDの初期状態</param>
        public void AttatchFlags(ChangeSafeSetMonoInputFlags nFlagA, ChangeSafeSetMonoInputFlags nFlagB, ChangeSafeSetMonoInputFlags nFlagC, ChangeSafeSetMonoInputFlags nFlagD)
        {
            // All four flags are stored before packing, so _SAFESET is rebuilt once from the
            // complete set.
            this.FlagA = nFlagA;
            this.FlagB = nFlagB;
            this.FlagC = nFlagC;
            this.FlagD = nFlagD;
            this.UpdateFlags();
        }

        /// <summary>
        /// 読み込み時の、フラグの内容を更新する
        /// </summary>
        protected override void NotifyUpdateFlags()
        {
            // Byte 0 goes to FlagA, and so on up to byte 3 for FlagD; for example, 0x04030201
            // gives FlagA 0x01, FlagB 0x02, FlagC 0x03 and FlagD 0x04.
            FlagA = (ChangeSafeSetMonoInputFlags)(byte)((this._SAFESET >> 00) & 0xFF);
            FlagB = (ChangeSafeSetMonoInputFlags)(byte)((this._SAFESET >> 08) & 0xFF);
            FlagC = (ChangeSafeSetMonoInputFlags)(byte)((this._SAFESET >> 16) & 0xFF);
            FlagD = (ChangeSafeSetMonoInputFlags)(byte)((this._SAFESET >> 24) & 0xFF);
        }

        /// <summary>
        /// 現在の値を一つの数値に纏めめます
        /// </summary>
        protected override void UpdateFlags()
        {
            // Inverse of NotifyUpdateFlags: each flag is cut to one byte before shifting, so FlagB
            // lands in bits 8–15 and FlagD in bits 24–31.
            UInt32 nFlagA = (UInt32)(byte)this.FlagA;
            UInt32 nFlagB = (UInt32)(byte)this.FlagB << 8;
            UInt32 nFlagC = (UInt32)(byte)this.FlagC << 16;
            UInt32 nFlagD = (UInt32)(byte)this.FlagD << 24;
            this._SAFESET = nFlagA | nFlagB | nFlagC | nFlagD;
        }

        /// <summary>
        /// nChNo から、そのチャンネルが担当するフラグを算出します
        /// </summary>
        /// <param name="nChNo">BoxIDataObj.ChNo</param>
        /// <returns></returns>
        private ChangeSafeSetMonoInputFlags GetFlag(int nChNo)
        {

            // Channel 5 gives 1 and uses FlagA, and channel 4 gives 0 and uses FlagD. A negative
            // channel number yields a negative remainder, falls through to return 0 and so has no
            // flags set.
            int nChIndex = nChNo % 4;
            switch (nChIndex)
            {
                case 1: return this.FlagA;
                case 2: return this.FlagB;
                case 3: return this.FlagC;
                case 0: return this.FlagD;
            }
            return 0;
        }

        /// <summary>
        /// 変更が安全かどうかを判定します
        /// </summary>
        /// <param name="nBoxType">GAIN / TONE / FBS</param>
        /// <param name="nChNo">チャンネル番号</param>
        /// <returns></returns>
        public override Boolean IsSafe(BOXNO nBoxNo, Int32 nChNo)
        {
            ChangeSafeSetMonoInputFlags nFlag = GetFlag(nChNo);
            // Each box type tests its own bit in the channel's flag; any box not listed is
            // reported as not safe.
            switch (nBoxNo)
            {
                case BOXNO.BT_GAIN: return nFlag.HasFlag(ChangeSafeSetMonoInputFlags.GAIN);
                case BOXNO.BT_IN_PCVOL: return nFlag.HasFlag(ChangeSafeSetMonoInputFlags.PCVOL);
                case BOXNO.BT_IN_EXTVOL: return nFlag.HasFlag(ChangeSafeSetMonoInputFlags.EXTVOL);
                case BOXNO.BT_TONE: return nFlag.HasFlag(ChangeSafeSetMonoInputFlags.TONE);
                case BOXNO.BT_FBS: return nFlag.HasFlag(ChangeSafeSetMonoInputFlags.FBS);
                default: return false;
            }
        }
    }
}
