/*
 * Answers whether a parameter box on a given channel of a preset memory is protected by Change
 * Safe. The single instance keeps no state of its own and reads all configuration through
 * DataStatic on each access. IsSafeTargetObj maps the channel area and box number to one safe set.
 * It picks the first-half or second-half layer set from the preset number. It then asks each layer
 * assigned to that preset whether that set marks the box and channel as safe.
 */
using System;

using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Manager
{
    public sealed class ChangeSafeManager
    {
        /// <summary>
        /// Created once when the type is initialized; the private constructor below keeps every
        /// caller on this one instance.
        /// </summary>
        private static ChangeSafeManager _Instance = new ChangeSafeManager();
        private ChangeSafeManager()
        {
        }

        /// <summary>
        /// ChangeSafeManager.
        /// </summary>
        public static ChangeSafeManager Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// ChageSafeが可能か否か
        /// </summary>
        public bool IsChangeSafeEnabled
        {
            get
            {
                // Converts the flag held by DataStatic with Convert.ToBoolean on every read, so no
                // copy of it is kept in this manager.
                return Convert.ToBoolean(DataStatic.Instance.IsChangeSafeEnabled);
            }
        }

        /// <summary>
        /// Get ChangeSafeConfigDataObj.
        /// </summary>
        private ChangeSafeConfigDataObj DataObj
        {
            get
            {
                // Fetched anew from DataStatic on each access rather than cached in a field.
                return DataStatic.Instance.GetChangeSafeConfigDataObj();
            }
        }



        /// <summary>
        /// 対象オブジェクトがChange Safeで保護されているか否かをプリセット番号を指定して取得
        /// </summary>
        /// <param name="nTargetPresetNo">対象プリセットメモリ番号1-16。0のときは対象変更中のメモリ番号指定。</param>
        /// <param name="nChArea">対象ボックスのチャンネルエリア</param>
        /// <param name="nChNo">対象ボックスのチャンネル番号</param>
        /// <param name="nBoxNo">対象ボックスのボックス番号</param>
        /// <returns>Trueは保護あり、Falseは保護なし</returns>
        public bool IsSafeTargetObj(int nTargetPresetNo, CHAREA nChArea, int nChNo, BOXNO nBoxNo)
        {
            //対象メモリ番号が0であれば現在のメモリ番号を取得する
            if (nTargetPresetNo == 0)
            {
                // From here on nTargetPresetNo holds a concrete preset, and the same number is
                // passed to IsAssignedLayer below.
                nTargetPresetNo = DataStatic.CurrentMemoryNo;
            }


            bool bIsSafe = false;
            bool bSecondHalf = false;
            // Presets 1 to 8 use one layer set and presets above 8 use the other; for example
            // preset 9 selects the second-half layer set.
            if (nTargetPresetNo > 8)
            {
                bSecondHalf = true;
            }

            // None means the box belongs to no safe set; only the switch below replaces it, and if
            // it stays None the layer check is skipped and false is returned.
            ChangeSafeSet cschangesafeSet = ChangeSafeSet.None;

            // A missing configuration is written to the console and reported as not protected.
            if (DataObj == null)
            {
                Console.WriteLine("ChangeSafeConfigDataObj == null");
                return false;
            }
            // Only one half of the layer set data is consulted per call, chosen by bSecondHalf
            // above.
            ChangeSafeLayerSetDataObj layerSetDataObj = DataObj.GetLayerSetDataObj(bSecondHalf);

            // チャンネルエリアとボックス番号で安全設定があるか否か判定する
            switch (nChArea)
            {
                case CHAREA.MONO_INPUT:
                    {
                        switch (nBoxNo)
                        {
                            case BOXNO.BT_GAIN:
                            case BOXNO.BT_IN_PCVOL:
                            case BOXNO.BT_IN_EXTVOL:
                            case BOXNO.BT_TONE:
                            case BOXNO.BT_FBS:
                                {
                                    // Mono input channel numbers below 5 use Set1 and 5 or more
                                    // use Set2; for example nChNo 4 gives Set1 and nChNo 5 gives
                                    // Set2.
                                    bool is1to5ch = false;
                                    if (nChNo >= 5)
                                        is1to5ch = true;

                                    if (!is1to5ch)
                                        cschangesafeSet = ChangeSafeSet.Set1;
                                    else
                                        cschangesafeSet = ChangeSafeSet.Set2;
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                // The stereo input boxes listed here use Set3, as do the output boxes and
                // BT_RECOUT_PCVOL below; IsSafe is then given nBoxNo and nChNo for the check
                // inside that set.
                case CHAREA.ST_INPUT:
                    {
                        switch (nBoxNo)
                        {
                            case BOXNO.BT_IN_PCVOL:
                            case BOXNO.BT_IN_EXTVOL:
                            case BOXNO.BT_TRIM:
                            case BOXNO.BT_TONE:
                                cschangesafeSet = ChangeSafeSet.Set3;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                case CHAREA.OUTPUT:
                    {
                        switch (nBoxNo)
                        {
                            case BOXNO.BT_PEQ:
                            case BOXNO.BT_ARC:
                            case BOXNO.BT_OUT_PCVOL:
                            case BOXNO.BT_OUT_EXTVOL:

                                cschangesafeSet = ChangeSafeSet.Set3;
                                break;
                            default:

                                break;
                        }
                        break;
                    }
                case CHAREA.RECOUT:
                    {
                        switch (nBoxNo)
                        {
                            case BOXNO.BT_RECOUT_PCVOL:
                                cschangesafeSet = ChangeSafeSet.Set3;
                                break;
                            // Rec-out assign shares Set5 with the stereo matrix box, not Set3 with
                            // the rec-out volume box.
                            case BOXNO.BT_RECOUT_ASSIGN:
                                cschangesafeSet = ChangeSafeSet.Set5;
                                break;
                            default:

                                break;
                        }
                        break;
                    }
                case CHAREA.MO_MATRIX_AUTOMUTE:
                    {
                        switch (nBoxNo)
                        {
                            case BOXNO.BT_MATRIX_MONO:
                                cschangesafeSet = ChangeSafeSet.Set4;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                case CHAREA.ST_MATRIX_AUTOMUTE:
                    {
                        switch (nBoxNo)
                        {
                            case BOXNO.BT_MATRIX_ST:
                                cschangesafeSet = ChangeSafeSet.Set5;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                // Any other channel area, or any box not listed for its area, leaves the set at
                // None.
                default:
                    break;
            }


            if (cschangesafeSet != ChangeSafeSet.None)
            {
                // Layers are visited in the order ChangeSafeLayerEnumeration yields them. Only
                // layers the preset is assigned to in the chosen half are asked. The loop stops at
                // the first layer that reports the box as safe, so one protecting layer is enough.
                foreach (ChangeSafeLayer layerSetNoTarget in DataConst.ChangeSafeLayerEnumeration())
                {
                    bool isAssignedLayer = layerSetDataObj.IsAssignedLayer(nTargetPresetNo, layerSetNoTarget);
                    if (isAssignedLayer)
                    {
                        bool bResult = DataObj.GetSafeSetDataObj(layerSetNoTarget, cschangesafeSet).IsSafe(nBoxNo, nChNo);

                        if (bResult)
                        {
                            bIsSafe = true;
                            break;
                        }
                    }
                }
            }

            // False when the set is None, when no layer is assigned to the preset, or when every
            // assigned layer reports the box as unprotected.
            return bIsSafe;
        }
    }
}
