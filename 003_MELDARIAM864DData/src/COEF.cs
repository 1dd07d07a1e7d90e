namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// IIR(バイクアッド)係数 : a0..a2 フィードフォワード、b1..b2 フィードバック
    /// </summary>
    public class COEF
    {
        public double a0;
        public double a1;
        public double a2;
        public double b1;
        public double b2;

        public COEF()
        {
            // A new object starts as the through filter.
            Reset();
        }

        /// <summary>
        /// スルー(素通し)の係数に戻す
        /// </summary>
        public void Reset()
        {
            // With a0 = 1 and every other coefficient 0, the output equals the input.
            a0 = 1.0;
            a1 = 0.0;
            a2 = 0.0;
            b1 = 0.0;
            b2 = 0.0;
        }
    }
}
