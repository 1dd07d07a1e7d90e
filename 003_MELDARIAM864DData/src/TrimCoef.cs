/*
 * Computes the same single-term gain multiplier as AttnCoef through its own override and passes it
 * on with operation code 1. For example, +6 dB with polarity 1 gives a0 ≈ −1.995.
 */
namespace MELDARIA.M864D.Data {
	using System;

	public class TrimCoef : AttnCoef {
		public TrimCoef():base() {
		}

        public override void Calc(double dGain, double dPolarity) {
            if (dGain > g_nMaxChdivGain) {
                dGain = g_nMaxChdivGain;
            }
            if (dPolarity != 0) {
                dPolarity = 1.0;
            }

            if (dGain < g_nMinChdivGain) {
                m_coef.a0 = Math.Pow(-1, dPolarity) * Math.Pow(10, (g_nMinChdivGain*4) / 20);
            } else {
                m_coef.a0 = Math.Pow(-1, dPolarity) * Math.Pow(10, (dGain) / 20);
            }
            m_coef.a1 = 0.0;
            m_coef.a2 = 0.0;
            m_coef.b1 = 0.0;
            m_coef.b2 = 0.0;
        }

		public override void Apply(Action<COEF,int> dlgOperation) {
			dlgOperation.Invoke(m_coef,1);
		}
	}
}
