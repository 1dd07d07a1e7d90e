/*
 * Stores a delay count in a1 of an otherwise zero coefficient set and passes it on with operation
 * code 2; a count above 65535 becomes 0.
 */
namespace MELDARIA.M864D.Data {
    using System;

    public class DelayCoef : EQCoef {
		public DelayCoef():base() {
			m_coef.a0 = 0.0;
		}

		public void Calc(int dDelay) {
			if (dDelay > 65535) {
				dDelay = 0;
			}
			m_coef.a0 = 0.0;
			m_coef.a1 = dDelay;
			m_coef.a2 = 0.0;
			m_coef.b1 = 0.0;
			m_coef.b2 = 0.0;
		}

		public override void Apply(Action<COEF,int> dlgOperation) {
			dlgOperation.Invoke(m_coef,2);
		}
	}
}
