/*
 * Builds one shared set of parameter data objects for the unit and routes preset reloads, file I/O
 * and edit-area traffic between them and DataParam. The static constructor runs once, before the
 * first instance. It creates the per-channel objects in a fixed order and wraps EQ points in
 * channel objects. It then builds the matrix and auto-mute aggregates and indexes everything
 * twice: first by BOXNO, then by DataAddressInfo, which reads the BOXNO index. The instance
 * constructor then initializes the DataStatic, DataParam, DataDynamic and DataLog singletons,
 * loads every object's parameter data and recalculates the EQ channels. The Create…EditData
 * methods write flagged objects into a caller's MemoryStream, bounded by its capacity, before
 * DataParam builds the edit area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// M864Dデータマネージャ
    /// </summary>
    public class M864DUnit : IUnitParamEditData
    {
        /// <summary>
        /// Flat per-BoxType lists of every parameter object, with all ten keys created in the
        /// static constructor. The FADER list is later read by index (see GetFaderAddressOffset),
        /// so the order in which items are added here is part of its contract.
        /// </summary>
        private static Dictionary<BoxType, List<IParamData>> _CurrentDataObjCollectionDictionary = new Dictionary<BoxType, List<IParamData>>();
        /// <summary>
        /// Tone channel objects for mono and stereo inputs, keyed by box entity; their EQ points
        /// are also held in the flat TONE list.
        /// </summary>
        private static Dictionary<BoxEntity, ToneChnlDataObj> _CurrentToneChnlDataObjDictionary = new Dictionary<BoxEntity, ToneChnlDataObj>();
        /// <summary>
        /// FBS channel objects, created for mono inputs only; their EQ points are also in the flat
        /// FBS list.
        /// </summary>
        private static Dictionary<BoxEntity, FBSChnlDataObj> _CurrentFBSChnlDataObjDictionary = new Dictionary<BoxEntity, FBSChnlDataObj>();
        /// <summary>
        /// PEQ channel objects, one per mono output; their EQ points are also in the flat PEQ list.
        /// </summary>
        private static Dictionary<BoxEntity, PEQChnlDataObj> _CurrentPEQChnlDataObjDictionary = new Dictionary<BoxEntity, PEQChnlDataObj>();
        /// <summary>
        /// ARC channel objects, one per mono output; their EQ points share the flat ARC list with
        /// the ARC mode objects.
        /// </summary>
        private static Dictionary<BoxEntity, ARCChnlDataObj> _CurrentARCChnlDataObjDictionary = new Dictionary<BoxEntity, ARCChnlDataObj>();
        /// <summary>
        /// Holds two auto-mute aggregates, for stereo inputs 0 and 1; each of them is given the
        /// whole flat AUTOMUTE list.
        /// </summary>
        private static List<AutoMuteDataObj> _CurrentAutoMuteDataObjCollection = new List<AutoMuteDataObj>();
        /// <summary>
        /// The single matrix aggregate. The isRecOutput and isMonoOut delegates read this field
        /// when they are invoked, not when they are created, so it must already be assigned by
        /// then.
        /// </summary>
        private static MatrixDataObj _CurrentMatrixDataObj;
        /// <summary>
        /// Combined ARC objects, one per mono output, pairing each ARC channel object with its mode
        /// object; GetCurrentDataObjCollection(ARC) hands these out.
        /// </summary>
        private static List<ARCDataObj> _CurrentARCDataObjCollection = new List<ARCDataObj>();

        /// <summary>
        /// Index by BOXNO. For simple box types the value is the very list held in the flat
        /// dictionary, not a copy, so both views see the same objects.
        /// </summary>
        private static Dictionary<BOXNO, List<IParamData>> _CurrentDataObjDictionary = new Dictionary<BOXNO, List<IParamData>>();
        /// <summary>
        /// Index by DataAddressInfo, built after the BOXNO index. The constructor,
        /// ReloadCurrentData, SetChangeSafeTargetFlag and the logon-level handler walk it in
        /// DataAddressInfoEnumeration order.
        /// </summary>
        private static Dictionary<DataAddressInfo, List<IParamData>> _dicCurrentDataObj = new Dictionary<DataAddressInfo, List<IParamData>>();

        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public M864DUnit()
        {
            // Any failure during setup is logged and then rethrown, so construction does not
            // complete silently in a broken state.
            try
            {
                // The singletons must be initialized before the parameter objects below load their
                // values from them.
                this.Initialize();

                //全パラメータアドレスのパラメータ設定値を編集可能領域へ設定
                foreach (DataAddressInfo daInfo in DataAddressInfo.DataAddressInfoEnumeration())
                {
                    // This indexer throws if a DataAddressInfo was not indexed; the static
                    // constructor adds an entry for each enumerated one. Several keys can resolve
                    // to the same shared list, so an object may be initialized more than once.
                    foreach (IParamData paramDataObj in _dicCurrentDataObj[daInfo])
                    {
                        // Copies each object's stored setting into its editable state, as the
                        // comment above says; the EQ recalculation further down depends on these
                        // values.
                        paramDataObj.InitializeParamData();
                    }
                }

                // 即応領域パラメータを初期化
                DataParam.InitializeDataArray(_dicCurrentDataObj);

                //DataObj内のEQChnlDataObj初期化
                this.InitializeEQChnlObj();
            }
            catch (Exception ex)
            {
                // Logged here because the rethrow leaves handling to the caller.
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// static コンストラクタ
        /// </summary>
        static M864DUnit()
        {
            // Every BoxType key needs its list before the Add calls below and the ContainsKey
            // checks in the lookup methods.
            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.GAIN] = new List<IParamData>();
            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.TRIM] = new List<IParamData>();
            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FADER] = new List<IParamData>();
            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.TONE] = new List<IParamData>();
            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FBS] = new List<IParamData>();
            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.AUTOMUTE] = new List<IParamData>();
            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.MATRIX] = new List<IParamData>();
            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.PEQ] = new List<IParamData>();
            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.ARC] = new List<IParamData>();
            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.ATT] = new List<IParamData>();

            // Each mono input contributes one gain object, one mono auto-mute object and one mono
            // matrix-channel object, in channel order.
            foreach (int nInputCh in DataConst.MaxChannelEnumeration(ChKind.MonoInput))
            {
                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.GAIN].Add(new GainDataObj(BoxEntity.GetBoxEntity(ChKind.MonoInput, nInputCh, BoxType.GAIN)));
                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.AUTOMUTE].Add(new AutoMuteMonoDataObj(ChannelInfo.GetChannelInfo(ChKind.MonoInput, nInputCh), nInputCh));
                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.MATRIX].Add(new MatrixMonoChDataObj(BoxEntity.GetBoxEntity(ChKind.MonoInput, nInputCh, BoxType.MATRIX)));
            }

            // Each stereo input adds one trim object, an L and an R auto-mute object, and one
            // stereo matrix-channel object. The AUTOMUTE list therefore holds all mono entries
            // first, then L/R pairs per stereo channel.
            foreach (int nInputCh in DataConst.MaxChannelEnumeration(ChKind.StereoInput))
            {
                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.TRIM].Add(new TrimDataObj(BoxEntity.GetBoxEntity(ChKind.StereoInput, nInputCh, BoxType.TRIM)));
                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.AUTOMUTE].Add(new AutoMuteStereoDataObj(ChannelInfo.GetChannelInfo(ChKind.StereoInput, nInputCh), StereoLR.ST_L));
                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.AUTOMUTE].Add(new AutoMuteStereoDataObj(ChannelInfo.GetChannelInfo(ChKind.StereoInput, nInputCh), StereoLR.ST_R));
                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.MATRIX].Add(new MatrixStereoChDataObj(BoxEntity.GetBoxEntity(ChKind.StereoInput, nInputCh, BoxType.MATRIX)));
            }

            // Mono outputs add only ATT objects, placed ahead of the rec-output ATT objects added
            // in the next loop.
            foreach (int nInputCh in DataConst.MaxChannelEnumeration(ChKind.MonoOutput))
            {
                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.ATT].Add(new ATTDataObj(BoxEntity.GetBoxEntity(ChKind.MonoOutput, nInputCh, BoxType.ATT)));
            }

            // Rec outputs add a rec-out matrix-channel object, so the MATRIX list runs mono, then
            // stereo, then rec-out; they also add an ATT object.
            foreach (int nInputCh in DataConst.MaxChannelEnumeration(ChKind.RecOutput))
            {
                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.MATRIX].Add(new MatrixRecOutChDataObj(BoxEntity.GetBoxEntity(ChKind.RecOutput, nInputCh, BoxType.MATRIX)));
                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.ATT].Add(new ATTDataObj(BoxEntity.GetBoxEntity(ChKind.RecOutput, nInputCh, BoxType.ATT)));
            }

            #region その他エリア設定

            {
                // Adds one FaderKindDataObj per channel of the given kind to the flat FADER list,
                // so each call appends one contiguous block of entries.
                Action<ChKind, FaderKind> faderKindMethod = delegate(ChKind nChKind, FaderKind nFaderKind)
                {
                    foreach (int nInPutCh in DataConst.MaxChannelEnumeration(nChKind))
                    {
                        BoxEntity faderBoxEntity = BoxEntity.GetBoxEntity(nChKind, nInPutCh, BoxType.FADER);
                        FaderKindDataObj faderKindObj = new FaderKindDataObj(faderBoxEntity, nFaderKind);
                        if (faderKindObj != null)
                        {
                            // Routes grouping requests from each fader kind object to the
                            // GroupingManager singleton, which must already be available when this
                            // class is first used.
                            faderKindObj.RequestGroupingNoChangedEvent += GroupingManager.Instance.RequestGroupingNoChangedEventHandler;
                            faderKindObj.RequestGroupingDataParamChangedEvent += new EventHandler<RequestGroupingDataParamChangedEventArgs>(GroupingManager.Instance.RequestGroupingDataParamChangedEventHandler);
                        }
                        _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FADER].Add(faderKindObj);
                    }
                };

                // These twelve calls fix the FADER list layout: three blocks per ChKind, in the
                // order shown. The offsets 0/24/30/42 and 8/2/4/2 used elsewhere fit this layout
                // only with zero-based channels and 8 mono input, 2 stereo input, 4 mono output
                // and 2 rec output channels. With those counts, mono input PC_VOL channel 3 sits
                // at 0+8+3 = 11.
                faderKindMethod(ChKind.MonoInput, FaderKind.FADER);
                faderKindMethod(ChKind.MonoInput, FaderKind.PC_VOL);
                faderKindMethod(ChKind.MonoInput, FaderKind.EXT_VOL);
                faderKindMethod(ChKind.StereoInput, FaderKind.FADER);
                faderKindMethod(ChKind.StereoInput, FaderKind.PC_VOL);
                faderKindMethod(ChKind.StereoInput, FaderKind.EXT_VOL);
                faderKindMethod(ChKind.MonoOutput, FaderKind.FADER);
                faderKindMethod(ChKind.MonoOutput, FaderKind.PC_VOL);
                faderKindMethod(ChKind.MonoOutput, FaderKind.EXT_VOL);
                // For rec outputs, the first block is RECOUT_VOL rather than FADER, so index
                // offset+channel means RECOUT_VOL for this kind.
                faderKindMethod(ChKind.RecOutput, FaderKind.RECOUT_VOL);
                faderKindMethod(ChKind.RecOutput, FaderKind.PC_VOL);
                faderKindMethod(ChKind.RecOutput, FaderKind.EXT_VOL);

                // Creates one tone channel object per channel of the given kind. Its EQ points go
                // to the flat TONE list, so they take part in per-address reads and writes, and
                // the channel object is stored by entity for EQ recalculation and lookup.
                Action<ChKind> toneChnlMethod = delegate(ChKind nChKind)
                {
                    ToneChnlDataObj toneChnlDataObj;
                    foreach (int nChannelNo in DataConst.MaxChannelEnumeration(nChKind))
                    {
                        toneChnlDataObj = new ToneChnlDataObj(BoxEntity.GetBoxEntity(nChKind, nChannelNo, BoxType.TONE));
                        // The cast exposes EQPointList from the EQChnlDataObj base. Only the
                        // points, not the channel object, become IParamData entries.
                        foreach (EQPointDataObj eqPointObj in ((EQChnlDataObj)toneChnlDataObj).EQPointList)
                        {
                            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.TONE].Add(eqPointObj);
                        }
                        _CurrentToneChnlDataObjDictionary[BoxEntity.GetBoxEntity(nChKind, nChannelNo, BoxType.TONE)] = toneChnlDataObj;
                    }
                };

                toneChnlMethod(ChKind.MonoInput);
                toneChnlMethod(ChKind.StereoInput);

                // FBS is built for mono inputs only, using the same point-and-channel pattern as
                // tone.
                Action FBSChnlMethod = delegate()
                {
                    ChKind nChKind = ChKind.MonoInput;
                    FBSChnlDataObj fbsChnlDataObj;
                    foreach (int nChannelNo in DataConst.MaxChannelEnumeration(nChKind))
                    {
                        fbsChnlDataObj = new FBSChnlDataObj(BoxEntity.GetBoxEntity(nChKind, nChannelNo, BoxType.FBS));
                        foreach (EQPointDataObj eqPointObj in ((EQChnlDataObj)fbsChnlDataObj).EQPointList)
                        {
                            _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FBS].Add(eqPointObj);
                        }
                        _CurrentFBSChnlDataObjDictionary[BoxEntity.GetBoxEntity(nChKind, nChannelNo, BoxType.FBS)] = fbsChnlDataObj;
                    }
                };

                FBSChnlMethod();

                // Builds PEQ for mono outputs. The EQ points join the flat PEQ list, and the
                // channel object is wired to GroupingManager so grouping changes reach it.
                PEQChnlDataObj peqObj;
                foreach (int paramNo in DataConst.MaxChannelEnumeration(ChKind.MonoOutput))
                {
                    peqObj = new PEQChnlDataObj(BoxEntity.GetBoxEntity(ChKind.MonoOutput, paramNo, BoxType.PEQ));
                    foreach (EQPointDataObj eqPointObj in ((EQChnlDataObj)peqObj).EQPointList)
                    {
                        _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.PEQ].Add(eqPointObj);
                    }
                    if (peqObj != null)
                    {
                        peqObj.RequestGroupingNoChangedEvent += GroupingManager.Instance.RequestGroupingNoChangedEventHandler;
                        peqObj.RequestGroupingDataParamChangedEvent += new EventHandler<RequestGroupingDataParamChangedEventArgs>(GroupingManager.Instance.RequestGroupingDataParamChangedEventHandler);
                    }
                    _CurrentPEQChnlDataObjDictionary[BoxEntity.GetBoxEntity(ChKind.MonoOutput, paramNo, BoxType.PEQ)] = peqObj;
                }

                // Given to each ARC mode object. When invoked, it reads matrix mono channel 0,
                // takes the item for bus (BusKind)nOutputChannel and returns its IsOn, or false if
                // either lookup is null. It dereferences _CurrentMatrixDataObj, which is assigned
                // only at the matrix step below, so a call before then would throw
                // NullReferenceException.
                Func<int,bool> isRecOutput = delegate(int nOutputChannel)
                {
                    MatrixMonoChDataObj monoChDataObj1_16 = _CurrentMatrixDataObj.GetMatrixMonoChDataObj(0);
                    if (monoChDataObj1_16 != null)
                    {
                        MatrixItemDataObj recOutMatrixItemObj = monoChDataObj1_16.GetMatrixItemDataObj((BusKind)nOutputChannel);
                        if (recOutMatrixItemObj != null)
                        {
                            return recOutMatrixItemObj.IsOn;
                        }
                    }
                    return false;
                };

                // For each mono output, the ARC list receives the channel's EQ points followed by
                // its mode object. GetCurrentARCDataObjList later separates the two groups by
                // comparing edit lengths.
                ARCChnlDataObj arcObj;
                ARCModeDataObj arcModeObj;
                ARCDataObj arcDataObj;
                foreach (int paramNo in DataConst.MaxChannelEnumeration(ChKind.MonoOutput))
                {
                    arcObj = new ARCChnlDataObj(BoxEntity.GetBoxEntity(ChKind.MonoOutput, paramNo, BoxType.ARC));
                    foreach (EQPointDataObj eqPointObj in ((EQChnlDataObj)arcObj).EQPointList)
                    {
                        _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.ARC].Add(eqPointObj);
                    }
                    _CurrentARCChnlDataObjDictionary[BoxEntity.GetBoxEntity(ChKind.MonoOutput, paramNo, BoxType.ARC)] = arcObj;

                    // The mode object uses the same ARC box entity as the channel object, so the
                    // two are told apart by type and edit length, not by entity.
                    arcModeObj = new ARCModeDataObj(BoxEntity.GetBoxEntity(ChKind.MonoOutput, paramNo, BoxType.ARC), isRecOutput);
                    _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.ARC].Add(arcModeObj);

                    // The combined object is the ARC box handed out to callers and the one
                    // subscribed to grouping events; the separate channel and mode objects are not
                    // subscribed here.
                    arcDataObj = new ARCDataObj(BoxEntity.GetBoxEntity(ChKind.MonoOutput, paramNo, BoxType.ARC),arcObj, arcModeObj);
                    if (arcDataObj != null)
                    {
                        arcDataObj.RequestGroupingNoChangedEvent += GroupingManager.Instance.RequestGroupingNoChangedEventHandler;
                        arcDataObj.RequestGroupingDataParamChangedEvent += new EventHandler<RequestGroupingDataParamChangedEventArgs>(GroupingManager.Instance.RequestGroupingDataParamChangedEventHandler);
                    }
                    _CurrentARCDataObjCollection.Add(arcDataObj);
                }
            }

            #endregion

            #region マトリクスエリア下パラメータ設定

            {
                // Wraps every MATRIX entry as IMatrixChDataObj, keeping the mono, stereo, rec-out
                // order; `as` yields null for any entry of another type.
                List<IMatrixChDataObj> lstMatrix = new List<IMatrixChDataObj>();
                {
                    IMatrixChDataObj imatrixChObj;
                    foreach (IParamData obj in _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.MATRIX])
                    {
                        imatrixChObj = obj as IMatrixChDataObj;
                        lstMatrix.Add(imatrixChObj);
                    }

                    // Created only after every per-channel matrix object exists; from here on,
                    // isRecOutput and isMonoOut can be invoked.
                    _CurrentMatrixDataObj = new MatrixDataObj(BoxEntity.GetBoxEntity(ChKind.Matrix, 0, MELDARIA.M864D.Data.BoxType.MATRIX), lstMatrix);
                    {
                        // Reports whether the given stereo channel's matrix entry is set to mono.
                        // The looked-up object is not null-checked, so the channel number must
                        // exist in the matrix.
                        Func<int, bool> isMonoOut = delegate(int nStereoChannel)
                        {
                            return _CurrentMatrixDataObj.GetMatrixStereoChDataObj(nStereoChannel).IsMono;
                        };

                        // Each auto-mute aggregate receives the whole AUTOMUTE list, mono and
                        // stereo entries alike, together with its own stereo matrix channel and
                        // the isMonoOut delegate.
                        _CurrentAutoMuteDataObjCollection.Add(new AutoMuteDataObj(BoxEntity.GetBoxEntity(ChKind.StereoInput, 0, MELDARIA.M864D.Data.BoxType.AUTOMUTE), _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.AUTOMUTE], _CurrentMatrixDataObj.GetMatrixStereoChDataObj(0), isMonoOut));
                        _CurrentAutoMuteDataObjCollection.Add(new AutoMuteDataObj(BoxEntity.GetBoxEntity(ChKind.StereoInput, 1, MELDARIA.M864D.Data.BoxType.AUTOMUTE), _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.AUTOMUTE], _CurrentMatrixDataObj.GetMatrixStereoChDataObj(1), isMonoOut));


                        // The BOXNO index must be complete before the DataAddressInfo loop below,
                        // because CreateCurrentDataObjList(DataAddressInfo) reads it.
                        foreach (BOXNO boxNo in DataConst.BOXNOEnumeration())
                        {
                            _CurrentDataObjDictionary[boxNo] = new List<IParamData>();
                            _CurrentDataObjDictionary[boxNo] = CreateCurrentDataObjList(boxNo);
                        }
                        // Each address maps to a list built from the BOXNO index. Some PARAMETER
                        // kinds get the BOXNO list itself, so several addresses may share one
                        // list.
                        foreach (DataAddressInfo daInfo in DataAddressInfo.DataAddressInfoEnumeration())
                        {
                            _dicCurrentDataObj[daInfo] = new List<IParamData>();
                            _dicCurrentDataObj[daInfo] = CreateCurrentDataObjList(daInfo);

                            //パラメータを親機データオブジェクトにバインド
                            IParamData paramObj = _dicCurrentDataObj[daInfo][0];
                            // Only element 0 is inspected, so each address's list is expected to
                            // hold objects of one BoxNo, and it must be non-empty or the [0] above
                            // throws. Inside the IN_FADER and OUT_FADER lists, the objects are not
                            // subscribed to the send/query handlers.
                            if ((paramObj != null) && (paramObj.BoxNo != BOXNO.BT_IN_FADER) && (paramObj.BoxNo != BOXNO.BT_OUT_FADER))
                            {
                                //FlagSet通知ハンドラ紐付け
                                foreach (IParamData obj in _dicCurrentDataObj[daInfo])
                                {
                                    // The handlers are static, so any object raising these events
                                    // updates DataParam regardless of which instance exists.
                                    obj.SendFlagRaised += new EventHandler<NotifySendQueryFlagRaisedEventArgs>(objData_SendFlagRaised);
                                    obj.QueryFlagLowered += new EventHandler<NotifySendQueryFlagRaisedEventArgs>(objData_QueryFlagLowered);
                                }
                            }
                        }

                        //即応領域パラメータを初期化
                        DataParam.InitializeDataArray(_dicCurrentDataObj);

                        //ユーザレベル変更通知を受ける
                        DataDynamic.UserLogonLevelChanged += new EventHandler(DataDynamic_UserLogonLevelChanged);
                    }
                }
            }

            #endregion 
        }



        #endregion

        /// <summary>
        /// 編集エリアへのアクセスを提供する
        /// </summary>
        public IUnitParamEditData UnitParamEditData
        {
            // Exposes the unit through its own interface, since the class implements
            // IUnitParamEditData itself.
            get
            {
                return this;
            }
        }

        /// <summary>
        /// SendFlag変更通知ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void objData_SendFlagRaised(object sender, NotifySendQueryFlagRaisedEventArgs e)
        {
            // Marks the sender's box number as needing a send. The sender is cast with `as`, so a
            // sender that is not IParamData would throw here.
            DataParam.Instance.SetSendFlagMaster((sender as IParamData).BoxNo);

            // Changes to change-safe targets are excluded, so they do not mark the document as
            // being edited.
            if (!e.IsChangeSafeTarget)
            {
                DataParam.Instance.IsEditing = true;
            }
        }

        /// <summary>
        /// QueryFlag変更通知ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void objData_QueryFlagLowered(object sender, NotifySendQueryFlagRaisedEventArgs e)
        {
            // Lowering a query flag affects only the editing state; unlike a send, no box is
            // marked in DataParam.
            if (!e.IsChangeSafeTarget)
            {
                DataParam.Instance.IsEditing = true;
            }
        }

        /// <summary>
        /// ユーザレベル変更ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void DataDynamic_UserLogonLevelChanged(object sender, EventArgs e)
        {
            // Re-raises the initialize notifications on every parameter object, so values that
            // depend on the logged-on user level are re-read. Errors are logged and swallowed
            // because this runs from an event.
            try
            {
                foreach (DataAddressInfo daInfo in DataAddressInfo.DataAddressInfoEnumeration())
                {
                    foreach (IParamData paramDataObj in _dicCurrentDataObj[daInfo])
                    {
                        paramDataObj.NotifyInitializeParamDataPropertyChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// データ諸々の初期化
        /// </summary>
        private void Initialize()
        {
            // Static data first, then parameter, dynamic and log data; the constructor relies on
            // all four being ready before objects load values.
            DataStatic.Instance.Initialize();
            DataParam.Instance.Initialize();
            DataDynamic.Instance.Initialize();
            DataLog.Instance.Initialize();
        }

        /// <summary>
        /// 全てのEQChnlDataObjの演算実行
        /// </summary>
        private void InitializeEQChnlObj()
        {
            // Recalculates every Tone, FBS, PEQ and ARC channel from the points loaded by
            // InitializeParamData, so it must run after that loop.
            foreach (EQChnlDataObj chnlObj in _CurrentToneChnlDataObjDictionary.Values)
            {
                chnlObj.Recalc();
            }

            foreach (EQChnlDataObj chnlObj in _CurrentFBSChnlDataObjDictionary.Values)
            {
                chnlObj.Recalc();
            }

            foreach (EQChnlDataObj chnlObj in _CurrentPEQChnlDataObjDictionary.Values)
            {
                chnlObj.Recalc();
            }

            foreach (EQChnlDataObj chnlObj in _CurrentARCChnlDataObjDictionary.Values)
            {
                chnlObj.Recalc();
            }
        }

        #region CSVデータ読込／書込

        /// <summary>
        /// ファイルから読み込む
        /// </summary>
        /// <param name="ms"></param>
        public void FileLoad(Stream ms, uint nFileVersion)
        {
            // The static section and the parameter section are read one after the other from the
            // same stream; this order must match FileSave.
            DataStatic.Instance.FileLoad(ms, nFileVersion);

            DataParam.Instance.FileLoad(ms, nFileVersion);

            // Recomputes the stored checksum counters after loading. Memory counters go to the
            // slot equal to the memory number; static counters are shifted by 16, so static number
            // 0 is stored in slot 16.
            foreach (int nMemoryNo in DataConst.MemoryNoEnumeration()) //メモリ毎
            {
                DataStatic.Instance.SetCounter(nMemoryNo, DataParam.Instance.CalcCounter(nMemoryNo));//チェックサムカウンタ計算
            }
            foreach (int nStaticNo in DataConst.StaticNoEnumeration()) //メモリ毎
            {
                DataStatic.Instance.SetCounter(nStaticNo + 16, DataStatic.Instance.CalcCounter(nStaticNo));//チェックサムカウンタ計算
            }
        }

        /// <summary>
        /// ファイル保存
        /// </summary>
        /// <param name="ms"></param>
        public void FileSave(Stream ms, uint nFileVersion)
        {
            // Writes in the same static-then-parameter order that FileLoad reads.
            DataStatic.Instance.FileSave(ms, nFileVersion);

            DataParam.Instance.FileSave(ms, nFileVersion);
        }

        #endregion

        #region プリセット切替関係

        /// <summary>
        /// プリセット切替え情報読込み
        /// </summary>
        /// <param name="nNewPresetNo">指定する即応プリセットNo</param>
        public void ReloadCurrentData(int nNewPresetNo)
        {
            //チェンジセーフが有効かどうか
            bool IsChangeSafeEnabled = ChangeSafeManager.Instance.IsChangeSafeEnabled;
            // For each address, the current raw bytes are wrapped in one stream, and every object
            // in that address's list reads from it in turn. The objects consume consecutive bytes,
            // so list order must match the byte layout.
            foreach (DataAddressInfo daInfo in DataAddressInfo.DataAddressInfoEnumeration())
            {
                // Comes from DataParam's current data area, which CurrentDataWriteToWorkArea and
                // InitializeDataArray keep in step with the object lists.
                byte[] aryData = DataParam.GetCurrentDataArray(daInfo);

                using (MemoryStream ms = new MemoryStream(aryData))
                {
                    if (_dicCurrentDataObj.ContainsKey(daInfo))
                    {
                        foreach (IParamData paramObj in _dicCurrentDataObj[daInfo])
                        {
                            bool bSafeTargetObj = false;
                            // Safe-target status is looked up against the new preset number only
                            // while change-safe is enabled; otherwise every object is read as a
                            // non-target.
                            if (IsChangeSafeEnabled)
                            {
                                //指定の即応プリセットが安全チャンネルかをもとめる
                                bSafeTargetObj = ChangeSafeManager.Instance.IsSafeTargetObj(nNewPresetNo, paramObj.ChArea, paramObj.ChNo, paramObj.BoxNo);
                            }

                            // Uses the open document's file version rather than a version stored
                            // with the preset.
                            paramObj.Read(ms, M864DDocument.GetDocument().FileVersion, bSafeTargetObj);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// チェンジセーフ反映
        /// </summary>
        public void SetChangeSafeTargetFlag()
        {
            // Recomputes IsSafeTarget on every indexed object against DataStatic.CurrentMemoryNo,
            // walking the same address lists as ReloadCurrentData.
            bool IsChangeSafeEnabled = ChangeSafeManager.Instance.IsChangeSafeEnabled;
            foreach (DataAddressInfo daInfo in DataAddressInfo.DataAddressInfoEnumeration())
            {
                byte[] aryData = DataParam.GetCurrentDataArray(daInfo);

                using (MemoryStream ms = new MemoryStream(aryData))
                {
                    if (_dicCurrentDataObj.ContainsKey(daInfo))
                    {
                        foreach (IParamData paramObj in _dicCurrentDataObj[daInfo])
                        {
                            if (IsChangeSafeEnabled)
                            {
                                //指定の即応プリセットが安全チャンネルかをもとめる
                                paramObj.IsSafeTarget = ChangeSafeManager.Instance.IsSafeTargetObj(DataStatic.CurrentMemoryNo, paramObj.ChArea, paramObj.ChNo, paramObj.BoxNo);
                            }
                            else
                            {
                                // With change-safe disabled, every flag is cleared so no object
                                // stays marked as a safe target.
                                paramObj.IsSafeTarget = false;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region プリセット切り替え・定時処理(即応データをパラメータに書き込み)

        /// <summary>
        /// 即応プリセットの内容を、ワークエリアへ書き込む(RAWデータ形式のままコピー')
        /// </summary>
        public void CurrentDataWriteToWorkArea()
        {
            // Hands all per-address object lists to DataParam, which writes their values into the
            // current data array.
            DataParam.WriteToCurrentDataArray(_dicCurrentDataObj);
        }

        #endregion

        #region 編集エリアへのアクセス


        /// <summary>
        /// 指定のエリアの現在データオブジェクトリストを取得する
        /// </summary>
        /// <param name="nBoxNo"></param>
        /// <returns></returns>
        public List<IBoxDataObjBase> GetCurrentDataObjCollection(BoxType nBoxType)
        {
            // TONE, FBS and PEQ return channel objects rather than the EQ points held in the flat
            // lists. FADER returns wrappers built on demand. Every branch returns a new list, so
            // callers can change the list without touching the stored collections.
            if (nBoxType == BoxType.TONE || nBoxType == BoxType.FBS || nBoxType == BoxType.PEQ)
            {
                return GetCurrentEQDataObjCollection(nBoxType);
            }
            else if (nBoxType == BoxType.FADER)
            {
                return GetCurrentFaderDataObjCollection();
            }
            else if (nBoxType == BoxType.ARC)
            {
                // ARC returns the combined ARC objects, not the EQ points and mode objects kept in
                // the flat ARC list.
                List<IBoxDataObjBase> temp = new List<IBoxDataObjBase>();
                foreach (var box in _CurrentARCDataObjCollection)
                {
                    temp.Add(box);
                }
                return temp;
            }
            else if (nBoxType == BoxType.AUTOMUTE)
            {
                List<IBoxDataObjBase> temp = new List<IBoxDataObjBase>();
                foreach (IBoxDataObjBase autoMuteObj in _CurrentAutoMuteDataObjCollection)
                {
                    temp.Add(autoMuteObj);
                }
                return temp;
            }
            else if (nBoxType == BoxType.MATRIX)
            {
                // The matrix is one aggregate object, so the result always has exactly one
                // element.
                return new List<IBoxDataObjBase>() { _CurrentMatrixDataObj };
            }
            else
            {
                // Reached for GAIN, TRIM and ATT. Entries are converted with `as`, so an object
                // that is not IBoxDataObjBase appears as null.
                if (_CurrentDataObjCollectionDictionary.ContainsKey(nBoxType))
                {
                    List<IBoxDataObjBase> lstTemp = new List<IBoxDataObjBase>();
                    IBoxDataObjBase boxObj;
                    foreach (var ibox in _CurrentDataObjCollectionDictionary[nBoxType])
                    {
                        boxObj = ibox as IBoxDataObjBase;
                        lstTemp.Add(boxObj);
                    }
                    return lstTemp;
                }
                // Returned for a BoxType with no flat list; GetBoxDataObj then receives null.
                return null;
            }
        }

        /// <summary>
        /// EQ種別ごとの現在のデータオブジェクトリスト取得
        /// </summary>    
        /// <param name="nBoxType"></param>
        /// <returns></returns>
        private List<IBoxDataObjBase> GetCurrentEQDataObjCollection(BoxType nBoxType)
        {
            // Returns null for box types other than TONE, FBS and PEQ; ARC channels are not
            // reachable through this method.
            List<IBoxDataObjBase> lst = null;

            if (nBoxType == BoxType.TONE || nBoxType == BoxType.FBS || nBoxType == BoxType.PEQ)
            {
                lst = new List<IBoxDataObjBase>();

                switch (nBoxType)
                {
                    case BoxType.TONE:
                        foreach (IBoxDataObjBase obj in _CurrentToneChnlDataObjDictionary.Values)
                        {
                            lst.Add(obj);
                        }
                        break;
                    case BoxType.FBS:
                        foreach (IBoxDataObjBase obj in _CurrentFBSChnlDataObjDictionary.Values)
                        {
                            lst.Add(obj);
                        }
                        break;
                    case BoxType.PEQ:
                        foreach (IBoxDataObjBase obj in _CurrentPEQChnlDataObjDictionary.Values)
                        {
                            lst.Add(obj);
                        }
                        break;
                    default:
                        break;
                }
            }

            return lst;
        }

        /// <summary>
        /// ボリューム系チャンネルの現在のデータオブジェクトリスト取得
        /// </summary>
        /// <returns>全てのデータ分のデータオブジェクトリスト</returns>
        private List<IBoxDataObjBase> GetCurrentFaderDataObjCollection()
        {
            // Builds a new FaderDataObj wrapper for every fader channel on each call, so two calls
            // return different wrapper instances over the same FaderKindDataObj entries.
            List<IBoxDataObjBase> lst = new List<IBoxDataObjBase>();

            // These two local functions return the same values as GetFaderAddressOffset and
            // GetFaderKindOffset.
            Func<ChKind, int> funcGetFaderAddressOffset = delegate(ChKind nChKind)
            {
                switch (nChKind)
                {
                    case ChKind.MonoInput:
                        return 0;
                    case ChKind.StereoInput:
                        return 24;
                    case ChKind.MonoOutput:
                        return 30;
                    case ChKind.RecOutput:
                        return 42;
                    default:
                        return 0;
                }
            };

            Func<ChKind, int> funcGetFaderKindOffset = delegate(ChKind nChKind)
            {
                switch (nChKind)
                {
                    case ChKind.MonoInput:
                        return 8;
                    case ChKind.StereoInput:
                        return 2;
                    case ChKind.MonoOutput:
                        return 4;
                    case ChKind.RecOutput:
                        return 2;
                    default:
                        return 0;
                }
            };

            // Each wrapper receives the channel's first-block, second-block and third-block
            // entries. For stereo input channel 1 that is 24+1 = 25, 25+2 = 27 and 25+4 = 29,
            // which are its FADER, PC_VOL and EXT_VOL objects.
            foreach (ChannelInfo ch in ChannelInfo.FaderChannelInfoEnumeration())
            {
                int faderAddressOffset = funcGetFaderAddressOffset(ch.ChKind);
                int faderKindOffset = funcGetFaderKindOffset(ch.ChKind);
                FaderDataObj faderDataObj = new FaderDataObj(BoxEntity.GetBoxEntity(ch.ChKind, ch.Channel, BoxType.FADER),
                                                                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FADER][ch.Channel + faderAddressOffset] as FaderKindDataObj,
                                                                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FADER][ch.Channel + faderAddressOffset + faderKindOffset] as FaderKindDataObj,
                                                                _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FADER][ch.Channel + faderAddressOffset + (faderKindOffset * 2)] as FaderKindDataObj);

                lst.Add(faderDataObj);
            }

            return lst;
        }

        /// <summary>
        /// 即応エリアのID のデータオブジェクトを取得する
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        public EQChnlDataObj GetCurrentEQChnlDataObj(BoxEntity entBox)
        {
            // Searches Tone, then FBS, PEQ and ARC, returning the first match or null. The match
            // relies on BoxEntity equality as used by the dictionary.
            if (_CurrentToneChnlDataObjDictionary.ContainsKey(entBox))
            {
                return _CurrentToneChnlDataObjDictionary[entBox];
            }
            else if (_CurrentFBSChnlDataObjDictionary.ContainsKey(entBox))
            {
                return _CurrentFBSChnlDataObjDictionary[entBox];
            }
            else if (_CurrentPEQChnlDataObjDictionary.ContainsKey(entBox))
            {
                return _CurrentPEQChnlDataObjDictionary[entBox];
            }
            else if (_CurrentARCChnlDataObjDictionary.ContainsKey(entBox))
            {
                return _CurrentARCChnlDataObjDictionary[entBox];
            }
            return null;
        }

        /// <summary>
        /// グループに加盟しているフェーダ種別データリストを取得する
        /// </summary>
        /// <param name="nChKind"></param>
        /// <param name="nFaderKind"></param>
        /// <returns></returns>
        public List<IGroupingData> GetGroupingFaderKindDataObjList(ChKind nChKind, FaderKind nFaderKind)
        {
            // Collects the FaderKindDataObj of the requested kind for every channel that the
            // grouping enumeration yields for the given ChKind and FaderKind.
            List<IGroupingData> lst = new List<IGroupingData>();

            Func<ChKind, int> funcGetFaderAddressOffset = delegate(ChKind nnChKind)
            {
                switch (nnChKind)
                {
                    case ChKind.MonoInput:
                        return 0;
                    case ChKind.StereoInput:
                        return 24;
                    case ChKind.MonoOutput:
                        return 30;
                    case ChKind.RecOutput:
                        return 42;
                    default:
                        return 0;
                }
            };

            Func<ChKind, int> funcGetFaderKindOffset = delegate(ChKind nnChKind)
            {
                switch (nnChKind)
                {
                    case ChKind.MonoInput:
                        return 8;
                    case ChKind.StereoInput:
                        return 2;
                    case ChKind.MonoOutput:
                        return 4;
                    case ChKind.RecOutput:
                        return 2;
                    default:
                        return 0;
                }
            };

            foreach (ChannelInfo ch in ChannelInfo.GroupingFaderKindChannelInfoEnumeration(nChKind, nFaderKind))
            {
                int faderAddressOffset = funcGetFaderAddressOffset(ch.ChKind);
                int faderKindOffset = funcGetFaderKindOffset(ch.ChKind);
                FaderKindDataObj dataObj = null;
                // RECOUT_VOL uses the first block; for example, rec output channel 1 maps to 42+1
                // = 43. FADER leaves dataObj null, so no entries are returned for that kind.
                switch (nFaderKind)
                {
                    case FaderKind.RECOUT_VOL:
                        dataObj = _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FADER][ch.Channel + faderAddressOffset] as FaderKindDataObj;
                        break;
                    case FaderKind.PC_VOL:
                        dataObj = _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FADER][ch.Channel + faderAddressOffset + faderKindOffset] as FaderKindDataObj;
                        break;
                    case FaderKind.EXT_VOL:
                        dataObj = _CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FADER][ch.Channel + faderAddressOffset + (faderKindOffset * 2)] as FaderKindDataObj;
                        break;
                    case FaderKind.FADER:
                        break;
                }

                // Skips entries whose `as` cast failed, as well as the FADER case.
                if (dataObj != null)
                {
                    lst.Add(dataObj);
                }
            }

            return lst;
        }

        #endregion

        /// <summary>
        /// 指定の物理ボックス情報のDataObjを取得する
        /// </summary>
        /// <param name="entBox"></param>
        /// <returns></returns>
        public IBoxDataObjBase GetBoxDataObj(BoxEntity entBox)
        {
            // For non-matrix types this is a linear search by IsSameBoxParam. The list is built
            // fresh, so for FADER the match is a newly made wrapper.
            List<IBoxDataObjBase> lst = this.GetCurrentDataObjCollection(entBox.BoxType);

            if (entBox.BoxType != BoxType.MATRIX)
            {
                foreach (var boxObj in lst)
                {
                    if (boxObj.BoxEntity.IsSameBoxParam(entBox))
                    {
                        return boxObj;
                    }
                }
            }
            else
            {
                // The matrix collection holds only the aggregate, so the first element is returned
                // whatever the requested entity.
                if (lst != null && lst.Count > 0)
                {
                    return lst[0];
                }
            }
            return null;
        }

        /// <summary>
        /// フェーダレイヤオブジェクト類へ設定変更を通知する
        /// </summary>
        public void ApplyFaderConfig()
        {
            // The explicit cast in the foreach holds because every item in the FADER collection is
            // a FaderDataObj built by GetCurrentFaderDataObjCollection.
            foreach (FaderDataObj faderObj in GetCurrentDataObjCollection(BoxType.FADER))
            {
                faderObj.OnNotifyFaderConfigChanged();
            }
        }

        #region DataObjCollection 系 static メソッド

        /// <summary>
        /// 指定のBoxNoのDataObjのリストを取得する
        /// </summary>
        /// <param name="nBoxNo"></param>
        /// <returns></returns>
        public static List<IParamData> GetCurrentDataObjList(BOXNO nBoxNo)
        {
            // BT_ARC is answered by filtering the ARC list down to the non-mode entries, as the
            // comment below says. Any other BOXNO missing from the index yields null, which
            // callers such as CreateSendEditData do not check.
            if (nBoxNo != BOXNO.BT_ARC)
            {
                if (_CurrentDataObjDictionary.ContainsKey(nBoxNo))
                {
                    return _CurrentDataObjDictionary[nBoxNo];
                }
            }
            else
            {
                // ARC編集エリアでは「ARCモード以外」のEditデータ（12Byte）を返す
                return GetCurrentARCDataObjList(false);
            }
            return null;
        }

        /// <summary>
        /// BoxNoに該当するDataObjのリストを作成する(単体)
        /// </summary>
        /// <param name="nBoxNo"></param>
        /// <returns></returns>
        private static List<IParamData> CreateCurrentDataObjList(BOXNO nBoxNo)
        {
            // An unmatched box type or BOXNO yields this empty list rather than null.
            List<IParamData> lst = new List<IParamData>();
            BoxType relatedBoxType = DataConst.GetRelatedBoxType(nBoxNo);

            switch (relatedBoxType)
            {
                case BoxType.GAIN:
                case BoxType.TRIM:
                case BoxType.TONE:
                case BoxType.FBS:
                case BoxType.PEQ:
                case BoxType.ARC:
                case BoxType.ATT:
                    if (_CurrentDataObjCollectionDictionary.ContainsKey(relatedBoxType))
                    {
                        // Returns the flat list itself, so the BOXNO index and the flat dictionary
                        // share one list for these types.
                        return _CurrentDataObjCollectionDictionary[relatedBoxType];
                    }
                    break;
                case BoxType.FADER:
                    return GetCurrentFaderDataObjList(nBoxNo);
                case BoxType.AUTOMUTE:
                    if (_CurrentDataObjCollectionDictionary.ContainsKey(relatedBoxType))
                    {
                        switch (nBoxNo)
                        {
                            // Splits the shared AUTOMUTE list by concrete type, so the mono and
                            // stereo BOXNOs each get a new list holding only their objects.
                            case BOXNO.BT_AUTOMUTE_MONO:
                                foreach (IParamData paramDataObj in _CurrentDataObjCollectionDictionary[BoxType.AUTOMUTE])
                                {
                                    if (paramDataObj is AutoMuteMonoDataObj)
                                    {
                                        lst.Add(paramDataObj);
                                    }
                                }
                                break;
                            case BOXNO.BT_AUTOMUTE_ST:
                                foreach (IParamData paramDataObj in _CurrentDataObjCollectionDictionary[BoxType.AUTOMUTE])
                                {
                                    if (paramDataObj is AutoMuteStereoDataObj)
                                    {
                                        lst.Add(paramDataObj);
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case BoxType.MATRIX:
                    if (_CurrentDataObjCollectionDictionary.ContainsKey(relatedBoxType))
                    {
                        switch (nBoxNo)
                        {
                            case BOXNO.BT_MATRIX_MONO:
                                foreach (IParamData paramDataObj in _CurrentDataObjCollectionDictionary[BoxType.MATRIX])
                                {
                                    // The mono list is defined by exclusion: anything in MATRIX
                                    // that is neither a stereo nor a rec-out channel.
                                    if (!(paramDataObj is MatrixStereoChDataObj) && !(paramDataObj is MatrixRecOutChDataObj))
                                    {
                                        lst.Add(paramDataObj);
                                    }
                                }
                                break;
                            case BOXNO.BT_MATRIX_ST:
                                foreach (IParamData paramDataObj in _CurrentDataObjCollectionDictionary[BoxType.MATRIX])
                                {
                                    if (paramDataObj is MatrixStereoChDataObj)
                                    {
                                        lst.Add(paramDataObj);
                                    }
                                }
                                break;
                            case BOXNO.BT_RECOUT_ASSIGN:
                                foreach (IParamData paramDataObj in _CurrentDataObjCollectionDictionary[BoxType.MATRIX])
                                {
                                    if (paramDataObj is MatrixRecOutChDataObj)
                                    {
                                        lst.Add(paramDataObj);
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }

            return lst;
        }

        /// <summary>
        /// ARCデータリスト取得
        /// </summary>
        /// <param name="bARCMode">ARCモード否かのフラグ</param>
        /// <returns></returns>
        private static List<IParamData> GetCurrentARCDataObjList(bool bARCMode)
        {
            List<IParamData> lst = new List<IParamData>();
            // The two groups in the ARC list are told apart only by edit length. With bARCMode
            // true, each entry's GetEditParamLength is compared with GetARCModeEditParamLength,
            // which is 12.
            long nParamLength = bARCMode ? GetARCModeEditParamLength() : GetEditParamLength(BOXNO.BT_ARC);

            if (_CurrentDataObjDictionary.ContainsKey(BOXNO.BT_ARC))
            {
                List<IParamData> dataObjs = _CurrentDataObjDictionary[BOXNO.BT_ARC];
                foreach (IParamData dataObj in dataObjs)
                {
                    if (dataObj.GetEditParamLength() == nParamLength)
                    {
                        lst.Add(dataObj);
                    }
                }
            }

            return lst;
        }

        /// <summary>
        /// ボリューム系データリスト取得
        /// </summary>
        /// <param name="nBoxNo">対応したBoxNo</param>
        /// <returns></returns>
        private static List<IParamData> GetCurrentFaderDataObjList(BOXNO nBoxNo)
        {
            // Gathers one block of FADER entries per involved ChKind. For BT_IN_PCVOL, mono inputs
            // take indices 0+8 up to 15, then stereo inputs take 24+2 = 26 and 27, giving mono
            // entries followed by stereo entries.
            List<IParamData> lst = new List<IParamData>();
            ChKind type1 = ChKind.None;
            ChKind type2 = ChKind.None;
            int nOffset;

            switch (nBoxNo)
            {
                case BOXNO.BT_IN_FADER:
                case BOXNO.BT_IN_PCVOL:
                case BOXNO.BT_IN_EXTVOL:
                    type1 = ChKind.MonoInput;
                    type2 = ChKind.StereoInput;
                    break;
                case BOXNO.BT_OUT_FADER:
                case BOXNO.BT_OUT_PCVOL:
                case BOXNO.BT_OUT_EXTVOL:
                    type1 = ChKind.MonoOutput;
                    break;
                case BOXNO.BT_RECOUT_FRONTVOL:
                case BOXNO.BT_RECOUT_PCVOL:
                case BOXNO.BT_RECOUT_EXTVOL:
                    type1 = ChKind.RecOutput;
                    break;
                case BOXNO.BT_RECOUT_ASSIGN:
                    break;
            }


            #region AreaNum 1

            // The first area covers type1 with its block offset for this BOXNO.
            nOffset = GetTotalFaderOffset(nBoxNo, type1);

            foreach (int i in DataConst.MaxChannelEnumeration(type1))
            {
                lst.Add(_CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FADER][i + nOffset]);
            }
            #endregion

            #region AreaNum 2

            // Only the input BOXNOs set a second kind, so only they merge stereo channels after
            // the mono ones.
            if (type2 != ChKind.None)
            {
                nOffset = GetTotalFaderOffset(nBoxNo, type2);

                foreach (int i in DataConst.MaxChannelEnumeration(type2))
                {
                    lst.Add(_CurrentDataObjCollectionDictionary[MELDARIA.M864D.Data.BoxType.FADER][i + nOffset]);
                }
            }

            #endregion

            return lst;
        }

        /// <summary>
        /// チャンネル種別毎のフェーダアドレスオフセットを取得する
        /// </summary>
        /// <param name="nChKind"></param>
        /// <returns></returns>
        private static int GetFaderAddressOffset(ChKind nChKind)
        {
            // Start index of each ChKind's three blocks in the FADER list. Each value equals the
            // entries of earlier kinds at three per channel: 3×8 = 24, 24+3×2 = 30, 30+3×4 = 42.
            switch (nChKind)
            {
                case ChKind.MonoInput:
                    return 0;
                case ChKind.StereoInput:
                    return 24;
                case ChKind.MonoOutput:
                    return 30;
                case ChKind.RecOutput:
                    return 42;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// チャンネル種別毎のフェーダの種別オフセットを取得する
        /// </summary>
        /// <param name="nChKind"></param>
        /// <returns></returns>
        private static int GetFaderKindOffset(ChKind nChKind)
        {
            // Distance between a kind's FADER (or RECOUT_VOL), PC_VOL and EXT_VOL blocks. It
            // matches the channel count per kind that the block layout assumes.
            switch (nChKind)
            {
                case ChKind.MonoInput:
                    return 8;
                case ChKind.StereoInput:
                    return 2;
                case ChKind.MonoOutput:
                    return 4;
                case ChKind.RecOutput:
                    return 2;
                default:
                    return 0;
            }
        }


        /// <summary>
        /// BoxNoに該当するフェーダ情報のトータルオフセットを取得する
        /// </summary>
        /// <param name="nBoxNo"></param>
        /// <returns></returns>
        private static int GetTotalFaderOffset(BOXNO nBoxNo, ChKind nChKind)
        {
            // Combines the two offsets. For example, BT_OUT_EXTVOL with MonoOutput gives 30 + 4×2
            // = 38, so its entries are indices 38 to 41.
            int nChKindOffset = GetFaderAddressOffset(nChKind);
            int nKindOffset = GetFaderKindOffset(nChKind);

            int nTotalOffset = 0;
            // BT_RECOUT_ASSIGN and any unlisted BOXNO give 0.
            switch (nBoxNo)
            {
                case BOXNO.BT_IN_FADER:
                case BOXNO.BT_OUT_FADER:
                case BOXNO.BT_RECOUT_FRONTVOL:
                    nTotalOffset = nChKindOffset;
                    break;
                case BOXNO.BT_IN_PCVOL:
                case BOXNO.BT_OUT_PCVOL:
                case BOXNO.BT_RECOUT_PCVOL:
                    nTotalOffset = nChKindOffset + nKindOffset;
                    break;
                case BOXNO.BT_IN_EXTVOL:
                case BOXNO.BT_OUT_EXTVOL:
                case BOXNO.BT_RECOUT_EXTVOL:
                    nTotalOffset = nChKindOffset + (nKindOffset * 2);
                    break;
                case BOXNO.BT_RECOUT_ASSIGN:
                    break;
            }

            return nTotalOffset;
        }

        /// <summary>
        /// DataAddressInfoに対応したDataObjのリストを作成する(単体)
        /// </summary>
        /// <param name="daInfo"></param>
        /// <returns></returns>
        private static List<IParamData> CreateCurrentDataObjList(DataAddressInfo daInfo)
        {
            // Builds the list for one data address from the BOXNO index. Its first element is read
            // by the static constructor, so every address this switch handles must produce a
            // non-empty list.
            List<IParamData> lst = new List<IParamData>();

            switch (daInfo.PARAMETER)
            {
                case PARAMETER.AUTOMUTEMONO:
                case PARAMETER.ATT:
                case PARAMETER.FILTER:
                case PARAMETER.FBS:
                case PARAMETER.AUTOMUTEST:
                case PARAMETER.MATRIXMONO:
                case PARAMETER.MATRIXST:
                case PARAMETER.RECOUTASSIGN:
                    // Returns the shared BOXNO list unchanged. This needs the BOXNO index to
                    // already hold daInfo.BOXNO, or the indexer throws.
                    return _CurrentDataObjDictionary[daInfo.BOXNO];
                case PARAMETER.VOLUME:
                    switch (daInfo.BOXNO)
                    {
                        case BOXNO.BT_IN_FADER:
                        case BOXNO.BT_IN_PCVOL:
                        case BOXNO.BT_IN_EXTVOL:
                            foreach (IParamData paramObj in GetCurrentFaderDataObjList(daInfo.BOXNO))
                            {
                                // The input fader lists mix mono and stereo channels, so each
                                // address keeps only the objects in its own ChArea.
                                if (paramObj.ChArea == daInfo.CHAREA)
                                {
                                    lst.Add(paramObj);
                                }
                            }
                            break;
                        case BOXNO.BT_OUT_FADER:
                        case BOXNO.BT_OUT_PCVOL:
                        case BOXNO.BT_OUT_EXTVOL:
                        case BOXNO.BT_RECOUT_FRONTVOL:
                        case BOXNO.BT_RECOUT_PCVOL:
                        case BOXNO.BT_RECOUT_EXTVOL:
                            // The output and rec-output fader lists contain one ChKind only, so
                            // they are returned whole.
                            return GetCurrentFaderDataObjList(daInfo.BOXNO);
                        case BOXNO.BT_RECOUT_ASSIGN:
                            break;
                    }

                    break;
                case PARAMETER.GAIN:
                case PARAMETER.TRIM:
                    // GAIN and TRIM lists are filtered by ChArea for the same reason as the input
                    // faders.
                    foreach (IParamData paramObj in _CurrentDataObjDictionary[daInfo.BOXNO])
                    {
                        if (paramObj.ChArea == daInfo.CHAREA)
                        {
                            lst.Add(paramObj);
                        }
                    }
                    break;
                case PARAMETER.ARCFILTER:
                    // ARC編集エリアでは「ARCモード以外」のEditデータ（12Byte）を返す
                    return GetCurrentARCDataObjList(false);
                case PARAMETER.ARCMODE:
                    // ARC編集エリアでは「ARCモード」のEditデータ（ 3Byte）を返す
                    return GetCurrentARCDataObjList(true);
                default:
                    break;
            }

            return lst;
        }

        #endregion

        /// <summary>
        /// BoxEditAreaに設定するEditデータを作成する
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="nBoxNo"></param>
        /// <returns></returns>
        public bool CreateSendEditData(MemoryStream ms, BOXNO nBoxNo)
        {
            // The writer is not disposed, because disposing a BinaryWriter also closes the stream
            // that DataParam still writes to below.
            BinaryWriter wr = new BinaryWriter(ms);

            //BoxNoのEditDataLength
            long nEditParamSize = GetEditParamLength(nBoxNo);
            // Space is measured against Capacity, not Length. A 256-byte buffer at position 16
            // with 12-byte entries has room for 240 / 12 = 20 entries.
            long nLeftSize = ms.Capacity - ms.Position;

            bool bSizeOver = false;

            List<IParamData> lstBoxEntity = GetCurrentDataObjList(nBoxNo);

            // Only objects with SendFlag set are written. A null list from GetCurrentDataObjList
            // makes Where throw ArgumentNullException.
            foreach (IParamData paramObj in lstBoxEntity.Where(obj => obj.SendFlag)) //バイナリライターをパラメータへ渡して、その内部で書き込む
            {
                // At the first entry that does not fit, the method stops and returns false without
                // building the edit area. Bytes already written stay in the stream, and no
                // SendFlag is cleared here.
                if (nEditParamSize > nLeftSize)
                {
                    bSizeOver = true;
                    break;
                }

                // Each object serializes itself; the space bookkeeping assumes each one writes
                // exactly nEditParamSize bytes.
                paramObj.CreateSendEditData(wr);
                nLeftSize -= nEditParamSize;
            }

            if (bSizeOver)
            {
                return false;
            }

            // EditArea作成
            DataParam.Instance.CreateSendEditData(ms, nBoxNo);
            // True means every flagged object fit and DataParam has built the edit area.
            return true;
        }

        /// <summary>
        /// 対象のボックス領域に存在するデータ改竄対象 DataObjに、指定のEditAreaを適用する
        /// </summary>
        /// <param name="nBoxNo"></param>
        /// <param name="lstData"></param>
        public void ApplyEditData(BOXNO nBoxNo, List<byte[]> lstData)
        {
            // Each record's first three bytes select the target by ChArea, ChNo and OffSet, and
            // every matching object in the box applies the record.
            if (lstData != null)
            {
                List<IParamData> lstBoxEntity = GetCurrentDataObjList(nBoxNo);
                if (lstBoxEntity != null)
                {
                    foreach (byte[] aryData in lstData)
                    {
                        // Records shorter than the three-byte key are reported on the console and
                        // skipped; they are still passed on to DataParam below.
                        if (aryData.Length >= 3)
                        {
                            foreach (IParamData paramObj in lstBoxEntity)
                            {
                                if ((int)paramObj.ChArea == aryData[0] && paramObj.ChNo == aryData[1] && paramObj.OffSet == aryData[2])
                                {
                                    paramObj.ApplyEditData(aryData);
                                }
                            }
                        }
                        else
                        {
                            Console.WriteLine("データ長異常　ApplyEditData  BOXNO={0},  aryData.Length = {1}", nBoxNo, aryData.Length);
                        }
                    }

                    //マトリクスエリアのパラメータ設定の場合、コマンドマネージャへステータスの更新を通知する
                    if (nBoxNo == BOXNO.BT_MATRIX_MONO)
                    {
                        // Asks WPF's command system to re-evaluate CanExecute, so controls that
                        // depend on the mono matrix refresh their enabled state.
                        CommandManager.InvalidateRequerySuggested();
                    }
                }
            }

            //即応プリセットに更新を反映
            DataParam.Instance.ApplyEditData(nBoxNo, lstData);
        }

        /// <summary>
        /// BoxEditAreaに設定するEditデータを作成する
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="nBoxNo"></param>
        /// <returns></returns>
        public bool CreateQueryEditData(MemoryStream ms, BOXNO nBoxNo)
        {
            // Same framing and size accounting as CreateSendEditData, but it selects objects by
            // QueryFlag.
            BinaryWriter wr = new BinaryWriter(ms);

            //BoxNoのEditDataLength
            long nEditParamSize = GetEditParamLength(nBoxNo);
            long nLeftSize = ms.Capacity - ms.Position;

            bool bSizeOver = false;

            List<IParamData> lstBoxEntity = GetCurrentDataObjList(nBoxNo);

            foreach (IParamData paramObj in lstBoxEntity.Where(obj => obj.QueryFlag)) //バイナリライターをパラメータへ渡して、その内部で書き込む
            {
                if (nEditParamSize > nLeftSize)
                {
                    bSizeOver = true;
                    break;
                }

                paramObj.CreateQueryEditData(wr);
                // The flag is cleared only for entries actually written, so objects left out by a
                // size overflow stay flagged for the next call.
                paramObj.QueryFlag = false;
                nLeftSize -= nEditParamSize;
            }

            if (bSizeOver)
            {
                return false;
            }

            // EditArea作成
            DataParam.Instance.CreateQueryEditData(ms, nBoxNo);
            return true;
        }

        /// <summary>
        /// 対象のBoxにセンド要求を立てる
        /// </summary>
        /// <param name="nBoxNo"></param>
        /// <param name="lstData"></param>
        public void SetQueryFlag(BOXNO nBoxNo, List<byte[]> lstData)
        {
            // Marks only the first object matching each record's ChArea, ChNo and OffSet. There is
            // no length check, so a record under three bytes throws IndexOutOfRangeException.
            List<IParamData> lstBoxEntity = GetCurrentDataObjList(nBoxNo);
            foreach (byte[] aryData in lstData)
            {
                foreach (IParamData paramObj in lstBoxEntity)
                {
                    if ((int)paramObj.ChArea == aryData[0] && paramObj.ChNo == aryData[1] && paramObj.OffSet == aryData[2])
                    {
                        paramObj.QueryFlag = true;

                        // ダウンロードが失敗した場合フラグを戻したいので呼んでおく
                        Dispatcher.CurrentDispatcher.BeginInvoke(new Action<BOXNO, List<byte[]>>(DataParam.Instance.SetQueryFlag), DispatcherPriority.Normal, nBoxNo, lstData);
                        break;
                    }
                }
            }

            //レートリミット無視のQueryRAWFlag処理
            DataParam.Instance.SetQueryRawFlag(nBoxNo);
        }

        /// <summary>
        /// 指定のBoxNo領域について、データ解析フラグをすべて立てる
        /// </summary>
        /// <param name="lstEntities"></param>
        public void SetAllQueryFlag(BOXNO boxNo)
        {
            // Sets QueryRawFlag on every object of the box, then asks DataParam to mark the box
            // with SetSendRawFlag.
            List<IParamData> lstBoxEntity = GetCurrentDataObjList(boxNo);

            foreach (IParamData paramDataObj in lstBoxEntity)
            {
                paramDataObj.QueryRawFlag = true;
            }

            //親機へRAWコマンド送信
            DataParam.Instance.SetSendRawFlag(boxNo);
        }

        /// <summary>
        /// 指定のBoxNo領域について、センドフラグをすべて立てる
        /// </summary>
        /// <param name="lstEntities"></param>
        public void SetAllSendFlag(BOXNO boxNo)
        {
            // Sets SendRawFlag on every object of the box, then makes the same DataParam call as
            // SetAllQueryFlag.
            List<IParamData> lstBoxEntity = GetCurrentDataObjList(boxNo);

            foreach (IParamData paramDataObj in lstBoxEntity)
            {
                paramDataObj.SendRawFlag = true;
            }

            //親機へRAWコマンド送信
            DataParam.Instance.SetSendRawFlag(boxNo);
        }

        /// <summary>
        /// 指定のBoxNo領域の編集データ総数を取得する
        /// </summary>
        /// <param name="nBoxNo"></param>
        /// <returns></returns>
        public static int GetEditParamLength(BOXNO nBoxNo)
        {
            // The per-entry byte size used by the edit-data writers and by the ARC length filter
            // comes from ParamDataObjBase.
            return ParamDataObjBase.GetEditParamLength(nBoxNo);
        }

        /// <summary>
        /// ARCに設定するEditデータを作成する
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="nBoxNo"></param>
        /// <returns></returns>
        public void CreateARCModeSendEditData(MemoryStream ms, bool checkSendFlag)
        {
            // Writes the ARC mode entries into the stream. With checkSendFlag false, every mode
            // entry is included whatever its flag.
            BinaryWriter wr = new BinaryWriter(ms);

            long nEditParamSize = GetARCModeEditParamLength();
            long nLeftSize = ms.Capacity - ms.Position;

            List<IParamData> lstBoxEntity = GetCurrentARCDataObjList(true);

            foreach (IParamData paramObj in lstBoxEntity.Where(obj => !checkSendFlag || obj.SendFlag)) //バイナリライターをパラメータへ渡して、その内部で書き込む
            {
                // Entries that no longer fit are skipped rather than ending the call. The edit
                // area is built in any case and nothing is returned, so a partial write cannot be
                // detected here.
                if (nLeftSize >= nEditParamSize)
                {
                    paramObj.CreateSendEditData(wr);
                    nLeftSize -= nEditParamSize;
                }
            }

            // EditArea作成
            DataParam.Instance.CreateSendEditData(ms, BOXNO.BT_ARC);
        }

        /// <summary>
        /// ARC――ARCモード部分の編集データ適用
        /// </summary>
        /// <param name="lstData"></param>
        public void ApplyARCModeEditData(List<byte[]> lstData)
        {
            // Matches records on their first three bytes against the ARC mode entries only and
            // applies every match. Records are not length-checked before indexing.
            List<IParamData> lstBoxEntity = GetCurrentARCDataObjList(true);
            foreach (byte[] aryData in lstData)
            {
                foreach (IParamData paramObj in lstBoxEntity)
                {
                    if ((int)paramObj.ChArea == aryData[0] && paramObj.ChNo == aryData[1] && paramObj.OffSet == aryData[2])
                    {
                        paramObj.ApplyEditData(aryData);
                    }
                }
            }

            //即応プリセットに更新を反映
            DataParam.Instance.ApplyEditData(BOXNO.BT_ARC, lstData);
        }

        /// <summary>
        /// BoxEditAreaに設定するEditデータを作成する
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="nBoxNo"></param>
        /// <returns></returns>
        public void CreateARCModeQueryEditData(MemoryStream ms, bool checkQueryFlag)
        {
            BinaryWriter wr = new BinaryWriter(ms);

            // Space is counted in 3-byte steps here. With 10 bytes left, three entries are written
            // (9 bytes) and the rest are skipped.
            long nEditParamSize = 3; // ARCモードの編集領域のサイズ
            long nLeftSize = ms.Capacity - ms.Position;

            List<IParamData> lstBoxEntity = GetCurrentARCDataObjList(true);

            // Unlike CreateQueryEditData, QueryFlag is not cleared after writing.
            foreach (IParamData paramObj in lstBoxEntity.Where(obj => !checkQueryFlag || obj.QueryFlag)) //バイナリライターをパラメータへ渡して、その内部で書き込む
            {
                if (nLeftSize >= nEditParamSize)
                {
                    paramObj.CreateQueryEditData(wr);
                    nLeftSize -= nEditParamSize;
                }
            }

            // EditArea作成
            DataParam.Instance.CreateQueryEditData(ms, BOXNO.BT_ARC);
        }

        /// <summary>
        /// 対象のBoxにセンド要求を立てる
        /// </summary>
        /// <param name="nBoxNo"></param>
        /// <param name="lstData"></param>
        public void SetARCModeQueryFlag(List<byte[]> lstData)
        {
            // Sets QueryFlag on every matching ARC mode entry, then forwards the records to
            // DataParam once and directly, without the dispatcher used in SetQueryFlag.
            List<IParamData> lstBoxEntity = GetCurrentARCDataObjList(true);
            foreach (byte[] aryData in lstData)
            {
                foreach (IParamData paramObj in lstBoxEntity)
                {
                    if ((int)paramObj.ChArea == aryData[0] && paramObj.ChNo == aryData[1] && paramObj.OffSet == aryData[2])
                    {
                        paramObj.QueryFlag = true;
                    }
                }
            }
            DataParam.Instance.SetQueryFlag(BOXNO.BT_ARC, lstData);
        }

        /// <summary>
        /// ARCモード部分の編集データ長を取得する
        /// </summary>
        /// <returns></returns>
        public static int GetARCModeEditParamLength()
        {
            // A fixed 12. It is the length GetCurrentARCDataObjList(true) filters on and the
            // per-entry size CreateARCModeSendEditData counts with.
            return 12;
        }
    }

}
