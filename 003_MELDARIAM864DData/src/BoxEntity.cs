/*
 * Builds a shared table of immutable box descriptors once, in the static constructor. Each
 * descriptor is keyed by one integer that packs channel kind, channel and box type, and
 * GetBoxEntity hands them out from that table. The table is filled in three passes: per-kind box
 * types for each channel, a NONE-type entry for each channel from ChannelInfo, and MATRIX-type
 * entries for each matrix row. A later pass replaces any earlier entry with the same key. The key
 * packing appears in four places and must stay identical in all of them, or lookups will miss.
 */
using System;
using System.Collections.Generic;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary> 基本的なユニットボックス情報 </summary>
    [Serializable]
    public sealed class BoxEntity : ICloneable
    {
        /// <summary> 未割当時のボックス情報 </summary>
        private static readonly BoxEntity infoNoAssign = new BoxEntity(ChKind.None, 0, BoxType.NONE);
        /// <summary> ボックス情報のハッシュテーブル</summary>
        private static readonly Dictionary<int, BoxEntity> dicBoxInfo = new Dictionary<int, BoxEntity>();

        /// <summary> ユニットボックス情報の初期化を行う </summary>
        static BoxEntity()
        {
            // The key puts the kind in bits 16 and up, the channel in bits 8–15 and the box type
            // in bits 0–7. For example, a kind value of 2, channel 3 and type 1 give 0x020301.
            // Keys stay distinct only while channel and box type each fit in one byte.
            Action<ChKind> addBoxInfo = (nChKind) =>
                {
                    foreach (int nCh in DataConst.MaxChannelEnumeration(nChKind))
                    {
                        foreach (BoxType nBoxType in BoxSearchHelper.BoxTypeEnumeration(nChKind))
                        {
                            int nKey = (Convert.ToInt32(nChKind) << (2 * 8))
                                        | (nCh << (1 * 8)) | Convert.ToInt32(nBoxType);
                            // The indexer assignment overwrites rather than throws, so a duplicate
                            // key keeps the descriptor written last.
                            dicBoxInfo[nKey] = new BoxEntity(nChKind, nCh, nBoxType);
                        }
                    }
                };

            addBoxInfo(ChKind.MonoInput);
            addBoxInfo(ChKind.StereoInput);
            addBoxInfo(ChKind.Matrix);
            addBoxInfo(ChKind.MonoOutput);
            addBoxInfo(ChKind.RecOutput);

            // Adds one NONE-type descriptor per channel listed by ChannelInfo. It replaces any
            // NONE entry that the per-kind pass above already made for the same channel.
            Action addParametricBoxInfo = () =>
                {
                    // メーター、マトリックス以外のBoxInfoを作成
                    foreach (ChannelInfo nChInfo in ChannelInfo.ChannelInfoEnumeration())
                    {
                        int nKey = (Convert.ToInt32(nChInfo.ChKind) << (2 * 8))
                                    | (nChInfo.Channel << (1 * 8)) | Convert.ToInt32(BoxType.NONE);
                        dicBoxInfo[nKey] = new BoxEntity(nChInfo.ChKind, nChInfo.Channel, BoxType.NONE);
                    }
                };

            addParametricBoxInfo();

            // マトリックス用
            Action<BoxType> addMatrixBoxInfo = (nBoxType) =>
            {
                // マトリックスBoxInfoを作成
                foreach (ChannelInfo nChInfo in ChannelInfo.MatrixRowChannelInfoEnumeration())
                {
                    int nKey = (Convert.ToInt32(nChInfo.ChKind) << (2 * 8))
                                | (nChInfo.Channel       << (1 * 8)) | Convert.ToInt32(nBoxType);
                    dicBoxInfo[nKey] = new BoxEntity(nChInfo.ChKind, nChInfo.Channel, nBoxType);
                }
            };

            // Runs last, so MATRIX entries for matrix rows win over any earlier entry with the
            // same key.
            addMatrixBoxInfo(BoxType.MATRIX);
        }

        /// <summary>
        /// ユニットボックス情報のコンストラクタ
        /// </summary>
        /// <param name="nChKind"> チャンネル種 </param>
        /// <param name="nChannel"> チャンネル </param>
        /// <param name="nBoxType"> ボックスタイプ</param>
        private BoxEntity(ChKind nChKind, int nChannel, BoxType nBoxType)
        {
            try
            {
                // The properties have private setters, so a descriptor never changes after this
                // constructor.
                this.ChKind = nChKind;
                this.Channel = nChannel;
                this.BoxType = nBoxType;
            }
            catch (Exception exp)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }
        /// <summary>
        /// ユニットボックス情報のコピーコンストラクタ
        /// </summary>
        /// <param name="org">コピー元</param>
        private BoxEntity (BoxEntity org)
        {
            try
            {
                this.ChKind     = org.ChKind;
                this.Channel    = org.Channel;
                this.BoxType    = org.BoxType;
            }
            catch (Exception exp)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }

        /// <summary> チャンネル種 </summary>
        public ChKind ChKind { get; private set; }
        /// <summary> チャンネル </summary>
        public int Channel { get; private set; }
        /// <summary> ボックスタイプ</summary>
        public BoxType BoxType { get; private set; }
        /// <summary> ボックス順</summary>
        public int Order
        {
            get
            {
                // Order is not stored; it is looked up from kind and box type on every read.
                return BoxSearchHelper.GetBoxOrder(ChKind, BoxType);
            }
        }
        /// <summary> チャンネル情報 </summary>
        public ChannelInfo ChInfo
        {
            get { return ChannelInfo.GetChannelInfo(ChKind, Channel); }
        }

        /// <summary> Channelが偶数かの判定を返す </summary>
        public bool IsEven
        {
            get { return ((Channel % 2) == 0) ? true : false; }
        }
        /// <summary> Boxにメーターがついているかの判定を返す </summary>
        public bool IsMeter
        {
            get { return ((BoxType == BoxType.METER) ? true : false); }
        }

        /// <summary>
        /// ボックス情報を返す。
        /// </summary>
        /// <returns> ボックス情報 </returns>
        public static BoxEntity GetBoxEntity(ChKind nChKind, int nChannel, BoxType nBoxType)
        {
            // Must pack exactly like the static constructor, or every lookup falls through to the
            // unassigned descriptor.
            int nKey = (Convert.ToInt32(nChKind) << (2 * 8))
                        | (nChannel << (1 * 8)) | Convert.ToInt32(nBoxType);

            if (!dicBoxInfo.ContainsKey(nKey))
            {
                // An unknown combination returns the one shared (None, 0, NONE) instance, never
                // null.
                return infoNoAssign;
            }
            return dicBoxInfo[nKey];
        }
        /// <summary> ディープコピーを行う </summary>
        /// <returns> ディープコピーしたボックス情報</returns>
        public object Clone()
        {
            // The copy is a new object, so it is not reference-equal to the table entry; compare
            // copies with IsSameBoxParam.
            return new BoxEntity(this);
        }
        /// <summary> パラメータの比較 </summary>
        /// <returns> true:等しい false:等しくない</returns>
        public bool IsSameBoxParam(BoxEntity entBox)
        {
            bool bIsSame = false;

            // Only the three stored values are compared; Order and ChInfo follow from them. A null
            // argument throws here.
            if (this.ChKind == entBox.ChKind &&
                this.Channel == entBox.Channel &&
                this.BoxType == entBox.BoxType)
            {
                bIsSame = true;
            }

            return bIsSame;
        }


        /// <summary>BOXの情報を列挙する。</summary>
        /// <returns>BOX情報</returns>
        public static IEnumerable<BoxEntity> BoxEntityEnumeration()
        {
            // The unassigned descriptor is not in the dictionary, so it is never enumerated.
            foreach (BoxEntity nInfo in dicBoxInfo.Values)
            {
                yield return nInfo;
            }
        }

        /// <summary>メーター付きボックス情報を列挙する。</summary>
        /// <returns>メーター付きボックス情報</returns>
        public static IEnumerable<BoxEntity> MeterBoxEntityEnumeration()
        {
            foreach (BoxEntity nInfo in dicBoxInfo.Values)
            {
                if (nInfo.BoxType == BoxType.METER)
                {
                    yield return nInfo;
                }
            }
        }
    }
}
