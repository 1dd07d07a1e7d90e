/*
 * Turns a gain in dB and a polarity flag into one multiplier held in a0, with every other term
 * zeroed, and passes it on with operation code 1.
 */
namespace MELDARIA.M864D.Data {
    using System;

    public class AttnCoef : EQCoef {
        public static readonly double g_nMaxChdivGain = 15.0;
        public static readonly double g_nMinChdivGain = -15.0;

        public virtual void Calc(double dGain, double dPolarity) {
            if (dGain > g_nMaxChdivGain) {
                dGain = g_nMaxChdivGain;
            }
            // Any nonzero polarity becomes exactly 1, so Math.Pow(-1, dPolarity) gives -1 and
            // never NaN for a fractional value.
            if (dPolarity != 0) {
                dPolarity = 1.0;
            }

            // Below -15 dB the exponent is -15·4 = -60 dB, so a0 is ±0.001 instead of about
            // ±0.178.
            if (dGain < g_nMinChdivGain) {
                m_coef.a0 = Math.Pow(-1, dPolarity) *Math.Pow( 10, (g_nMinChdivGain*4.0)/20 );
            } else {
                m_coef.a0 = Math.Pow(-1, dPolarity) * Math.Pow(10, (dGain) / 20);
            }
            m_coef.a1 = 0.0;
            m_coef.a2 = 0.0;
            m_coef.b1 = 0.0;
            m_coef.b2 = 0.0;
        }

        public override void Apply(Action<COEF, int> dlgOperation) {
            dlgOperation.Invoke(m_coef, 1);
        }

    }
}
