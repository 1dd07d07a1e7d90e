/*
 * Internal value that holds dFreq together with its coswt, cos2wt, sinwt and sin2wt terms.
 */
namespace MELDARIA.M864D.Data
{
    internal struct WAVEPARA
    {
        public double dFreq;
        public double coswt;
        public double cos2wt;
        public double sinwt;
        public double sin2wt;
    }
}
