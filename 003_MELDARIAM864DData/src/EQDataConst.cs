namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// EQパラメータの範囲・刻み (EQConst のテーブルから引く)
    /// </summary>
    public static class EQDataConst
    {
        /// <summary>ゲインの刻み[dB] (tbEQGain と同じ 0.5dB 刻み、微調整は 0.1dB)</summary>
        private const double GAIN_INCREMENTS = 0.5;
        /// <summary>
        /// This finer step is used when the app setting IsFineGain is on. It is read on every call,
        /// so a change applies immediately.
        /// </summary>
        private const double GAIN_INCREMENTS_FINE = 0.1;

        /// <summary>周波数の最小値</summary>
        public static double GetMinFreq(int nFilterType)
        {
            // The filter type indexes the tables directly. It must lie within the table range or
            // an index exception is thrown.
            return EQConst.tbMinPara[nFilterType].dFreq;
        }

        /// <summary>周波数の最大値</summary>
        public static double GetMaxFreq(int nFilterType)
        {
            return EQConst.tbMaxPara[nFilterType].dFreq;
        }

        /// <summary>ゲインの最小値</summary>
        public static double GetMinGain(int nFilterType)
        {
            return EQConst.tbMinPara[nFilterType].dGain;
        }

        /// <summary>ゲインの最大値</summary>
        public static double GetMaxGain(int nFilterType, BOXNO nBoxNo)
        {
            return EQConst.tbMaxPara[nFilterType].dGain;
        }

        /// <summary>ゲインの刻み</summary>
        public static double GetGainIncrements(FILTERKIND nFilterKind, BOXNO nBoxNo)
        {
            return M864DAppSettings.GetInstance().IsFineGain ? GAIN_INCREMENTS_FINE : GAIN_INCREMENTS;
        }

        /// <summary>QIndexの最小値</summary>
        public static int GetMinQIndex(int nFilterType)
        {
            return EQConst.tbMinPara[nFilterType].nQIndex;
        }

        /// <summary>QIndexの最大値</summary>
        public static int GetMaxQIndex(int nFilterType)
        {
            return EQConst.tbMaxPara[nFilterType].nQIndex;
        }

        /// <summary>
        /// Q値。12dB/oct の HPF/LPF は Coarse テーブル (0～50)、他は Fine テーブル (0～95)。
        /// </summary>
        public static double GetQValue(FILTERKIND nFilterKind, int nQIndex)
        {
            switch (nFilterKind)
            {
                case FILTERKIND.HPF12:
                case FILTERKIND.LPF12:
                    // nQIndex must fit the chosen table. The range is 0 to 50 for 12 dB/oct
                    // HPF/LPF, and 0 to 95 for all other kinds.
                    return EQConst.tbCoarseQ[nQIndex];
                default:
                    return EQConst.tbFineQ[nQIndex];
            }
        }

        /// <summary>Q選択可否 (係数計算で Q を使うフィルタ)</summary>
        public static bool IsSelectableQ(FILTERKIND nFilterKind)
        {
            switch (nFilterKind)
            {
                case FILTERKIND.PEQ:
                case FILTERKIND.HPF12:
                case FILTERKIND.LPF12:
                case FILTERKIND.APF:
                case FILTERKIND.Notch:
                    return true;
            }
            return false;
        }

        /// <summary>周波数選択可否 (最小値と最大値が異なる)</summary>
        public static bool IsSelectableFreq(FILTERKIND nFilterKind)
        {
            // Table values are compared exactly. A kind whose minimum equals its maximum has a
            // fixed frequency and no selector.
            return EQConst.tbMinPara[(int)nFilterKind].dFreq != EQConst.tbMaxPara[(int)nFilterKind].dFreq;
        }

        /// <summary>ゲイン選択可否 (最小値と最大値が異なる)</summary>
        public static bool IsSelectableGain(FILTERKIND nFilterKind)
        {
            return EQConst.tbMinPara[(int)nFilterKind].dGain != EQConst.tbMaxPara[(int)nFilterKind].dGain;
        }

        /// <summary>オクターブ(バンド幅)表示可否。バンド幅テーブルは tbFineQ と並ぶ。</summary>
        public static bool IsEnableOctaveDisp(FILTERKIND nFilterKind)
        {
            // A bandwidth display exists only for PEQ and Notch. Other Q-selectable kinds show Q
            // only.
            return nFilterKind == FILTERKIND.PEQ || nFilterKind == FILTERKIND.Notch;
        }

        /// <summary>
        /// 周波数を細かい刻み (3桁) で扱うか。EQオプションの微調整設定に従い、無しは周波数テーブル刻み。
        /// </summary>
        public static bool IsFreqIncrementsFine(BOXNO nBoxNo)
        {
            // This is a global app setting, so the result is the same for every box.
            return M864DAppSettings.GetInstance().IsFineFreq;
        }
    }
}
