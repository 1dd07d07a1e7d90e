/*
 * Builds and looks up the per-box managers that supply view models for the signal processing
 * views. The abstract base holds one box data object and the view models made for it, exposes that
 * box's channel kind and number, and disposes the view models on release or rebind. The ATT and
 * Matrix managers create their view models on first access; the Matrix manager also owns assign
 * and rec out managers per channel. SPVViewAssistant builds managers for a unit's boxes keyed by
 * box type, wires box selection and target box notifications through TargetBoxManager, and routes
 * target box changes to the sub view and contents view managers.
 */
using System;
using System.Collections.Generic;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    #region 信号処理_InputPatch＆インサートの親クラス

    /// <summary>
    /// 信号処理クラスのManagerクラスの基底クラスです。
    /// </summary>
    public abstract class SignalProcessingViewManagerBase : ISPViewManager, IDisposable
    {

        #region メンバ変数

        //保持するデータオブジェクト
        protected IBoxDataObjBase _objData;
        //インスタンスを保持するためのメンバ変数
        protected IBoxViewModel _BoxViewModel;
        /// <summary>
        /// Subclasses fill the view model fields on first property access, and OnDispose disposes
        /// and clears each one that is set.
        /// </summary>
        protected ISubViewModel _SubViewModel;
        /// <summary>
        /// Neither ATTCtrlManager nor MatrixCtrlManager overrides ContentsViewModel, so for them
        /// the base getter returns this field unchanged.
        /// </summary>
        protected IContentsViewModel _ContentsViewModel;

        //保持するデータオブジェクトが変更された場合に設定される
        protected bool _IsDisposed;

        #endregion メンバ変数

        #region コンストラクタ＆デストラクタ

        /// <summary>
        /// コンストラクタです。各ViewModelに使用するデータオブジェクトの設定をします。
        /// </summary>
        /// <param name="objData">DataObjectクラスインスタンス</param>
        protected SignalProcessingViewManagerBase(IBoxDataObjBase objData)
        {
            try
            {
                _objData = objData;
                _IsDisposed = false;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// デストラクタです
        /// </summary>
        ~SignalProcessingViewManagerBase()
        {
            // Runs the same release path with bDisposing true; once Dispose has called
            // GC.SuppressFinalize, this finalizer no longer runs for the instance.
            OnDispose(true);
        }
        #endregion コンストラクタ＆デストラクタ


        #region メソッド
        /// <summary>
        /// Rebinds the manager to another data object. The current view models are disposed and
        /// cleared first, so the subclass getters build fresh ones for the new object on their next
        /// read. Dispose also suppresses finalization, so after a rebind the finalizer no longer
        /// runs.
        /// </summary>
        public void AttachDataObj(IBoxDataObjBase objData)
        {
            Dispose();

            _objData = objData;
            // Reset so that a later OnDispose still releases whatever is built for the new object.
            _IsDisposed = false;
        }

        #endregion メソッド

        #region プロパティ

        /// <summary>
        /// チャンネル種別を取得する。
        /// </summary>
        public ChKind ChKind
        {
            // Read through the data object's BoxEntity. After Dispose _objData is null, so these
            // getters need an attached object.
            get { return _objData.BoxEntity.ChKind; }
        }

        /// <summary>
        /// チャンネルを取得する。
        /// </summary>
        public int Channel
        {
            get { return _objData.BoxEntity.Channel; }
        }

        /// <summary>
        /// BoxViewのViewModelを取得する。
        /// プロパティが呼ばれるまでインスタンス化をしない。
        /// </summary>
        public virtual IBoxViewModel BoxViewModel
        {
            // The base returns the field as it is; subclasses override this to create the view
            // model on first read.
            get { return _BoxViewModel; }
        }

        /// <summary>
        /// SubViewのViewModelを取得する。
        /// プロパティが呼ばれるまでインスタンス化をしない。
        /// </summary>
        public virtual ISubViewModel SubViewModel
        {
            get { return _SubViewModel; }
        }

        /// <summary>
        /// ContentsViewのViewModelを取得する。
        /// プロパティが呼ばれるまでインスタンス化をしない。
        /// </summary>
        public virtual IContentsViewModel ContentsViewModel
        {
            get { return _ContentsViewModel; }
        }

        #endregion プロパティ

        #region IDispose関連
        /// <summary>
        /// Disposeです
        /// </summary>
        public void Dispose()
        {
            //Disposeは2回呼ばれる場合がある。
            OnDispose(true);
            // Finalize を抑止する。(2回呼び出されないように)
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// この更新モジュールで使用したオブジェクトをすべて破棄するメソッドです。
        /// </summary>
        /// <param name="bDisposing">メンバ変数すべてを解放する場合はTrue、管理対象のメンバのみ解放する場合はFalse</param>
        protected virtual void OnDispose(bool bDisposing)
        {
            // Release happens only while _IsDisposed is false; AttachDataObj resets the flag after
            // rebinding.
            if (_IsDisposed == false)
            {
                // With bDisposing false nothing is released.
                if (bDisposing)
                {
                    if (_BoxViewModel != null)
                    {
                        _BoxViewModel.Dispose();
                        _BoxViewModel = null;
                    }

                    if (_SubViewModel != null)
                    {
                        _SubViewModel.Dispose();
                        _SubViewModel = null;
                    }

                    if (_ContentsViewModel != null)
                    {
                        _ContentsViewModel.Dispose();
                        _ContentsViewModel = null;
                    }

                    // The data object is cleared here but not disposed.
                    _objData = null;
                }
            }
        }
        #endregion IDispose関連

    }


    #endregion

    #region 信号処理_ATT

    /// <summary>
    /// 信号処理_ATTコントロールのManagerクラスです。
    /// </summary>
    public class ATTCtrlManager : SignalProcessingViewManagerBase
    {

        #region コンストラクタ

        /// <summary>
        /// コンストラクタです。各ViewModelに使用するデータオブジェクトの設定をします。
        /// </summary>
        /// <param name="objData">DataObjectクラスインスタンス</param>
        public ATTCtrlManager(IBoxDataObjBase objData)
            : base(objData)
        {
        }

        #endregion コンストラクタ

        #region プロパティ

        /// <summary>
        /// BoxViewのViewModelを取得する。
        /// プロパティが呼ばれるまでインスタンス化をしない。
        /// </summary>
        public override IBoxViewModel BoxViewModel
        {
            get
            {
                if (_BoxViewModel == null)
                {
                    // Built on first read and then reused. The as-cast passes null when the held
                    // object is not an ATTDataObj.
                    _BoxViewModel = new ATTCtrl.ATTBoxViewModel(_objData as ATTDataObj);
                }
                return _BoxViewModel;
            }
        }

        /// <summary>
        /// SubViewのViewModelを取得する。
        /// プロパティが呼ばれるまでインスタンス化をしない。
        /// </summary>
        public override ISubViewModel SubViewModel
        {
            get
            {
                if (_SubViewModel == null)
                {
                    // Same lazy creation for the sub view. It wraps the same data object as the
                    // box view model but is a separate instance.
                    _SubViewModel = new ATTCtrl.ATTSubViewModel(_objData as ATTDataObj);
                }
                return _SubViewModel;
            }
        }
        #endregion プロパティ
    }

    #endregion  信号処理_ATT 


    #region 信号処理_Matrix

    ///<summary>
    ///信号処理_MatrixCtrlのManagerクラス
    ///</summary>
    public class MatrixCtrlManager : SignalProcessingViewManagerBase
    {
        #region メンバ変数

        //アサイン操作対象オブジェクトを保持するクラス
        List<AssignCtrlManager> _AssignCtrlManagers = new List<AssignCtrlManager>();

        //RecOut操作対象オブジェクトを保持するクラス
        List<RecOutCtrlManager> _RecOutCtrlManagers = new List<RecOutCtrlManager>();

        #endregion メンバ変数

        #region コンストラクタ＆デストラクタ

        /// <summary>
        /// Field initializers run before the base constructor, and the base constructor sets
        /// _objData before this body runs, so both lists exist and DataObj already resolves here.
        /// Assign managers are added mono inputs first, then stereo inputs, one per channel that
        /// MaxChannelEnumeration yields, followed by one rec out manager per rec output channel.
        /// Failures are logged and rethrown.
        /// </summary>
        public MatrixCtrlManager(IBoxDataObjBase objData) : base(objData)
        {
            try
            {
                //先にAssignのデータオブジェクトを生成する
                MatrixMonoChDataObj matrixMonoChDataObj;
                foreach (int nNum in DataConst.MaxChannelEnumeration(ChKind.MonoInput))
                {
                    matrixMonoChDataObj = DataObj.GetMatrixMonoChDataObj(nNum);
                    _AssignCtrlManagers.Add(new AssignCtrlManager(matrixMonoChDataObj));
                }

                MatrixStereoChDataObj matrixStereoChDataObj;
                foreach (int nNum in DataConst.MaxChannelEnumeration(ChKind.StereoInput))
                {
                    matrixStereoChDataObj = DataObj.GetMatrixStereoChDataObj(nNum);
                    _AssignCtrlManagers.Add(new AssignCtrlManager(matrixStereoChDataObj));
                }

                MatrixRecOutChDataObj matrixRecOutChDataObj;
                foreach (int nNum in DataConst.MaxChannelEnumeration(ChKind.RecOutput))
                {
                    matrixRecOutChDataObj = DataObj.GetMatrixRecOutChDataObj(nNum);
                    _RecOutCtrlManagers.Add(new RecOutCtrlManager(matrixRecOutChDataObj));
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion コンストラクタ＆デストラクタ

        #region プロパティ
        /// <summary>
        /// DataObj(メンバ変数ではなく、あえてプロパティ化している)
        /// </summary>
        MatrixDataObj DataObj
        {
            // Null when the held object is not a MatrixDataObj, and null after Dispose.
            get { return _objData as MatrixDataObj; }
        }

        /// <summary>
        /// BoxViewのViewModelを取得する。
        /// プロパティが呼ばれるまでインスタンス化をしない。
        /// </summary>
        public override IBoxViewModel BoxViewModel
        {
            get
            {
                if (_BoxViewModel == null)
                {
                    _BoxViewModel = new MatrixCtrl.MatrixBoxViewModel(_objData as MatrixDataObj);
                }
                return _BoxViewModel;
            }
        }

        /// <summary>
        /// SubViewのViewModelを取得する。
        /// プロパティが呼ばれるまでインスタンス化をしない。
        /// </summary>
        public override ISubViewModel SubViewModel
        {
            get
            {
                // Unlike the other getters, this one runs RefreshMatrixCtrlView on every read, not
                // only when the view model is first created.
                if (_SubViewModel == null)
                {
                    _SubViewModel = new MatrixCtrl.MatrixSubViewModel(_objData as MatrixDataObj);
                }
                (_SubViewModel as MatrixCtrl.MatrixSubViewModel).RefreshMatrixCtrlView();
                return _SubViewModel;
            }
        }

        #endregion プロパティ

        #region メソッド

        /// <summary>
        /// Linear search on the ChKind and Channel that each assign manager reads from its own data
        /// object's BoxEntity. The first match wins, and null means no manager has that channel.
        /// </summary>
        public AssignCtrlManager GetAssignCtrlManager(ChKind nChKind, int nChannel)
        {
            foreach (AssignCtrlManager objAssigCtrlManager in _AssignCtrlManagers)
            {
                if (objAssigCtrlManager.ChKind == nChKind && objAssigCtrlManager.Channel == nChannel)
                {
                    return objAssigCtrlManager;
                }
            }
            return null;
        }

        /// <summary>
        /// This list holds only rec out managers, so matching the channel number alone is enough.
        /// </summary>
        public RecOutCtrlManager GetRecOutCtrlManager(int nChannel)
        {
            foreach (RecOutCtrlManager objRecOutCtrlManager in _RecOutCtrlManagers)
            {
                if (objRecOutCtrlManager.Channel == nChannel)
                {
                    return objRecOutCtrlManager;
                }
            }
            return null;
        }

        #endregion メソッド
    }

    #endregion 信号処理_Matrix



    #region SPV管理クラス

    /// <summary>
    /// SPViewを管理するクラスです。
    /// </summary>
    public class SPVViewAssistant
    {
        #region メンバ変数

        //SPVManagerを保持するディクショナリ
        Dictionary<BoxType, List<ISPViewManager>> _SPVManagersDictionary = new Dictionary<BoxType, List<ISPViewManager>>();

        //TargetBoxManagerへ通知をつないだボックス(Detachで外す)
        List<ActiveExpressionObj> _JoinedBoxObjs = new List<ActiveExpressionObj>();

        #endregion メンバ変数

        #region コンストラクタ＆デストラクタ
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public SPVViewAssistant(M864DUnit unit)
        {
            try
            {
                // Unit must be set first, because CreateSPVManagers reads the data collections
                // from it.
                Unit = unit;
                // Subscribed before the two view managers exist; the handler uses both and logs
                // any exception it raises.
                TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += TargetBoxManager_NotifyTargetBoxChangedEvent;
                // For each box entity that has an active data object, its selection event is
                // routed to TargetBoxManager, except for BoxType.NONE, and it listens for target
                // box changes. The object is recorded so that Detach can remove both.
                foreach (BoxEntity boxEntity in BoxEntity.BoxEntityEnumeration())
                {
                    ActiveExpressionObj beObj = DataDynamic.Instance.GetActiveDataObj(boxEntity);
                    if (beObj != null)
                    {
                        if (boxEntity.BoxType != BoxType.NONE)//BoxTypeNoneだったら、Metarは親EEで呼んでる
                        {
                            beObj.NotifyBoxSelectEvent += TargetBoxManager.Instance._NotifyBoxSelectedEventHandler;
                        }
                        TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += beObj._NotifyTargetBoxChangedEventHandler;
                        _JoinedBoxObjs.Add(beObj);
                    }
                }
                CreateSPVManagers();
                // Lookup handed to both view managers: a BoxEntity resolves to the manager
                // registered for its ChInfo and BoxType, or to null.
                Func<BoxEntity, ISPViewManager> GetFunc = (entBox) => { return GetSPVManager(entBox.ChInfo, entBox.BoxType); };
                ContentsViewManager = new ContentsViewManager(GetFunc);
                SubViewManager = new SubViewManager(GetFunc);
                // Called last, after both view managers exist, so the handler can route any target
                // box notification raised from here.
                TargetBoxManager.Instance.InitializeTargetBox();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion コンストラクタ＆デストラクタ

        #region メソッド
        /// <summary>
        /// Boxを保持するための領域を作成する。
        /// これ以下のタイミングで必要になったら随時作成する
        /// </summary>
        void CreateSPVManagers()
        {
            //初期化 基本的に行わなくても大丈夫
            _SPVManagersDictionary.Clear();

            #region SPボックス作成メソッド(2-4は、MatrixBox以外同じアルゴリズムのため共通化)
            // Each data-parameter box type gets a list with one manager per current data object,
            // in collection order. A box type that is seen again appends to its existing list.
            foreach (BoxType nBoxType in DataConst.DataParamBoxTypeEnumeration())
            {
                List<ISPViewManager> SPVManagers = new List<ISPViewManager>();
                List<IBoxDataObjBase> BoxDataObjList = Unit.GetCurrentDataObjCollection(nBoxType);

                foreach (IBoxDataObjBase dataObj in BoxDataObjList)
                {
                    ISPViewManager SPVManager = null;

                    switch (nBoxType)
                    {
                        case BoxType.GAIN:
                            SPVManager = new GainCtrlManager(dataObj as GainDataObj);
                            break;
                        case BoxType.TRIM:
                            SPVManager = new TrimCtrlManager(dataObj as TrimDataObj);
                            break;
                        case BoxType.FADER:
                            SPVManager = new FaderCtrlManager(dataObj as FaderDataObj);
                            break;
                        case BoxType.TONE:
                            SPVManager = new ToneCtrlManager(dataObj as ToneChnlDataObj);
                            break;
                        case BoxType.FBS:
                            SPVManager = new FBSCtrlManager(dataObj as FBSChnlDataObj);
                            break;
                        case BoxType.AUTOMUTE:
                            // AUTOMUTE is paired with the first MATRIX data object, so the unit's
                            // MATRIX collection must not be empty here.
                            List<IBoxDataObjBase> MatrixDataObjList = Unit.GetCurrentDataObjCollection(BoxType.MATRIX);
                            SPVManager = new AutoMuteCtrlManager(dataObj as AutoMuteDataObj, MatrixDataObjList[0] as MatrixDataObj);
                            break;
                        case BoxType.MATRIX:
                            SPVManager = new MatrixCtrlManager(dataObj as MatrixDataObj);
                            break;
                        case BoxType.PEQ:
                            SPVManager = new PEQCtrlManager(dataObj as PEQChnlDataObj);
                            break;
                        case BoxType.ARC:
                            SPVManager = new ARCCtrlManager(dataObj as ARCDataObj);
                            break;
                        case BoxType.ATT:
                            SPVManager = new ATTCtrlManager(dataObj as ATTDataObj);
                            break;
                        // An unmatched box type leaves SPVManager null, and that null is still
                        // added; the lookup methods skip null entries.
                        default:
                            //ここに到達したら、どこか処理を間違ってる
                            break;
                    }
                    SPVManagers.Add(SPVManager);
                }

                if (_SPVManagersDictionary.ContainsKey(nBoxType))
                {
                    _SPVManagersDictionary[nBoxType].AddRange(SPVManagers);
                }
                else
                {
                    _SPVManagersDictionary.Add(nBoxType, SPVManagers);
                }
            }
            #endregion
            #region Matrixボックス処理


            // The matrix manager's assign and rec out managers are appended after the MATRIX
            // entries. GetSPVManager with BoxType.MATRIX and a row's ChKind and Channel then
            // returns them, while index 0 stays the MatrixCtrlManager that GetMatrixManager reads.
            List<ISPViewManager> MatrixViewBase = new List<ISPViewManager>();
            foreach (ChannelInfo nChINfo in ChannelInfo.MatrixRowChannelInfoEnumeration())
            {
                //Assign間の通知を行なっている、オートメーションはmatrixに依存している
                BoxEntity entMTRX = BoxEntity.GetBoxEntity(nChINfo.ChKind, nChINfo.Channel, BoxType.MATRIX);
                // Matrix row boxes get the same selection and target box wiring as in the
                // constructor, and are recorded for Detach.
                ActiveExpressionObj objMTRX = DataDynamic.Instance.GetActiveDataObj(entMTRX);
                if (objMTRX != null)
                {
                    objMTRX.NotifyBoxSelectEvent += TargetBoxManager.Instance._NotifyBoxSelectedEventHandler;
                    TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += objMTRX._NotifyTargetBoxChangedEventHandler;
                    _JoinedBoxObjs.Add(objMTRX);
                }

                MatrixCtrlManager MCM = GetMatrixManager();
                if (MCM != null)
                {
                    AssignCtrlManager objAssign = MCM.GetAssignCtrlManager(nChINfo.ChKind, nChINfo.Channel);
                    if (objAssign != null)
                    {
                        MatrixViewBase.Add(objAssign);
                    }
                    // A rec output row adds both its assign manager and its rec out manager.
                    if (nChINfo.ChKind == ChKind.RecOutput)
                    {
                        RecOutCtrlManager objRecOut = MCM.GetRecOutCtrlManager(nChINfo.Channel);
                        if (objRecOut != null)
                        {
                            MatrixViewBase.Add(objRecOut);
                        }
                    }
                }
            }
            // Indexes the MATRIX key directly, so DataParamBoxTypeEnumeration must have produced a
            // MATRIX entry, or KeyNotFoundException is thrown.
            _SPVManagersDictionary[BoxType.MATRIX].AddRange(MatrixViewBase);

            #endregion

            #region Meterボックス
            {
                List<ISPViewManager> meterViewList = new List<ISPViewManager>();
                foreach (BoxEntity entBox in BoxEntity.MeterBoxEntityEnumeration())
                {
                    meterViewList.Add(new MeterCtrlManager(entBox));
                }
                // Add throws if METER is already a key, so METER must not come from
                // DataParamBoxTypeEnumeration. Meter managers are built from box entities rather
                // than from data objects.
                _SPVManagersDictionary.Add(BoxType.METER, meterViewList);
            }
            #endregion
        }

        /// <summary>
        /// 指定したチャンネルに対する BoxViewModel を取得する。
        /// </summary>
        /// <param name="nChannel">チャンネル番号</param>
        /// <returns>指定のBoxViewModel／該当するViewModelがない場合はNULL</returns>
        public IBoxViewModel GetSPVBoxViewModel(ChannelInfo nChInfo, BoxType nBoxType)
        {
            // Matches managers the same way as GetSPVManager but returns the manager's
            // BoxViewModel. In subclasses that create it lazily, that read builds the view model.
            List<ISPViewManager> lstManager = GetSPVManagerList(nBoxType);
            if (lstManager != null)
            {
                foreach (ISPViewManager objManager in lstManager)
                {
                    ISPViewManager spvManager = objManager as ISPViewManager;
                    if (spvManager != null && spvManager.ChKind == nChInfo.ChKind && spvManager.Channel == nChInfo.Channel)
                    {
                        if (spvManager != null)
                        {
                            return spvManager.BoxViewModel;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 指定したチャンネルに対する SPViewManager を取得する。
        /// </summary>
        /// <param name="nChannel">チャンネル番号</param>
        /// <returns>指定のSPViewManager／該当するManagerがない場合はNULL</returns>
        public ISPViewManager GetSPVManager(ChannelInfo nChInfo, BoxType nBoxType)
        {
            // Linear search of the box type's list. The first manager whose ChKind and Channel
            // match wins and null entries are skipped; an unknown box type or no match gives null.
            List<ISPViewManager> lstManager = GetSPVManagerList(nBoxType);
            if (lstManager != null)
            {
                foreach (ISPViewManager objManager in lstManager)
                {
                    ISPViewManager spvManager = objManager as ISPViewManager;
                    if (spvManager != null && spvManager.ChKind == nChInfo.ChKind && spvManager.Channel == nChInfo.Channel)
                    {
                        return spvManager;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Boxに属する ManagerList を取得する。
        /// </summary>  
        List<ISPViewManager> GetSPVManagerList(BoxType nBoxType)
        {
            // Null for a box type that CreateSPVManagers did not register.
            if (_SPVManagersDictionary.ContainsKey(nBoxType))
            {
                return _SPVManagersDictionary[nBoxType];
            }
            return null;
        }

        /// <summary>
        /// メーターを除いた単一インスタンスのBoxViewModel を取得する。
        /// 同じインスタンスのものがほしい
        /// </summary>
        /// <returns></returns>
        public MatrixCtrlManager GetMatrixManager()
        {
            // Returns the first MATRIX entry as a MatrixCtrlManager, or null if the key is missing
            // or that entry is another type. The list must be non-empty for [0] to succeed.
            if (_SPVManagersDictionary.ContainsKey(BoxType.MATRIX))
            {
                return _SPVManagersDictionary[BoxType.MATRIX][0] as MatrixCtrlManager;
            }
            return null;
        }

        /// <summary>
        /// 次のドキュメントに替わるとき、ターゲットボックスの通知(自身と各ボックスの分)を外し、コンテンツウィンドウを閉じる。
        /// </summary>
        public void Detach()
        {
            // Undoes the subscriptions made in the constructor and in CreateSPVManagers. Removing
            // NotifyBoxSelectEvent from a BoxType.NONE box that never had it is a no-op for .NET
            // delegates. The managers and _JoinedBoxObjs are left in place.
            TargetBoxManager.Instance.NotifyTargetBoxChangedEvent -= TargetBoxManager_NotifyTargetBoxChangedEvent;
            foreach (ActiveExpressionObj beObj in _JoinedBoxObjs)
            {
                beObj.NotifyBoxSelectEvent -= TargetBoxManager.Instance._NotifyBoxSelectedEventHandler;
                TargetBoxManager.Instance.NotifyTargetBoxChangedEvent -= beObj._NotifyTargetBoxChangedEventHandler;
            }
            // Closes the contents window after the notifications have been removed.
            ContentsViewManager.CloseWindow();
        }

        #endregion メソッド

        #region イベントハンドラ
        /// <summary>
        /// TargetBoxManagerクラスからの通知を受ける。
        /// </summary>
        private void TargetBoxManager_NotifyTargetBoxChangedEvent(object sender, NotifyTargetBoxChangedEventArgs e)
        {
            try
            {
                // The sub view switches only when the notification asks to open a view; meters
                // change neither view.
                if (e.ActiveBox != null && e.OpenView == true && e.ActiveBox.IsMeter == false)
                {
                    SubViewManager.ChangeContents(e.ActiveBox);
                }
                // The contents view follows every selected box except meters.
                if (e.ActiveBox != null && e.ActiveBox.IsMeter == false)
                {
                    ContentsViewManager.ChangeContents(e.ActiveBox);
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so a failing view update does not propagate back to
                // whoever raised the notification.
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// ContentsViewのManagerクラスを返す。
        /// </summary>
        public ContentsViewManager ContentsViewManager { get; private set; }

        /// <summary>
        /// SubViewのManagerクラスを返す。
        /// </summary>
        public SubViewManager SubViewManager { get; private set; }

        /// <summary>
        /// M864DUnitクラスのインスタンスを保持するプロパティです。
        /// </summary>
        M864DUnit Unit { get; set; }


        #endregion
    }

    #endregion


}
