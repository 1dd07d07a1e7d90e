/*
 * Holds the change-safe flags of set 3 for one layer: stereo inputs, mono outputs and rec outputs.
 * Each group is kept as a flags enum and also packed into the base class's single _SAFESET value.
 * AttatchFlags stores new flags and then packs them through UpdateFlags. NotifyUpdateFlags works
 * the other way and rebuilds the four properties from _SAFESET. Stereo inputs use bits 0-7, mono
 * outputs 1-2 use bits 8-15, mono outputs 3-4 use bits 16-23 and rec outputs use bits 24-31.
 * IsSafe reports, for one box type and channel number, whether that parameter's flag is set.
 */
namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// Stereo In（Input1,2:PCVOL,EXTVOL,TRIM,Tone）
    /// Mono Out（Output1,2:PCVOL,EXTVOL,PEQ,ARC）
    /// REC Out（L/R : PCVOL）
    /// </summary>
    public class ChangeSafeSet3DataObj : ChangeSafeSafeSetDataObjBase
    {
        /// <summary>
        /// The set number is fixed to Set3 here; only the layer comes from the caller.
        /// </summary>
        public ChangeSafeSet3DataObj(ChangeSafeLayer nLayer)
            : base(nLayer, ChangeSafeSet.Set3) { }
        /// <summary>
        /// The four flag properties have private setters, so from outside they change only through
        /// AttatchFlags, which also repacks _SAFESET.
        /// </summary>
        public ChangeSafeSetStereoInputFlags STInFlag { get; private set; }
        /// <summary>
        /// MonoOutFlagA holds mono output channel 1 in its ODD_ flags and channel 2 in its EVEN_
        /// flags; MonoOutFlagB holds channels 3 and 4 the same way, as IsSafe reads them.
        /// </summary>
        public ChangeSafeSetMonoOutputFlags MonoOutFlagA { get; private set; }
        public ChangeSafeSetMonoOutputFlags MonoOutFlagB{ get; private set; }
        public ChangeSafeSetRecOutputFlags RECOutFlag { get; private set; }
        /// <summary>
        /// フラグを反映させる
        /// </summary>
        /// <param name="nSTInFlag"></param>
        /// <param name="nMonoOutFlagA"></param>
        /// <param name="nMonoOutFlagB"></param>
        /// <param name="nRECOutFlag"></param>
        public void AttatchFlags(
            ChangeSafeSetStereoInputFlags nSTInFlag,
            ChangeSafeSetMonoOutputFlags nMonoOutFlagA,
            ChangeSafeSetMonoOutputFlags nMonoOutFlagB,
            ChangeSafeSetRecOutputFlags nRECOutFlag)
        {
            this.STInFlag = nSTInFlag;
            this.MonoOutFlagA = nMonoOutFlagA;
            this.MonoOutFlagB = nMonoOutFlagB;
            this.RECOutFlag = nRECOutFlag;

            // Packing runs only after all four assignments; without this call _SAFESET would still
            // hold the old flags.
            this.UpdateFlags();
        }
        protected override void NotifyUpdateFlags()
        {
            // Each byte is shifted down and masked with 0xFF, so _SAFESET 0x03000201 gives
            // STInFlag 0x01, MonoOutFlagA 0x02, MonoOutFlagB 0x00 and RECOutFlag 0x03.
            this.STInFlag = (ChangeSafeSetStereoInputFlags)((this._SAFESET >> 00) & 0xFF);
            this.MonoOutFlagA = (ChangeSafeSetMonoOutputFlags)((this._SAFESET >> 8) & 0xFF);
            this.MonoOutFlagB = (ChangeSafeSetMonoOutputFlags)((this._SAFESET >> 16) & 0xFF);
            this.RECOutFlag = (ChangeSafeSetRecOutputFlags)((this._SAFESET >> 24) & 0xFF);
        }
        protected override void UpdateFlags()
        {
            // This is the inverse of NotifyUpdateFlags: each flag value is shifted into its own
            // byte and the four are ORed, so STInFlag 0x01, MonoOutFlagA 0x02, MonoOutFlagB 0 and
            // RECOutFlag 0x03 give 0x03000201.
            uint st = (uint)STInFlag << 0;
            uint m1 = (uint)MonoOutFlagA << 8;
            uint m2 = (uint)MonoOutFlagB << 16;
            uint rec = (uint)RECOutFlag << 24;
            this._SAFESET = st | m1 | m2 | rec;
        }
        public override bool IsSafe(BOXNO nBoxNo, int nChNo)
        {
            switch (nBoxNo)
            {
                // Stereo input boxes accept channels 1 and 2 only; any other channel breaks out
                // and reaches the final false.
                case BOXNO.BT_TRIM:
                    switch (nChNo)
                    {
                        case 1:
                            return this.STInFlag.HasFlag(ChangeSafeSetStereoInputFlags.ST1_TRIM);
                        case 2:
                            return this.STInFlag.HasFlag(ChangeSafeSetStereoInputFlags.ST2_TRIM);
                    }
                    break;

                case BOXNO.BT_IN_PCVOL:
                    switch (nChNo)
                    {
                        case 1:
                            return this.STInFlag.HasFlag(ChangeSafeSetStereoInputFlags.ST1_PCVOL);
                        case 2:
                            return this.STInFlag.HasFlag(ChangeSafeSetStereoInputFlags.ST2_PCVOL);
                    }
                    break;

                case BOXNO.BT_IN_EXTVOL:
                    switch (nChNo)
                    {
                        case 1:
                            return this.STInFlag.HasFlag(ChangeSafeSetStereoInputFlags.ST1_EXTVOL);
                        case 2:
                            return this.STInFlag.HasFlag(ChangeSafeSetStereoInputFlags.ST2_EXTVOL);
                    }
                    break;

                case BOXNO.BT_TONE:
                    switch (nChNo)
                    {
                        case 1:
                            return this.STInFlag.HasFlag(ChangeSafeSetStereoInputFlags.ST1_TONE);
                        case 2:
                            return this.STInFlag.HasFlag(ChangeSafeSetStereoInputFlags.ST2_TONE);
                    }
                    break;

                // Mono output boxes take channels 1-4. Channels 1 and 2 read the ODD_ and EVEN_
                // flags of MonoOutFlagA, and channels 3 and 4 read those of MonoOutFlagB, so
                // channel 3 with BT_PEQ tests MonoOutFlagB for ODD_PEQ.
                case BOXNO.BT_PEQ:
                    switch (nChNo)
                    {
                        case 1:
                            return this.MonoOutFlagA.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_PEQ);
                        case 2:
                            return this.MonoOutFlagA.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_PEQ);
                        case 3:
                            return this.MonoOutFlagB.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_PEQ);
                        case 4:
                            return this.MonoOutFlagB.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_PEQ);
                    }
                    break;

                case BOXNO.BT_OUT_PCVOL:
                    switch (nChNo)
                    {
                        case 1:
                            return this.MonoOutFlagA.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_PCVOL);
                        case 2:
                            return this.MonoOutFlagA.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_PCVOL);
                        case 3:
                            return this.MonoOutFlagB.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_PCVOL);
                        case 4:
                            return this.MonoOutFlagB.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_PCVOL);
                    }
                    break;

                case BOXNO.BT_OUT_EXTVOL:
                    switch (nChNo)
                    {
                        case 1:
                            return this.MonoOutFlagA.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_EXTVOL);
                        case 2:
                            return this.MonoOutFlagA.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_EXTVOL);
                        case 3:
                            return this.MonoOutFlagB.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_EXTVOL);
                        case 4:
                            return this.MonoOutFlagB.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_EXTVOL);
                    }
                    break;

                case BOXNO.BT_ARC:
                    switch (nChNo)
                    {
                        case 1:
                            return this.MonoOutFlagA.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_ARC);
                        case 2:
                            return this.MonoOutFlagA.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_ARC);
                        case 3:
                            return this.MonoOutFlagB.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_ARC);
                        case 4:
                            return this.MonoOutFlagB.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_ARC);
                    }
                    break;

                // Rec out channel 1 is the L side and channel 2 is the R side.
                case BOXNO.BT_RECOUT_PCVOL:
                    switch (nChNo)
                    {
                        case 1:
                            return this.RECOutFlag.HasFlag(ChangeSafeSetRecOutputFlags.L_PCVOL);
                        case 2:
                            return this.RECOutFlag.HasFlag(ChangeSafeSetRecOutputFlags.R_PCVOL);
                    }
                    break;
            }
            // Any box type not handled here, or a channel outside its range, counts as not safe.
            return false;
        }
    }
}
