/*
 * Parses dynamic status records for its subclasses. Each subclass supplies an ordered list of
 * named, typed parameters, and ApplyStatusData reads every non-empty byte array against that list.
 * Key parameters are read first into a where dictionary and the rest into a value dictionary, with
 * multi-byte values passing through EndianHelper.Change. Both dictionaries are then handed to the
 * SetInt32Values override that stores them. The list order, not anything in the bytes, decides
 * which bytes belong to which name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// Dynamic情報マスタクラス基底
    /// </summary>
    public abstract class StatusDataMasterBase : DataMasterBase
    {
        /// <summary>
        /// ステータスパラメータの一覧を返す
        /// </summary>
        /// <returns>&lt;値の名前、値の解析型&gt; の表</returns>
        public abstract List<DataParamType> GetStatusParams();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StatusDataMasterBase()
        {
        }

        #region Dynamic情報
        /// <summary>
        /// ステータスパラメータを受信処理
        /// パラメータ更新後、プロパティ変更通知
        /// </summary>
        /// <param name="br">バイナリリーダー</param>
        protected void ApplyStatusParam(BinaryReader br, List<DataParamType> lstStatusParam, Dictionary<string, object> dicWhere)
        {
            try
            {
                Dictionary<string, object> dicParam = new Dictionary<string, object>();

                // With a null where dictionary, the key parameters are not read at all, so the
                // record is taken to start with the values.
                if (dicWhere != null)
                {
                    // 識別キーを読み込む
                    foreach (DataParamType param in lstStatusParam)
                    {
                        // Keys are read before values wherever they sit in the list, so the record
                        // layout is all keys in list order followed by all values in list order.
                        if (param.IsKeyParam == false) continue;

                        // Type codes other than these five are skipped and consume no bytes.
                        switch (param.TypeCode)
                        {
                            case TypeCode.Byte:
                                dicWhere[param.Name] = br.ReadByte();
                                break;

                            case TypeCode.UInt16: 
                                dicWhere[param.Name] = EndianHelper.Change(br.ReadUInt16());
                                break;

                            case TypeCode.Int16:
                                dicWhere[param.Name] = EndianHelper.Change(br.ReadInt16());
                                break;

                            case TypeCode.UInt32:
                                dicWhere[param.Name] = EndianHelper.Change(br.ReadUInt32());
                                break;

                            case TypeCode.Int32:
                                dicWhere[param.Name] = EndianHelper.Change(br.ReadInt32());
                                break;
                        }
                    }

                }

                dicParam = new Dictionary<string, object>();

                // 受信データを読み込む
                foreach (DataParamType param in lstStatusParam)
                {
                    if (param.IsKeyParam == true) continue;

                    switch (param.TypeCode)
                    {
                        case TypeCode.Byte:
                            dicParam[param.Name] = br.ReadByte();
                            break;

                        case TypeCode.UInt16:
                            dicParam[param.Name] = EndianHelper.Change(br.ReadUInt16());
                            break;

                        case TypeCode.Int16:
                            dicParam[param.Name] = EndianHelper.Change(br.ReadInt16());
                            break;

                        case TypeCode.UInt32:
                            dicParam[param.Name] = EndianHelper.Change(br.ReadUInt32());
                            break;

                        case TypeCode.Int32:
                            dicParam[param.Name] = EndianHelper.Change(br.ReadInt32());
                            break;
                    }
                }

                // A record shorter than the list requires makes BinaryReader throw. The exception
                // is logged and rethrown, so ApplyStatusData stops at that array and later arrays
                // are not applied.
                SetInt32Values(dicParam, dicWhere);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// ステータスデータを更新する
        /// </summary>
        /// <param name="lstData"></param>
        public void ApplyStatusData(List<byte[]> lstData)
        {
            List<DataParamType> lstStatusParam = GetStatusParams();
            foreach (byte[] aryData in lstData)
            {
                // Empty arrays are skipped. Each other array gets a fresh where dictionary, so
                // keys are always read and never carry over between records.
                if (aryData.Length == 0) continue;
                MemoryStream ms = new MemoryStream(aryData);
                BinaryReader br = new BinaryReader(ms);
                ApplyStatusParam(br, lstStatusParam, new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// int型パラメータをLocalに変換して格納する。多重定義する
        /// </summary>
        public virtual void SetInt32Values(Dictionary<string, object> dicParam, Dictionary<string, object> dicWhere)
        {
        }
        #endregion

        /// <summary>
        /// Adds 1, 2 or 4 bytes per parameter by type and ignores other types. The level list of
        /// two bytes and one UInt16 gives 1 + 1 + 2 = 4.
        /// </summary>
        private static int GetStatusParamLength(List<DataParamType> lstStatusParam)
        {
            int nRet = 0;

            foreach (DataParamType param in lstStatusParam)
            {
                switch (param.TypeCode)
                {
                    case TypeCode.Byte:
                        nRet += 1;
                        break;
                    case TypeCode.UInt16:
                    case TypeCode.Int16:
                        nRet += 2;
                        break;
                    case TypeCode.UInt32:
                    case TypeCode.Int32:
                        nRet += 4;
                        break;
                }
            }

            return nRet;
        }

        public static float ConvertNetInt32ToLocalSingle(object obj)
        {
            // Converting through Int64 and an unchecked cast keeps the low 32 bits, so an Int32 -1
            // becomes 0xFFFFFFFF instead of overflowing.
            uint nData = unchecked((uint)Convert.ToInt64(obj));

            // GetBytes and ToSingle use the same machine byte order, so the bits are reinterpreted
            // unchanged; for example, 0x3F800000 gives 1.0f.
            byte[] aryData = BitConverter.GetBytes(nData);
            return BitConverter.ToSingle(aryData, 0);
        }
    }
}
