using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// チャンネル種別ごとのボックス構成を引くクラス
    /// </summary>
    public static class BoxSearchHelper
    {
        /// <summary>
        /// ブロック図モジュールのボックス並び (チャンネル種別ごと、表示順)
        /// </summary>
        private static readonly Dictionary<ChKind, BoxType[]> dicFlowBoxTypes = new Dictionary<ChKind, BoxType[]>
        {
            { ChKind.MonoInput,   new BoxType[] { BoxType.GAIN, BoxType.METER, BoxType.FADER, BoxType.TONE, BoxType.FBS } },
            { ChKind.StereoInput, new BoxType[] { BoxType.TRIM, BoxType.METER, BoxType.FADER, BoxType.TONE, BoxType.AUTOMUTE } },
            { ChKind.MonoOutput,  new BoxType[] { BoxType.PEQ, BoxType.ARC, BoxType.ATT, BoxType.METER, BoxType.FADER } },
            { ChKind.RecOutput,   new BoxType[] { BoxType.ATT, BoxType.METER, BoxType.FADER } },
        };

        /// <summary>
        /// ブロック図モジュールに無い、そのチャンネル種別のパラメータボックス
        /// (モノ入力のオートミュート、マトリクス)
        /// </summary>
        private static readonly Dictionary<ChKind, BoxType[]> dicOtherBoxTypes = new Dictionary<ChKind, BoxType[]>
        {
            { ChKind.MonoInput,   new BoxType[] { BoxType.AUTOMUTE } },
            { ChKind.Matrix,      new BoxType[] { BoxType.MATRIX } },
        };

        /// <summary>
        /// ブロック図モジュールのボックス種別を列挙する。
        /// </summary>
        public static IEnumerable<BoxType> FlowViewModuleBoxTypeEnumeration(ChKind nChKind)
        {
            // Kinds without an entry, such as Matrix, yield no flow boxes.
            if (dicFlowBoxTypes.ContainsKey(nChKind))
            {
                foreach (BoxType nBoxType in dicFlowBoxTypes[nChKind])
                    yield return nBoxType;
            }
        }

        /// <summary>
        /// チャンネル種別の持つボックス種別 (メーターを含む) を列挙する。
        /// 入力・録音出力のマトリクスは行チャンネルとして別に扱うので含まない。
        /// </summary>
        public static IEnumerable<BoxType> BoxTypeEnumeration(ChKind nChKind)
        {
            // Flow boxes come first, so the other boxes are numbered after them. For example,
            // MonoInput AUTOMUTE gets order 5.
            foreach (BoxType nBoxType in FlowViewModuleBoxTypeEnumeration(nChKind))
                yield return nBoxType;

            if (dicOtherBoxTypes.ContainsKey(nChKind))
            {
                foreach (BoxType nBoxType in dicOtherBoxTypes[nChKind])
                    yield return nBoxType;
            }
        }

        /// <summary>
        /// チャンネル種別の持つパラメータボックス種別 (メーターを除く) を列挙する。
        /// </summary>
        public static IEnumerable<BoxType> SPBoxTypeEnumeration(ChKind nChKind)
        {
            foreach (BoxType nBoxType in BoxTypeEnumeration(nChKind))
            {
                // Only METER is dropped. All other boxes keep their order.
                if (nBoxType != BoxType.METER)
                    yield return nBoxType;
            }
        }

        /// <summary>
        /// チャンネル内のボックス順を返す。無い場合は -1。
        /// </summary>
        public static int GetBoxOrder(ChKind nChKind, BoxType nBoxType)
        {
            // The count includes METER and follows the array order in the dictionaries, so
            // reordering those arrays changes every order. For example, MonoOutput ATT is 2 and
            // FADER is 4. If a type appeared twice, the first position would win.
            int nOrder = 0;
            foreach (BoxType nType in BoxTypeEnumeration(nChKind))
            {
                if (nType == nBoxType)
                    return nOrder;
                nOrder++;
            }
            return -1;
        }
    }
}
