/*
 * Produces the display name for one channel as "kind:number". Recording outputs take their number
 * from a label table indexed by Channel, while every other kind uses ChNo.
 */
using System;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// チャンネル名・リアルタイムメータ表示用 名称取得クラス。
    /// </summary>
    [Serializable]
    public class ChNameDataObj : NameDataObj
    {
        /// <summary> チャンネル名・リアルタイムメータ表示用名称データオブジェクトのコンストラクタ </summary>
        /// <param name="nInfo"> チャンネル情報 </param>
        public ChNameDataObj(ChannelInfo nInfo)
        {
            ChInfo = nInfo;
        }

        /// <summary> チャンネル情報 </summary>
        public ChannelInfo ChInfo { get; private set; }

        #region IStaticData メンバ

        /// <summary> 初期化 </summary>
        public override void InitializeData()
        {
            String strKind = ChKindEnumExtension.ToStringExt(ChInfo.ChKind);

            // 種別名と番号を結合する。例）"INPUT:1" "OUTPUT:2"

            if (ChInfo.ChKind == ChKind.RecOutput)
            {
                // Channel is used directly as an index, so it must lie within the bounds of
                // tbRecOutChNoText.
                NameText = String .Format("{0}:{1}", strKind, ContactDataObj.tbRecOutChNoText[ChInfo.Channel]);
            }
            else
            {
                NameText = String.Format("{0}:{1}", strKind, ChInfo.ChNo);
            }
        }
        #endregion
    }
}
