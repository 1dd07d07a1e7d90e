/*
 * Computes the five coefficients a0, a1, a2, b1 and b2 of one second-order filter section from an
 * EQParam. Calc picks a routine by filter kind from a table. Each routine clamps its inputs,
 * derives an angle from the frequency and CONSTVALUE.FS, and overwrites the shared m_coef. Apply
 * then gives m_coef and an operation code to a caller-supplied action. Subclasses reuse m_coef and
 * override Apply with their own codes.
 */
namespace MELDARIA.M864D.Data {
    using System;
    using System.Collections.Generic;

    public class EQCoef {
        /// <summary>
        /// The one coefficient set that every routine overwrites and Apply exposes; subclasses
        /// write it as well.
        /// </summary>
        protected COEF m_coef;
        private Dictionary<FILTERKIND, Action<EQParam>> m_tblCalc;

        public EQCoef() {
            m_coef = new COEF();
            m_tblCalc = new Dictionary<FILTERKIND, Action<EQParam>>();
            m_tblCalc.Add(FILTERKIND.Thru, ThruCoef_Calc);
            m_tblCalc.Add(FILTERKIND.PEQ, PEQCoef_Calc);
            m_tblCalc.Add(FILTERKIND.LPF6, LPF6Coef_Calc);
            m_tblCalc.Add(FILTERKIND.LPF12, LPF12Coef_Calc);
            m_tblCalc.Add(FILTERKIND.HPF6, HPF6Coef_Calc);
            m_tblCalc.Add(FILTERKIND.HPF12, HPF12Coef_Calc);
            m_tblCalc.Add(FILTERKIND.APF, APFCoef_Calc);
            m_tblCalc.Add(FILTERKIND.LoAttBst, LoAttBstCoef_Calc);
            m_tblCalc.Add(FILTERKIND.HiAttBst, HiAttBstCoef_Calc);
            m_tblCalc.Add(FILTERKIND.Notch, NotchCoef_Calc);
            m_tblCalc.Add(FILTERKIND.HornEQ, HornEQCoef_Calc);
        }

        /// <summary>
        /// Filter mode 0 resets the section whatever the kind is. Otherwise a kind missing from the
        /// table throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public virtual void Calc(EQParam eqParam) {
            if (eqParam.nFilterMode!=0) {
                var action = m_tblCalc[eqParam.fkFilter];
                if(action!=null) {
                    action.Invoke(eqParam);
                    return;
                }
            } else {
                m_coef.Reset();
            }
        }
        /// <summary>
        /// Indexed by gain in half-dB steps minus one: 36 entries cover 0.5 to 18 dB.
        /// HornEQCoef_Calc copies the chosen entry into eqParam.dFreq.
        /// </summary>
        static private readonly double[] g_tbHEQFreq = { 21989.0, 21248.0, 20736.0, 20345.0, 20034.0, 19779.0, 19566.0, 19387.0,
                        19234.0, 19103.0, 18989.0, 18891.0, 18806.0, 18731.0, 18666.0, 18608.0,
                        18558.0, 18514.0, 18474.0, 18440.0, 18409.0, 18382.0, 18358.0, 18337.0,
                        18318.0, 18301.0, 18287.0, 18273.0, 18262.0, 18251.0, 18242.0, 18234.0,
                        18226.0, 18220.0, 18214.0, 18209.0 };

        /// <summary>
        /// The comparison is exact, so coefficients that differ from a0 = 1 and zero elsewhere only
        /// by rounding give false.
        /// </summary>
        public bool IsThrough() {

            if (m_coef.a0 == 1 && m_coef.a1 == 0  && m_coef.a2 == 0 &&
                m_coef.b1 == 0 && m_coef.b2 == 0 )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The base class passes code 0; AttnCoef and TrimCoef pass 1, and DelayCoef passes 2.
        /// </summary>
        public virtual void Apply(Action<COEF,int> dlgOperation) {
            dlgOperation.Invoke(m_coef,0);
        }

        private void ThruCoef_Calc(EQParam eqParam) {
            m_coef.Reset();
        }

        /// <summary>
        /// Peaking section: frequency is held to the CONSTVALUE limits, gain to ±15 dB and Q to
        /// 0.01 to 70. Cut and boost swap b1_2 and c1_2 between numerator and denominator, so a cut
        /// is the exact inverse of the equal boost. At 0 dB the two terms match and the section is
        /// flat. b1 and b2 hold the denominator terms negated.
        /// </summary>
        private void PEQCoef_Calc(EQParam eqParam) {
            if (eqParam.dFreq<CONSTVALUE.g_dFreqMin) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            } else if (eqParam.dFreq>CONSTVALUE.g_dFreqMax) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            if (eqParam.dGain<-15) {
                eqParam.dGain = -15;
            } else if (eqParam.dGain>15) {
                eqParam.dGain = 15;
            }

            if (eqParam.dQValue<0.01) {
                eqParam.dQValue = 0.01;
            } else if (eqParam.dQValue>70.0) {
                eqParam.dQValue = 70.0;
            }

            double gainCoef,w,coef;
            double prewarpAngle = (Math.PI*eqParam.dFreq)/CONSTVALUE.FS;

            // Linear amplitude of the gain magnitude: 6 dB gives 10^0.3 ≈ 1.995, which is the
            // section's gain at the centre frequency.
            gainCoef = Math.Pow(10.0,(Math.Abs(eqParam.dGain)/2.0)/10.0);
            w = Math.Tan(prewarpAngle);
            double b1_2 = w/eqParam.dQValue;
            double wSquare = w*w;
            double c1_2 = (gainCoef*w)/eqParam.dQValue;


            if (eqParam.dGain<0) {
                coef = 1.0+c1_2+wSquare;
                m_coef.a0 = (1.0+b1_2+wSquare)/coef;
                m_coef.a1 = (2.0*(wSquare-1.0))/coef;
                m_coef.a2 = (1.0-b1_2+wSquare)/coef;
                m_coef.b1 = (2.0*(1.0-wSquare))/coef;
                m_coef.b2 = -(1.0-c1_2+wSquare)/coef;

            } else {
                coef = 1.0+b1_2+wSquare;
                m_coef.a0 = (1.0+c1_2+wSquare)/coef;
                m_coef.a1 = (2*(wSquare-1.0))/coef;
                m_coef.a2 = (1.0-c1_2+wSquare)/coef;
                m_coef.b1 = (2*(1.0-wSquare))/coef;
                m_coef.b2 = -(1.0-b1_2+wSquare)/coef;
            }
        }

        /// <summary>
        /// First-order low-pass with the prewarped cutoff scaled by dAlpha. Because a0 = a1, the
        /// gain at DC is 2k/(2k) = 1. For example, f = FS/4 with dAlpha 1 gives k = 1, a0 = a1 =
        /// 0.5 and b1 = 0.
        /// </summary>
        private void LPF6Coef_Calc(EQParam eqParam) {
            if (eqParam.dFreq<CONSTVALUE.g_dFreqMin) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            } else if (eqParam.dFreq>CONSTVALUE.g_dFreqMax) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            double Theta = (Math.PI*eqParam.dFreq)/CONSTVALUE.FS;
            double scFactor = Math.Tan( Theta ) * eqParam.dAlpha; 

            m_coef.a0 = scFactor/(1.0+scFactor);
            m_coef.a1 = m_coef.a0;
            m_coef.a2 = 0.0;
            m_coef.b1 = (1.0 - scFactor)/(1.0 + scFactor);
            m_coef.b2 = 0.0;
        }

        /// <summary>
        /// Second-order low-pass with Q held to 0.5 to 2.562915. The numerator a0, 2·a0, a0 puts a
        /// double zero at Nyquist, and the DC gain works out to 4k²/c1 over 4k²/c1, which is 1.
        /// </summary>
        private void LPF12Coef_Calc(EQParam eqParam) {
            if (eqParam.dFreq<CONSTVALUE.g_dFreqMin) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            } else if (eqParam.dFreq>CONSTVALUE.g_dFreqMax) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            if (eqParam.dQValue<0.5) {
                eqParam.dQValue = 0.5;
            } else if (eqParam.dQValue>2.562915) {
                eqParam.dQValue = 2.562915;
            }

            double Theta = (Math.PI*eqParam.dFreq)/CONSTVALUE.FS;
            double scFactor = Math.Tan( Theta ) * eqParam.dAlpha;
            double kDivQ = scFactor/eqParam.dQValue;
            double kSquare = scFactor*scFactor;
            double c1 = 1.0+kDivQ+kSquare;

            m_coef.a0 = kSquare/c1;
            m_coef.a1 = 2.0*m_coef.a0;
            m_coef.a2 = m_coef.a0;
            m_coef.b1 = 2.0*((1.0-kSquare)/c1);
            m_coef.b2 = -(1.0-kDivQ+kSquare)/c1;
        }

        /// <summary>
        /// First-order high-pass. Here dAlpha divides the tangent, so it moves the cutoff the
        /// opposite way from LPF6. Because a1 = -a0, there is a zero at DC.
        /// </summary>
        private void HPF6Coef_Calc(EQParam eqParam) {
            if (eqParam.dFreq<CONSTVALUE.g_dFreqMin) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            } else if (eqParam.dFreq>CONSTVALUE.g_dFreqMax) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            double Theta = (Math.PI*eqParam.dFreq)/CONSTVALUE.FS;
            double scFactor = Math.Tan( Theta ) / eqParam.dAlpha;

            m_coef.a0 = 1.0/(1.0+scFactor);
            m_coef.a1 = -m_coef.a0;
            m_coef.a2 = 0.0;
            m_coef.b1 = (1.0-scFactor)/(1.0+scFactor);
            m_coef.b2 = 0.0;
        }

        /// <summary>
        /// Second-order high-pass. The numerator a0, -2·a0, a0 puts a double zero at DC, and Q has
        /// the same limits as LPF12.
        /// </summary>
        private void HPF12Coef_Calc(EQParam eqParam) {
            if (eqParam.dFreq<CONSTVALUE.g_dFreqMin) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            } else if (eqParam.dFreq>CONSTVALUE.g_dFreqMax) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            if (eqParam.dQValue<0.5) {
                eqParam.dQValue = 0.5;
            } else if (eqParam.dQValue>2.562915) {
                eqParam.dQValue = 2.562915;
            }

            double Theta = (Math.PI*eqParam.dFreq)/CONSTVALUE.FS;
            double scFactor = Math.Tan( Theta ) / eqParam.dAlpha;
            double kDivQ = scFactor/eqParam.dQValue;
            double kSquare = scFactor*scFactor;
            double c1 = 1.0+kDivQ+kSquare;

            m_coef.a0 = 1.0/c1;
            m_coef.a1 = -2.0*m_coef.a0;
            m_coef.a2 = m_coef.a0;
            m_coef.b1 = 2.0*((1.0-kSquare)/c1);
            m_coef.b2 =  -(1.0-kDivQ+kSquare)/c1;
        }

        /// <summary>
        /// All-pass section with Q held to about 0.267 to 69.25. Since twoSinBeta² = 2 −
        /// 2cos(2·Beta), a1 = −2cos(2πf/FS)/C01. With a2 = 1 and b2 = −a0, the numerator is the
        /// denominator reversed, which gives unit magnitude at every frequency.
        /// </summary>
        private void APFCoef_Calc(EQParam eqParam) {
            if (eqParam.dFreq<CONSTVALUE.g_dFreqMin) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            } else if (eqParam.dFreq>CONSTVALUE.g_dFreqMax) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            if (eqParam.dQValue < 0.266666667) {
                eqParam.dQValue = 0.266666667;
            } else if (eqParam.dQValue > 69.24876028) {
                eqParam.dQValue = 69.24876028;
            }

            double Beta = (Math.PI * eqParam.dFreq) / CONSTVALUE.FS;
            double Alpha = 1.0 / (2.0 * eqParam.dQValue);
            double twoSinBeta = 2.0 * Math.Sin(Beta);
            double alphaTwoSinBeta = Alpha * twoSinBeta;

            double C01 = 1.0 + alphaTwoSinBeta;
            m_coef.a0 = (1.0 - alphaTwoSinBeta) / C01;
            m_coef.a1 = (twoSinBeta * twoSinBeta - 2) / C01;
            m_coef.a2 = 1.0;
            m_coef.b1 = -m_coef.a1;
            m_coef.b2 = -(1.0 - alphaTwoSinBeta) / C01;
        }


        /// <summary>
        /// High shelf with frequency held to 6000 Hz up to the maximum and gain held to ±15 dB. In
        /// the boost branch, tracing z = 1 gives 4t²/4t², so the gain at DC is 1, while z = −1
        /// gives 4V/4, so the gain at Nyquist is V. For +6 dB that is about 1.995. The cut branch
        /// swaps numerator and denominator, so the Nyquist gain becomes 1/V.
        /// </summary>
        private void HiAttBstCoef_Calc(EQParam eqParam) {
            if (eqParam.dFreq<6000) {
                eqParam.dFreq = 6000;
            } else if (eqParam.dFreq>CONSTVALUE.g_dFreqMax) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            if (eqParam.dGain<-15) {
                eqParam.dGain = -15;
            } else if (eqParam.dGain>15) {
                eqParam.dGain = 15;
            }

            double theta = (Math.PI*eqParam.dFreq)/CONSTVALUE.FS;
            double V,tanTheta,tanThetaSquare,tmp,denom;
            V = Math.Pow(10.0,(Math.Abs(eqParam.dGain))/20);
            tanTheta = Math.Tan(theta);
            tanThetaSquare = tanTheta*tanTheta;
            tmp = Math.Sqrt(V);

            if (eqParam.dGain>=0) {
                denom = (1+tanTheta)*(1+tanTheta);

                m_coef.a0 = ((tmp+tanTheta)*(tmp+tanTheta))/denom;
                m_coef.a1 = (2.0*(tanThetaSquare-V))/denom;
                m_coef.a2 = ((tmp-tanTheta)*(tmp-tanTheta))/denom;
                m_coef.b1 = (2*(1.0-tanThetaSquare))/denom;
                m_coef.b2 = -((1-tanTheta)*(1-tanTheta))/denom;
            } else {
                denom = (tmp+tanTheta)*(tmp+tanTheta);
                m_coef.a0 = ((1+tanTheta)*(1+tanTheta))/denom;
                m_coef.a1 = (2.0*(tanThetaSquare-1.0))/denom;
                m_coef.a2 = ((1-tanTheta)*(1-tanTheta))/denom;
                m_coef.b1 = (2.0*(V-tanThetaSquare))/denom;
                m_coef.b2 = -((tmp-tanTheta)*(tmp-tanTheta))/denom;
            }
        }

        /// <summary>
        /// Low shelf with frequency held to 500 Hz at most. In the boost branch the DC gain traces
        /// to 4V·t²/4t², which is V, and the Nyquist gain is 1. The cut branch inverts this to give
        /// 1/V at DC.
        /// </summary>
        private void LoAttBstCoef_Calc(EQParam eqParam) {
            if (eqParam.dFreq<CONSTVALUE.g_dFreqMin) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            } else if (eqParam.dFreq>500) {
                eqParam.dFreq = 500;
            }

            if (eqParam.dGain<-15) {
                eqParam.dGain = -15;
            } else if (eqParam.dGain>15) {
                eqParam.dGain = 15;
            }


            double theta = (Math.PI*eqParam.dFreq)/CONSTVALUE.FS;
            double V,tanTheta,tanThetaSquare,tmp1;
            V = Math.Pow(10.0,(Math.Abs(eqParam.dGain))/20);
            tanTheta = Math.Tan(theta);
            tanThetaSquare = tanTheta * tanTheta;
            tmp1 = Math.Sqrt(V);
            // From here on theta no longer holds the angle but sqrt(V)·tanθ, so θ² = V·t² in the
            // formulas below.
            theta = tmp1 * tanTheta;

            if (eqParam.dGain>=0) {
                m_coef.a0 = ((1+theta)*(1+theta))/((1+tanTheta)*(1+tanTheta));
                m_coef.a1 = (2*(V*tanThetaSquare-1.0))/((1+tanTheta)*(1+tanTheta));
                m_coef.a2 = ((1-theta)*(1-theta))/((1+tanTheta)*(1+tanTheta));
                m_coef.b1 = (2.0*(1.0-tanThetaSquare))/((1+tanTheta)*(1+tanTheta));
                m_coef.b2 = -((1-tanTheta)*(1-tanTheta))/((1+tanTheta)*(1+tanTheta));
            } else {

                m_coef.a0 = ((1+tanTheta)*(1+tanTheta)) / ((1+theta)*(1+theta));
                m_coef.a1 = (2*(tanThetaSquare-1.0))/((1+theta)*(1+theta));
                m_coef.a2 = ((1-tanTheta)*(1-tanTheta))/((1+theta)*(1+theta));
                m_coef.b1 = (2*(1-V*tanThetaSquare))/((1+theta)*(1+theta));
                m_coef.b2 = -((1-theta)*(1-theta))/((1+theta)*(1+theta));
            }
        }

        /// <summary>
        /// Notch with Q held to about 8.65 to 69.25. a0 = a2 and a1 = −2cos(2πf/FS)/C01 place the
        /// numerator zeros on the unit circle at dFreq, so the gain there is zero.
        /// </summary>
        private void NotchCoef_Calc(EQParam eqParam) {
            if (eqParam.dFreq<CONSTVALUE.g_dFreqMin) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMin;
            } else if (eqParam.dFreq>CONSTVALUE.g_dFreqMax) {
                eqParam.dFreq = CONSTVALUE.g_dFreqMax;
            }

            if (eqParam.dQValue < 8.651358596) {
                eqParam.dQValue = 8.651358596;
            } else if (eqParam.dQValue > 69.24876028) {
                eqParam.dQValue = 69.24876028;
            }

            double Beta = (3.14159265 * eqParam.dFreq) / CONSTVALUE.FS;
            double Alpha = 1.0 / (2.0 * eqParam.dQValue);
            double twoSinBeta = 2.0 * Math.Sin(Beta);
            double alphaTwoSinBeta = Alpha * twoSinBeta;

            double C01 = 1.0 + alphaTwoSinBeta;
            m_coef.a0 = 1.0 / C01;
            m_coef.a1 = (twoSinBeta * twoSinBeta - 2.0) / C01;
            m_coef.a2 = 1.0 / C01;
            m_coef.b1 = -m_coef.a1;
            m_coef.b2 = -(1 - alphaTwoSinBeta) / C01;
        }

        /// <summary>
        /// Gain is held to 0 to 18 dB and the caller's frequency is replaced by a table entry. The
        /// index is round(gain·2) − 1, and Convert.ToInt32 rounds halves to even. So 6 dB gives
        /// index 11, which is 18891 Hz, 18 dB gives the last entry, and 0.25 dB rounds to 0 and
        /// resets.
        /// </summary>
        private void HornEQCoef_Calc(EQParam eqParam) {
            if (eqParam.dGain < 0) {
                eqParam.dGain = 0;
            } else if (eqParam.dGain > 18) {
                eqParam.dGain = 18;
            }

            // Gain that rounds to zero half-dB steps means pass-through; this also keeps the table
            // index below from reaching -1.
            if (Convert.ToInt32(eqParam.dGain * 2) <= 0) {
                m_coef.Reset();
                return;
            }

            eqParam.dFreq = g_tbHEQFreq[Convert.ToInt32(eqParam.dGain * 2) - 1];

            // Unlike the other kinds, this angle uses 2π·f/FS. The first-order section has a DC
            // gain of (1+x)/(1+x) = 1 and a Nyquist gain of gHEQ. For 6 dB, gHEQ = 10^(7.6/20) ≈
            // 2.40.
            double tHEQ = (2.0 * Math.PI * eqParam.dFreq) / CONSTVALUE.FS;

            double xHEQ = (Math.Sin(tHEQ) - 1.0) / Math.Cos(tHEQ);
			double gHEQ = Math.Pow(10.0, ((eqParam.dGain + 1.6) / 20.0));
            m_coef.a0 = (1 + xHEQ + (1 - xHEQ) * gHEQ) / 2.0;
            m_coef.a1 = (1 + xHEQ - (1 - xHEQ) * gHEQ) / 2.0;
            m_coef.a2 = 0.0;
            m_coef.b1 = -xHEQ;
            m_coef.b2 = 0.0;
        }
    }
}
