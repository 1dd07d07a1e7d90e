using System;
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 自動マイク(ZM) ID番号と機能番号(1起算)の組
    /// </summary>
    public class ZMFuncInfo
    {
        /// <summary>
        /// Shared by all callers; access is guarded by the lock in GetZMFuncInfo.
        /// </summary>
        private static readonly Dictionary<int, ZMFuncInfo> dicZMFuncInfo = new Dictionary<int, ZMFuncInfo>();

        private ZMFuncInfo(int nIDNo, int nFuncNo)
        {
            this.IDNo = nIDNo;
            this.FuncNo = nFuncNo;
        }

        /// <summary>ID番号(1起算)</summary>
        public int IDNo { get; private set; }

        /// <summary>機能番号(1起算、ボタン1～8、ボリューム9)</summary>
        public int FuncNo { get; private set; }

        /// <summary>
        /// 同じ組には同じインスタンスを返す
        /// </summary>
        public static ZMFuncInfo GetZMFuncInfo(int nIDNo, int nFuncNo)
        {
            // The ID goes in the upper 16 bits and the function number in the lower 16. Example:
            // ID 2 with function 9 gives 0x20009.
            int nKey = nIDNo << 16 | nFuncNo;
            ZMFuncInfo nInfo;
            // The lock makes check-and-add atomic, so concurrent callers still get one instance
            // per pair.
            lock (dicZMFuncInfo)
            {
                if (!dicZMFuncInfo.TryGetValue(nKey, out nInfo))
                {
                    nInfo = new ZMFuncInfo(nIDNo, nFuncNo);
                    dicZMFuncInfo[nKey] = nInfo;
                }
            }
            return nInfo;
        }

        /// <summary>
        /// ボタン列の列挙子 : bFirst=true で前半(1～4)、false で後半(5～8)
        /// </summary>
        public static IEnumerable<ZMFuncInfo> ZMButtonFuncInfoEnumeration(int nIDNo, bool bFirst)
        {
            // Integer division: with an odd maximum, the last button is in neither half.
            int nHalf = DataConst.M_ZM_BUTTON_MAX / 2;
            int nStart = bFirst ? 1 : nHalf + 1;
            for (int nFuncNo = nStart; nFuncNo < nStart + nHalf; nFuncNo++)
            {
                yield return GetZMFuncInfo(nIDNo, nFuncNo);
            }
        }
    }
}
