namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// EQパラメータ構造体
    /// </summary>
    public struct EQParam
    {
        //フィルタ特性
        public FILTERKIND fkFilter;
        //フィルタ特性の設定モード(周波数優先/ゲイン優先)
        public int nFilterMode;
        //周波数
        public double dFreq;
        //ゲイン
        public double dGain;
        //Ｑ値
        public double dQValue;
        //DSP処理用Ｑ値(Zパス)
        public double dAlpha;
    }

    /// <summary>
    /// 周波数ゲイン情報
    /// </summary>
    public struct FREQGAIN
    {
        public double dFreq;
        public double dGain;
    }

    /// <summary>
    /// 周波数ポジション情報
    /// </summary>
    public struct FREQPOS
    {
        public double dFreq;
        public int nPos;
    }  
}
