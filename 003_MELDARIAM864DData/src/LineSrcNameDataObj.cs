/*
 * Builds the display name for one line-source module input from its stereo group and source
 * number.
 */
using System;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// LINE SRC モジュール入力名称取得クラス。
    /// </summary>
    [Serializable]
    public class LineSrcNameDataObj : NameDataObj
    {
        public LineSrcNameDataObj(LineSourceInfo nInfo)
        {
            SrcInfo = nInfo;
        }

        public LineSourceInfo SrcInfo { get; private set; }

        #region IStaticData メンバ

        /// <summary> 初期化 </summary>
        public override void InitializeData()
        {
            // For example, IsST1 true and Source 3 give "ST1-3"; IsST1 false gives "ST2-3".
            NameText = String.Format("ST{0}-{1}", (SrcInfo.IsST1 ? 1 : 2), SrcInfo.Source);
        }

        #endregion
    }
}
