/*
 * Keeps the latest level reading for every level area and channel in one static collection, built
 * once from LevelAreaInfo.LevelAreaInfoEnumeration, so every instance shares the same
 * LevelStatusObj objects. Incoming status records are parsed by the base class using the
 * three-entry parameter list, which holds two key bytes and then a 16-bit level, and
 * SetInt32Values routes each value to the matching object. Callers look objects up either by
 * channel kind or by level area plus channel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// Level情報を格納するマスタクラス
    /// </summary>
    public class LevelStatusDataMaster : StatusDataMasterBase, IDynamicData
    {
        // メンバ変数
        private static List<DataParamType> _StatusParamList;
        private static ObservableCollection<LevelStatusObj> _lstLevelStatusObj;

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static LevelStatusDataMaster()
        {
            _StatusParamList = new List<DataParamType>();

            _lstLevelStatusObj = new ObservableCollection<LevelStatusObj>();

            try
            {
                // パラメータ一覧記述
                _StatusParamList.Add(new DataParamType("LEVELAREA", true, TypeCode.Byte));
                // LEVELAREA and CHNO are marked as key parameters, so the base class reads them
                // first into the where dictionary and then reads LEVEL into the value dictionary.
                _StatusParamList.Add(new DataParamType("CHNO", true, TypeCode.Byte));

                _StatusParamList.Add(new DataParamType("LEVEL", false, TypeCode.UInt16));

                // LevelStatusObj作成
                foreach (LevelAreaInfo area in LevelAreaInfo.LevelAreaInfoEnumeration())
                {
                    _lstLevelStatusObj.Add(new LevelStatusObj(area));
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// 解析対象パラメータの一覧リストを取得する
        /// </summary>
        /// <returns>パラメータ一覧リスト</returns>
        public override List<DataParamType> GetStatusParams()
        {
            return _StatusParamList;
        }

        /// <summary>
        /// 値をクリアする
        /// </summary>
        public void ResetStatusData()
        {
            foreach (LevelStatusObj obj in _lstLevelStatusObj)
            {
                // Every object is reset to -100 in place rather than replaced, so objects already
                // handed out keep receiving later updates.
                obj.Level = -100;
            }
        }

        /// <summary>
        /// Int32型パラメータ特別処理
        /// 受信をして、Dictionaryに追加するタイミングで呼ばれる
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="dicWhere"></param>
        public override void SetInt32Values(Dictionary<string, object> dicParam, Dictionary<string, object> dicWhere)
        {
            // A record missing either key or the level is dropped without any error.
            if (dicWhere.ContainsKey("LEVELAREA") == false) return;
            if (dicWhere.ContainsKey("CHNO") == false) return;
            if (dicParam.ContainsKey("LEVEL") == false) return;

            LevelArea area = (LevelArea)Convert.ToInt32(dicWhere["LEVELAREA"]);
            // CHNO arrives one-based and is compared against zero-based channels, so CHNO 3 finds
            // channel 2.
            int ch = Convert.ToInt32(dicWhere["CHNO"]) - 1;

            LevelStatusObj obj = QueryLevelStatusObj(area, ch);

            if (obj != null)
                obj.Level = (Int16)(Convert.ToInt32(dicParam["LEVEL"]) & 0xFFFF);
        }

        /// <summary>
        /// 指定のチャンネルの値が格納されたオブジェクトを返す
        /// </summary>
        /// <param name="nInfo">チャンネル特定情報</param>
        /// <returns>該当オブジェクト</returns>
        public LevelStatusObj GetLevelStatusObj(ChannelInfo nInfo)
        {
            // Maps the channel kind to a level area in code, because ChKind and LevelArea are
            // separate enums.
            if(_lstLevelStatusObj != null)
                return QueryLevelStatusObj(nInfo.ChKind, nInfo.Channel);
            return null;
        }

        /// <summary>
        /// 指定のチャンネルの値が格納されたオブジェクトを返す
        /// </summary>
        /// <param name="nInfo">チャンネル特定情報</param>
        /// <returns>該当オブジェクト</returns>
        public LevelStatusObj GetLevelStatusObj(LevelAreaInfo nInfo)
        {
            if (_lstLevelStatusObj != null)            
                return QueryLevelStatusObj(nInfo.LevelArea, nInfo.Channel);
            return null;
        }

        private LevelStatusObj QueryLevelStatusObj(ChKind nChKind, int nChannel)
        {
            // A linear scan returns the first object whose area corresponds to the given kind and
            // whose channel matches. Only the two input kinds and two output kinds are mapped, so
            // Matrix or None always yields null.
            foreach (LevelStatusObj obj in _lstLevelStatusObj)
            {
                switch (obj.LevelAreaInfo.LevelArea)
                {
                    case LevelArea.MonoInput:
                        if (nChKind == ChKind.MonoInput)
                        {
                            if (obj.LevelAreaInfo.Channel == nChannel)
                                return obj;
                        }
                        break;
                    case LevelArea.StereoInput:
                        if (nChKind == ChKind.StereoInput)
                        {
                            if (obj.LevelAreaInfo.Channel == nChannel)
                                return obj;
                        }
                        break;
                    case LevelArea.RecOutput:
                        if (nChKind == ChKind.RecOutput)
                        {
                            if (obj.LevelAreaInfo.Channel == nChannel)
                                return obj;
                        }
                        break;
                    case LevelArea.MonoOutput:
                        if (nChKind == ChKind.MonoOutput)
                        {
                            if (obj.LevelAreaInfo.Channel == nChannel)
                                return obj;
                        }
                        break;
                }
            }
            return null;
        }

        private LevelStatusObj QueryLevelStatusObj(LevelArea nLevelArea, int nChannel)
        {
            // Compares area and channel directly and returns the first match, or null if none
            // matches.
            foreach (LevelStatusObj obj in _lstLevelStatusObj)
            {
                if (obj.LevelAreaInfo.LevelArea == nLevelArea)
                {
                    if (obj.LevelAreaInfo.Channel == nChannel)
                        return obj;
                }
            }
            return null;
        }
    }
}
