/*
 * Keeps the runtime status of a connected unit in one process-wide DataDynamic object and hands
 * that object out through a set of narrow interfaces, one static property per interface. Raw
 * List<Byte[]> payloads arrive through ApplyStatusDataAsync or the individual Set methods. These
 * read a channel, stereo channel, bus or ID from fixed byte positions, find the matching status
 * object built by the constructor and let that object apply the bytes. The Get methods build byte
 * arrays from the same objects, and the Request methods raise events that other code handles. The
 * static fields are initialized in declaration order, so all status lists exist before the
 * _Instance initializer runs the constructor that fills them, and ResetStatusData later clears
 * them in a fixed order.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    using System.Threading;
    using System.Collections.Generic;
    using MELDARIA.WPFHelper;
    using System.Collections.ObjectModel;

    #region << IDynamicData INTERFACE >>

    /// <summary>
    /// DataDynamic's interface which is responsible for Instance data
    /// </summary>
    public interface IDynamicData
    {
        /// <summary>
        /// Reset all data object.
        /// </summary>
        void ResetStatusData();
    }

    /// <summary>
    /// DataDynamic's interface which is responsible for EDIT Status
    /// </summary>
    public interface IDynamicEditStatus
    {
        /// <summary>
        /// Set Edit Status on&off
        /// </summary>
        /// <param name="data">Edit Status on&off</param>
        void SetEditStatus(List<Byte[]> data);
        /// <summary>
        /// Get Edit Status on&off
        /// </summary>
        bool GetEditStatus();
    }

    /// <summary>
    /// DataDynamic's interface for Preset No.
    /// </summary>
    public interface IDynamicPresetNo
    {
        /// <summary>
        /// Set Preset No.
        /// </summary>
        /// <param name="data">Preset No.</param>
        void SetPresetNo(List<Byte[]> data);
        /// <summary>
        /// Get Preset No.
        /// </summary>
        int GetPresetNo();
    }

    /// <summary>
    /// DataDynamic's interface for Channel On/Off
    /// </summary>
    public interface IDynamicChannelOnOff
    {
        /// <summary>
        /// Set Channel On/Off
        /// </summary>
        /// <param name="data">Channel On/Off</param>
        void SetChannelOnOff(List<Byte[]> data);
        /// <summary>
        /// Implemented below as returning null, so callers get no list from this member.
        /// </summary>
        List<Byte[]> GetAllChannelOnOff();
    }

    /// <summary>
    /// DataDynamic's interface for FBS clear status
    /// </summary>
    public interface IDynamicFBSClearStatus
    {
        /// <summary>
        /// Set FBS status
        /// </summary>
        /// <param name="lstData">FBS status</param>
        void SetFBSClearStatus(List<Byte[]> lstData);

        /// <summary>
        /// Get FBS status
        /// </summary>
        /// <param name="CHNO">channel number</param>
        List<Byte[]> GetFBSClearStatus(int CHNO);

        /// <summary>
        /// Returns one query array per FBS clear status object, in the order the constructor
        /// created them.
        /// </summary>
        List<Byte[]> GetAllFBSClearStatus();
    }

    /// <summary>
    /// DataDynamic's interface for ARC status
    /// </summary>
    public interface IDynamicARCStatus
    {
        /// <summary>
        /// Set ARC status
        /// </summary>
        /// <param name="lstData">ARC status</param>
        void SetARCStatus(List<Byte[]> lstData);

        /// <summary>
        /// Get ARC status
        /// </summary>
        /// <param name="CHNO">channel number</param>
        List<Byte[]> GetARCStatus(int CHNO);

        /// <summary>
        /// Returns one query array per ARC status object, in the order the constructor created
        /// them.
        /// </summary>
        List<Byte[]> GetAllARCStatus();
    }

    /// <summary>
    /// DataDynamic's interface for FAN's status
    /// </summary>
    public interface IDynamicFanStatus
    {
        /// <summary>
        /// Set Fan's status
        /// </summary>
        /// <param name="lstData">Fan's status</param>
        void SetFanStatus(List<Byte[]> lstData);
    }

    /// <summary>
    /// DataDynamic's interface for Front Panel Separate's status
    /// </summary>
    public interface IDynamicFrontPanelSeparateStatus
    {
        /// <summary>
        /// Set Front Panel Separate's status
        /// </summary>
        /// <param name="lstData">Front Panel Separate's status</param>
        void SetFrontPanelSeparateStatus(List<Byte[]> lstData);
    }

    /// <summary>
    /// DataDynamic's interface for Front Panel Lock's status
    /// </summary>
    public interface IDynamicFrontPanelLockStatus
    {
        /// <summary>
        /// Set Front Panel Lock's status
        /// </summary>
        /// <param name="lstData">Front Panel Lock's status</param>
        void SetFrontPanelLockStatus(List<Byte[]> lstData);
    }

    /// <summary>
    /// DataDynamic's interface for AutoMute's status
    /// </summary>
    public interface IDynamicAutomuteStatus
    {
        /// <summary>
        /// Set automute's status
        /// </summary>
        /// <param name="lstData">automute's status</param>
        void SetAutomuteStatus(List<Byte[]> lstData);

        /// <summary>
        /// Get automute's status
        /// </summary>
        /// <param name="STCHNO">Output Ch</param>
        /// <param name="BUSNO">Bus</param>
        List<Byte[]> GetAutomuteStatus(int STCHNO, int BUSNO);

        /// <summary>
        /// Returns a two-byte query array for every stereo channel and bus pair, built from the
        /// enumerations rather than from stored status.
        /// </summary>
        List<Byte[]> GetAllAutomuteStatus();
    }

    /// <summary>
    /// DataDynamic's interface for Contact's status
    /// </summary>
    public interface IDynamicContactStatus
    {
        /// <summary>
        /// Set Contact's status
        /// </summary>
        /// <param name="lstData">Contact's status</param>
        void SetContactStatus(List<Byte[]> lstData);
    }

    /// <summary>
    /// DataDynamic's interface for Zone Master's connection
    /// </summary>
    public interface IDynamicZMConnectStatus
    {
        /// <summary>
        /// Set Zone Master's connection
        /// </summary>
        /// <param name="lstData">Zone Master's connection</param>
        void SetZMConnectStatus(List<Byte[]> lstData);
    }

    /// <summary>
    /// DataDynamic's interface for Zone Master's function
    /// </summary>
    public interface IDynamicZMSwitchStatus
    {
        /// <summary>
        /// Set Zone Master's function
        /// </summary>
        /// <param name="lstData">Zone Master's function</param>
        void SetZMSwitchStatus(List<Byte[]> lstData);

        /// <summary>
        /// Get Zone Master's function
        /// </summary>
        /// <param name="RMNO">Zone Master ID</param>
        List<Byte[]> GetZMSwitchStatus(Int32 RMNO);

        /// <summary>
        /// Returns one query array per zone master button status object, in the order the
        /// constructor created them.
        /// </summary>
        List<Byte[]> GetAllZMSwitchStatus();
    }

    /// <summary>
    /// DataDynamic's interface for Zone Master's LED
    /// </summary>
    public interface IDynamicZMLEDStatus
    {
        /// <summary>
        /// Set Zone Master's LED
        /// </summary>
        /// <param name="lstData">Zone Master's LED</param>
        void SetZMLEDStatus(List<Byte[]> lstData);

        /// <summary>
        /// Get Zone Master's LED
        /// </summary>
        /// <param name="RMNO">Zone Master ID</param>
        List<Byte[]> GetZMLEDStatus(Int32 RMNO);

        /// <summary>
        /// Returns one query array per zone master LED status object, in the order the constructor
        /// created them.
        /// </summary>
        List<Byte[]> GetAllZMLEDStatus();
    }

    /// <summary>
    /// DataDynamic's interface for timestamp
    /// </summary>
    public interface IDynamicTimeStamp
    {
        /// <summary>
        /// set time stamp
        /// </summary>
        /// <param name="lstData">Time stamp data</param>
        void SetTimeStamp(List<Byte[]> lstData);

        /// <summary>
        /// set time stamp
        /// </summary>
        void SetTimeStamp(long data, int AREA);

        /// <summary>
        /// get time stamp
        /// </summary>
        long GetTimeStamp(int AREA);
        
        /// <summary>
        /// get counter
        /// </summary>
        uint GetCounter(int AREA);
    }
    #endregion

    /// <summary>
    /// Dynamic (Runtime) data manager.
    /// </summary>
    /// <remarks>
    /// This DataDynamic is Singleton.
    /// </remarks>
    public class DataDynamic : IDynamicEditData, 
                                IDynamicVersion, 
                                IDynamicEditStatus,
                                IDynamicPresetNo,
                                IDynamicChannelOnOff,
                                IDynamicFBSClearStatus,
                                IDynamicARCStatus,
                                IDynamicFanStatus,
                                IDynamicFrontPanelSeparateStatus,
                                IDynamicFrontPanelLockStatus,
                                IDynamicAutomuteStatus,
                                IDynamicContactStatus,
                                IDynamicZMConnectStatus,
                                IDynamicZMSwitchStatus,
                                IDynamicZMLEDStatus,
                                IDynamicTimeStamp
    {
        #region << Property >>
        /// <summary>
        /// Safe data for Instance data
        /// </summary>
        public ObservableCollection<DataSyncInfo> SyncDataList { get; private set; }

        /// <summary>
        /// Get/set Main View kind status object.
        /// </summary>
        public MainViewKindStatusObj MainViewKindStatusObj
        {
            // Returns the static object created at type initialization, so every reader shares the
            // same instance; the property has no setter.
            get { return _objMainViewKindStatus; }
        }
        #endregion

        // Status data masters
        private Dictionary<DataStatusMaster, StatusDataMasterBase> _DataMasterDictionary =
            new Dictionary<DataStatusMaster, StatusDataMasterBase>();

        #region << Singleton >>

        /// <summary>
        /// constructor
        /// </summary>
        /// <remarks>
        /// This constructor is private. Singleton.
        /// </remarks>
        private DataDynamic()
        {
            try
            {
                // The status lists filled below are static, but only the _Instance initializer
                // calls this private constructor, so each list is filled once. Every object is
                // also added to _DynamicDataList so that ResetStatusData can reach it.
                foreach (Int32 nCHNO in DataConst.NoEnumeration(8))
                {
                    FBSClearStatusObj clearStatus = new FBSClearStatusObj(nCHNO);
                    _lstFBSClearStatusObj.Add(clearStatus);
                    _DynamicDataList.Add(clearStatus);
                }

                // ARC status objects are created for the numbers yielded by NoEnumeration(4), so
                // GetARCStatusObj finds no object for any other channel number.
                foreach (Int32 nCHNO in DataConst.NoEnumeration(4))
                {
                    ARCStatusObj arcStatus = new ARCStatusObj(nCHNO);
                    _lstARCStatusObj.Add(arcStatus);
                    _DynamicDataList.Add(arcStatus);
                }

                // One auto-mute object is built per stereo channel and bus pair, so the list holds
                // the product of the two enumeration counts.
                foreach (StereoChNo nSTCHNO in DataConst.StereoChNoEnumeration())
                {
                    foreach (BusKind nBUSNO in DataConst.BusKindEnumeration())
                    {
                        AutoMuteStatusObj automuteStatus = new AutoMuteStatusObj(nSTCHNO, nBUSNO);
                        _lstAutoMuteStatusObj.Add(automuteStatus);
                        _DynamicDataList.Add(automuteStatus);
                    }
                }

                // Each zone master ID gets both an LED object and a button object. The lookups by
                // IDNo in GetZMAllLEDStatusObj and GetZMAllBtnStatusObj depend on these objects.
                foreach (Int32 nIDNO in DataConst.ZMIDNoEnumeration())
                {
                    ZMAllLEDStatusObj objZMLedStatus = new ZMAllLEDStatusObj(nIDNO);
                    _lstZMAllLEDStatusObj.Add(objZMLedStatus);
                    _DynamicDataList.Add(objZMLedStatus);

                    ZMAllBtnStatusObj objZMBtnStatus = new ZMAllBtnStatusObj(nIDNO);
                    _lstZMAllBtnStatusObj.Add(objZMBtnStatus);
                    _DynamicDataList.Add(objZMBtnStatus);
                }

                // The contact and recognize objects are single shared instances, so they are added
                // to the reset list directly rather than built per channel.
                _DynamicDataList.Add(_objContactStatus);
                _DynamicDataList.Add(_objZMAllRecognizeStatus);

                // ResetStatusData walks this list in insertion order, so the unit status resets
                // after every object added before it.
                _DynamicDataList.Add(_objUnitStatus);      // last add status data

                // Level Status
                _DataMasterDictionary[DataStatusMaster.LevelStatus] = new LevelStatusDataMaster();

                /////////// make active expression objects per box type
                foreach (ChKind kind in DataConst.ChKindEnumeration())
                {
                    // The same box type can be yielded for more than one channel kind, so the code
                    // below merges the per-kind lists under one key.
                    foreach (BoxType box in BoxSearchHelper.SPBoxTypeEnumeration(kind))
                    {
                        // For this box type, collects one active expression object for every
                        // channel of the current kind.
                        List<ActiveExpressionObj> lstExpObj = new List<ActiveExpressionObj>();
                        foreach (var ch in DataConst.MaxChannelEnumeration(kind))
                        {
                            BoxEntity entBox = BoxEntity.GetBoxEntity(kind, ch, box);

                            ActiveExpressionObj objActiveBoxExpress = new ActiveExpressionObj(entBox);
                            lstExpObj.Add(objActiveBoxExpress);
                        }

                        // Dictionary.Add throws ArgumentException on a key that already exists.
                        // When a later channel kind repeats a box type, its objects are appended
                        // to the existing list instead.
                        if (_dicActiveBoxDataObjects.ContainsKey(box))
                        {
                            _dicActiveBoxDataObjects[box].AddRange(lstExpObj);
                        }
                        else
                        {
                            _dicActiveBoxDataObjects.Add(box, lstExpObj);
                        }
                    }
                }

                // mixer matrix is exceptional processing
                {
                    // Matrix row channels are not covered by the loop above, so their MATRIX box
                    // objects are built separately and appended to the MATRIX entry.
                    List<ActiveExpressionObj> lstExpObj = new List<ActiveExpressionObj>();
                    foreach (ChannelInfo entChObj in ChannelInfo.MatrixRowChannelInfoEnumeration())
                    {
                        BoxEntity entBox = BoxEntity.GetBoxEntity(entChObj.ChKind, entChObj.Channel, BoxType.MATRIX);

                        ActiveExpressionObj objActiveBoxExpress = new ActiveExpressionObj(entBox);
                        lstExpObj.Add(objActiveBoxExpress);
                    }

                    // The indexer needs the MATRIX key to be added already by the loop above; if
                    // it is absent, this line throws KeyNotFoundException and the constructor
                    // fails.
                    _dicActiveBoxDataObjects[BoxType.MATRIX].AddRange(lstExpObj);
                }

                // Builds one channel-level object (BoxType.NONE) per channel. GetActiveDataObj
                // resolves NONE requests from this dictionary by ChInfo.
                foreach (ChannelInfo entChObj in ChannelInfo.ChannelInfoEnumeration())
                {
                    BoxEntity entBox = BoxEntity.GetBoxEntity(entChObj.ChKind, entChObj.Channel, BoxType.NONE);

                    ActiveExpressionObj objActiveChExpress = new ActiveExpressionObj(entBox);
                    // Add throws on a duplicate key, so ChannelInfoEnumeration must yield no two
                    // equal ChannelInfo values.
                    _dicActiveChannelDataObjects.Add(entChObj, objActiveChExpress);
                }


                //////// make meter
                foreach (ChannelInfo entChObj in ChannelInfo.ChannelInfoEnumeration())
                {
                    // Matrix channels get no meter object, so a METER lookup for a matrix channel
                    // finds nothing and returns null.
                    if( entChObj.ChKind != ChKind.Matrix)
                    {
                         BoxEntity entBox = 
                            BoxEntity.GetBoxEntity(entChObj.ChKind, entChObj.Channel, BoxType.METER);
                        ActiveExpressionObj objActiveMeterExpress = new ActiveExpressionObj(entBox);
                        _lstActiveMeterDataObjects.Add(objActiveMeterExpress);
                    }
                }

                #region SYNC MODE SELECTION
                // One DataSyncInfo is created for each defined SyncItem value. ClearSyncDataBuffer
                // later walks this collection to clear their buffers.
                SyncDataList = new ObservableCollection<DataSyncInfo>();
                foreach (SyncItem itm in System.Enum.GetValues(typeof(SyncItem)))
                    SyncDataList.Add(new DataSyncInfo(itm));

                #endregion


            }
            catch (Exception ex)
            {
                // The exception is logged and thrown again. Because this runs from a static field
                // initializer, the caller sees the failure when the DataDynamic type is first
                // used.
                LoggingHelper.ErrorLog(ex); 
                throw ex;
            }
        }

        /// <summary>
        /// The singleton instance for DataDynamic class
        /// </summary>
        public static DataDynamic Instance { get { return _Instance; } }
        /// <summary>
        /// Property: Data object for Version
        /// </summary>
        public static IDynamicVersion VersionData { get { return Instance; } }
        /// <summary>
        /// Property: Data object for Edit Status
        /// </summary>
        public static IDynamicEditStatus EditStatusData { get { return Instance; } }
        /// <summary>
        /// Property: Data object for Preset No.
        /// </summary>
        public static IDynamicPresetNo PresetNoData { get { return Instance; } }
        /// <summary>
        /// Property: Data object for Channel On/Off
        /// </summary>
        public static IDynamicChannelOnOff ChannelOnOffData { get { return Instance; } }
        /// <summary>
        /// Property: Data object for FBS Clear
        /// </summary>
        public static IDynamicFBSClearStatus FBSClearData { get { return Instance; } }
        /// <summary>
        /// Property: Data object for ARC 
        /// </summary>
        public static IDynamicARCStatus ARCStatusData { get { return Instance; } }
        /// <summary>
        /// Property: Data object for Fan Status
        /// </summary>
        public static IDynamicFanStatus FanStatusData { get { return Instance; } }
        /// <summary>
        /// Property: Data object for Front Panel Separate Status
        /// </summary>
        public static IDynamicFrontPanelSeparateStatus FrontPanelSeparateStatusData { get { return Instance; } }
        /// <summary>
        /// Property: Data object for Front Panel Lock Status
        /// </summary>
        public static IDynamicFrontPanelLockStatus FrontPanelLockStatusData { get { return Instance; } }
        /// <summary>
        /// Property: Data object for Auto Mute Status
        /// </summary>
        public static IDynamicAutomuteStatus AutomuteStatusData { get { return Instance; } }
        /// <summary>
        /// Property: Data object for Contact Status
        /// </summary>
        public static IDynamicContactStatus ContactStatus { get { return Instance; } }
        /// <summary>
        /// Property: Data object for ZM Connect Status
        /// </summary>
        public static IDynamicZMConnectStatus ZMConnectStatus { get { return Instance; } }
        /// <summary>
        /// Property: Data object for ZM Switch Status
        /// </summary>
        public static IDynamicZMSwitchStatus ZMSwitchStatus { get { return Instance; } }
        /// <summary>
        /// Property: Data object for ZM LED Status
        /// </summary>
        public static IDynamicZMLEDStatus ZMLEDStatus { get { return Instance; } }
        /// <summary>
        /// Like the other accessors, returns the singleton typed as the timestamp interface.
        /// </summary>
        public static IDynamicTimeStamp TimeStampData { get { return Instance; } }
        #endregion

        
        #region << Status  Data >>
        // FIRM Version
        private static ProtectionLevel _ProtectionLevel = ProtectionLevel.None;
        /// <summary>
        /// Filled in place by SetVersion from bytes 0 to 3 of the version payload. GetVersion and
        /// GetFirmVersion return this same array, not a copy.
        /// </summary>
        private static Byte[] _byteFIRMVersion = new Byte[4];
        /// <summary>
        /// Filled in place by SetVersion from bytes 4 to 7 of the version payload.
        /// </summary>
        private static Byte[] _byteDSPVersion = new Byte[4];

        // FBS Clear Status
        private static List<FBSClearStatusObj> _lstFBSClearStatusObj = new List<FBSClearStatusObj>();
        // ARC Exec Status
        private static List<ARCStatusObj> _lstARCStatusObj = new List<ARCStatusObj>();
        // Auto Mute Status
        private static List<AutoMuteStatusObj> _lstAutoMuteStatusObj = new List<AutoMuteStatusObj>();
        // Contact Status
        private static ContactStatusObj _objContactStatus = new ContactStatusObj();
        // Zone Master LED Status
        private static List<ZMAllLEDStatusObj> _lstZMAllLEDStatusObj = new List<ZMAllLEDStatusObj>();
        // Zone Master Button Status
        private static List<ZMAllBtnStatusObj> _lstZMAllBtnStatusObj = new List<ZMAllBtnStatusObj>();
        // Zone Master Recognize Status
        private static ZMAllRecognizeStatusObj _objZMAllRecognizeStatus = new ZMAllRecognizeStatusObj();

        // Unit Status
        private static UnitStatusObj _objUnitStatus = new UnitStatusObj();

        // All Dynamic Data List :
        private static List<IDynamicData> _DynamicDataList = new List<IDynamicData>();
#endregion

        // Main View kind status
        private static MainViewKindStatusObj _objMainViewKindStatus = new MainViewKindStatusObj();

        //////// Active Data Object
        // active data object -> active object container dictionary;
        private static Dictionary<BoxType, List<ActiveExpressionObj>> _dicActiveBoxDataObjects =
            new Dictionary<BoxType, List<ActiveExpressionObj>>();
        /// <summary>
        /// Keyed by ChannelInfo, so lookups depend on how ChannelInfo compares for equality.
        /// </summary>
        private static Dictionary<ChannelInfo, ActiveExpressionObj> _dicActiveChannelDataObjects =
            new Dictionary<ChannelInfo, ActiveExpressionObj>();
        /// <summary>
        /// Searched by GetActiveDataObj only when a METER request finds no METER key in the box
        /// dictionary.
        /// </summary>
        private static List<ActiveExpressionObj> _lstActiveMeterDataObjects =
            new List<ActiveExpressionObj>(); // some channel has no meter data. so only add exist meter data.

        // singleton instance (created after all static data above)
        private static DataDynamic _Instance = new DataDynamic();

        #region << Event >>

        /// <summary>
        /// ログオンレベル変更イベント
        /// </summary>
        public static event EventHandler UserLogonLevelChanged;
        /// <summary>
        /// Static logon level shared by the whole process. It is read and written without locking.
        /// </summary>
        public static ProtectionLevel UserLogonLevel
        {
            // Returns the stored level, which starts as ProtectionLevel.None.
            get { return _ProtectionLevel; }
            set
            {
                // The setter stores the value and raises the event on every assignment, even when
                // the level is unchanged. The event has a null sender and null arguments.
                _ProtectionLevel = value;
                if (null != UserLogonLevelChanged)
                {
                    UserLogonLevelChanged(null, null);
                }
            }
        }

        /// <summary>
        /// is online
        /// </summary>
        public static bool IsOnline
        {
            get
            {
                // Online only when the unit status reports ConnectState.Online; any other state
                // counts as offline.
                ConnectState curState = Instance.GetConnectState();
                if (ConnectState.Online == curState)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Front panel lock flag from the unit status (false while offline)
        /// </summary>
        public static bool IsLock
        {
            get
            {
                // While offline, the stored lock state is ignored and false is returned, even if
                // the last known state was LOCK.
                if (false == IsOnline)
                    return false;

                // The lock flag comes from the shared unit status object that
                // SetFrontPanelLockStatus updates.
                UnitStatusObj unitStatus = Instance.GetUnitStatusObj();
                if ((null != unitStatus) && (unitStatus.FrontPanelLockStatus == FrontPanelLockState.LOCK))
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Unlocal flag from the unit status (false while offline)
        /// </summary>
        public static bool IsUnlocal
        {
            get
            {
                // As with IsLock, an offline unit always reports false here.
                if (false == IsOnline)
                    return false;

                // The local state comes from the same shared unit status object, checked against
                // LocalState.UNLOCAL.
                UnitStatusObj unitStatus = Instance.GetUnitStatusObj();
                if ((null != unitStatus) && (unitStatus.LocalStatus == LocalState.UNLOCAL))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// The request events below are raised by the Request methods with a null sender. The
        /// Notify events are raised with this instance as sender.
        /// </summary>
        public event EventHandler<NotifyChannelOnOffRequestEventArgs> ChannelOnOffRequested;
        public event EventHandler<NotifyFBSClearRequestEventArgs> FBSClearRequested;
        public event EventHandler<NotifyARCExecuteRequestEventArgs> ARCExecuteRequested;
        public event EventHandler<NotifyFrontPanelSeparateRequestEventArgs> FrontPanelSeparateRequested;
        public event EventHandler<NotifyFrontPanelLockRequestEventArgs> FrontPanelLockRequested;
        public event EventHandler<NotifyEditModeRequestEventArgs> EditModeRequested;
        /// <summary>
        /// Raised by SetConnectState on every call, including when the state is unchanged.
        /// </summary>
        public event EventHandler<NotifyUnitConnectStatusEventArgs> NotifyUnitConnectStatusChanged;
        /// <summary>
        /// Raised by SetARCStatusArray only when a channel's status moves from Mesurement_Exec to
        /// Complete.
        /// </summary>
        public event EventHandler<NotifyUnitARCExecutedEventArgs> NotifyUnitARCExecuted;
        #endregion

        #region << FUNCTION >>
        /// <summary>
        /// Has no separate setup of its own: it only runs the full reset, which clears status
        /// masters, dynamic objects and sync buffers.
        /// </summary>
        public void Initialize()
        {
            ResetStatusData();
        }

        #region "Unit Status"
        /// <summary>
        /// Get unit status.
        /// </summary>
        /// <returns>Unit status object</returns>
        public UnitStatusObj GetUnitStatusObj()
        {
            // Returns the shared unit status object itself, so changes made through it are visible
            // to every caller.
            return _objUnitStatus;
        }

        #endregion
        #region "FBS CLEAR STATUS"
        /// <summary>
        /// Linear search over the FBS clear objects built in the constructor. It returns the first
        /// one whose ChNo matches, or null when no object has that number.
        /// </summary>
        public FBSClearStatusObj GetFBSClearStatusObj(Int32 nOutputChNo)
        {
            foreach (FBSClearStatusObj obj in _lstFBSClearStatusObj)
            {
                if (obj.ChNo == nOutputChNo)
                {
                    return obj;
                }
            }
            return null;
        }
        #endregion

        #region "ARC ST/STOP STATUS"
        /// <summary>
        /// Linear search by ChNo over the ARC objects. It returns null for numbers not yielded when
        /// the constructor built them.
        /// </summary>
        public ARCStatusObj GetARCStatusObj(Int32 nOutputChNo)
        {
            foreach (ARCStatusObj obj in _lstARCStatusObj)
            {
				if (obj.ChNo == nOutputChNo)
                {
                    return obj;
                }
            }
            return null;
        }
        #endregion

        #region "LEVEL STATUS"
        /// <summary>
        /// Delegates to the level status master. The constructor always registers that key, so this
        /// returns null only if the key is later removed.
        /// </summary>
        public LevelStatusObj GetLevelStatusObj(ChannelInfo nInfo)
        {
            if (_DataMasterDictionary.ContainsKey(DataStatusMaster.LevelStatus))
            {
                return (_DataMasterDictionary[DataStatusMaster.LevelStatus] as LevelStatusDataMaster).GetLevelStatusObj(nInfo);
            }
            return null;
        }

        /// <summary>
        /// Same delegation as the overload above, keyed by level area instead of channel.
        /// </summary>
        public LevelStatusObj GetLevelStatusObj(LevelAreaInfo nInfo)
        {
            if (_DataMasterDictionary.ContainsKey(DataStatusMaster.LevelStatus))
            {
                return (_DataMasterDictionary[DataStatusMaster.LevelStatus] as LevelStatusDataMaster).GetLevelStatusObj(nInfo);
            }
            return null;
        }
        #endregion

        #region "AUTO MUTE"
        /// <summary>
        /// Matches on the typed stereo channel and BusKind. SetAutomuteStatusArray uses a separate
        /// lookup that compares raw integers against StereoChNo and BusNo.
        /// </summary>
        public AutoMuteStatusObj GetAutoMuteStatusObj(StereoChNo nStChNo, BusKind nBusKind)
        {
            foreach (AutoMuteStatusObj obj in _lstAutoMuteStatusObj)
            {
                if (obj.StereoChNo == nStChNo && obj.BusKind == nBusKind)
                {
                    return obj;
                }
            }
            return null;
        }
        #endregion
        #region "CONTACT STATUS"
        public ContactStatusObj GetContactStatusObj()
        {
            return _objContactStatus;
        }
        /// <summary>
        /// The terminal is chosen inside the contact object by direction (bOutput) and terminal
        /// number.
        /// </summary>
        public ContactTerminalStatusObj GetContactTerminalStatusObj(bool bOutput, Int32 nTerminalNo)
        {
            ContactStatusObj objContactStatus = GetContactStatusObj();
            return objContactStatus.GetStatusObj(bOutput, nTerminalNo);
        }
        #endregion

        #region "ZONE MASTER"
        /// <summary>
        /// Linear search by IDNo; it returns null for an ID the constructor did not create.
        /// </summary>
        public ZMAllLEDStatusObj GetZMAllLEDStatusObj(Int32 nIDNo)
        {
            foreach (ZMAllLEDStatusObj obj in _lstZMAllLEDStatusObj)
            {
                if (obj.IDNo == nIDNo)
                {
                    return obj;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search by IDNo; it returns null for an ID the constructor did not create. The ZM
        /// switch methods below use this result without a null check.
        /// </summary>
        public ZMAllBtnStatusObj GetZMAllBtnStatusObj(Int32 nIDNo)
        {
            foreach (ZMAllBtnStatusObj obj in _lstZMAllBtnStatusObj)
            {
                if (obj.IDNo == nIDNo)
                {
                    return obj;
                }
            }
            return null;
        }

        /// <summary>
        /// The recognize object holds all IDs, so the lookup is delegated to it. The null check
        /// guards the static field, which is set at declaration.
        /// </summary>
        public ZMRecognizeStatusObj GetZMRecognizeStatusObj(Int32 nIDNo)
        {
            if (null != _objZMAllRecognizeStatus)
            {
                return _objZMAllRecognizeStatus.GetStatusObj(nIDNo);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Get Active data object for active window
        /// </summary>
        /// <param name="entBox">target box entity</param>
        /// <returns>active data object</returns>
        public ActiveExpressionObj GetActiveDataObj(BoxEntity entBox)
        {
            // Finds the active expression object for a box request. Any box type other than NONE
            // is matched by ChKind and Channel inside that type's list, while NONE is resolved
            // from the channel dictionary. A null argument, or no match, gives null.
            if (null == entBox)
                return null;

            if (BoxType.NONE != entBox.BoxType)
            {
                // When the box dictionary has a key for this type, only that list is searched,
                // even if no entry matches.
                if (_dicActiveBoxDataObjects.ContainsKey(entBox.BoxType))
                {
                    foreach (ActiveExpressionObj obj in _dicActiveBoxDataObjects[entBox.BoxType])
                    {
                        if (obj != null &&
                            obj.BoxEntity.ChKind == entBox.ChKind &&
                            obj.BoxEntity.Channel == entBox.Channel)
                        {
                            return obj;
                        }
                    }
                }
                else if (entBox.BoxType == BoxType.METER)
                {
                    // Reached only when METER has no key in the box dictionary; the separate meter
                    // list is then searched. For example, a METER request for a matrix channel
                    // finds no object here.
                    foreach (ActiveExpressionObj obj in _lstActiveMeterDataObjects)
                    {
                        if (obj != null &&
                            obj.BoxEntity.ChKind == entBox.ChKind &&
                            obj.BoxEntity.Channel == entBox.Channel)
                        {
                            return obj;
                        }
                    }
                }                
            }
            else
            {
                // For BoxType.NONE, the request's ChInfo is used directly as the key into the
                // per-channel dictionary.
                if (_dicActiveChannelDataObjects.ContainsKey(entBox.ChInfo))
                {
                    ActiveExpressionObj obj = _dicActiveChannelDataObjects[entBox.ChInfo];
                    return obj;
                }
            }
            return null;
        }

        #region "BOX MASTER STATUS"
        /// <summary>
        /// Apply Box master value.
        /// </summary>
        /// <param name="lstData">updating value</param>
        /// <param name="nStatusMaster">applied Box master</param>
        public void ApplyStatusDataAsync(List<Byte[]> lstData, DataStatusMaster nStatusMaster)
        {
            // Sends a status payload to the setter for its master kind. The work runs on the
            // calling thread, and any exception is logged and swallowed, so a malformed payload
            // never reaches the caller.
            try
            {
                switch (nStatusMaster)
                {
                    case DataStatusMaster.NotifyFBSClear:
                        SetFBSClearStatus(lstData);
                        break;
                    case DataStatusMaster.NotifyARCExecuted:
                        SetARCStatus(lstData);
                        break;
                    // Level status is the only case routed through the master dictionary; every
                    // other case calls a Set method on this instance.
                    case DataStatusMaster.LevelStatus:
                        if (_DataMasterDictionary.ContainsKey(nStatusMaster))
                        {
                            StatusDataMasterBase objDataMaster = _DataMasterDictionary[nStatusMaster];
                            if (null != objDataMaster)
                            {
                                objDataMaster.ApplyStatusData(lstData);
                            }
                        }
                        break;
                    case DataStatusMaster.AutomuteStatus:
                        SetAutomuteStatus(lstData);
                        break;
                    case DataStatusMaster.ContactStatus:
                        SetContactStatus(lstData);
                        break;
                    case DataStatusMaster.ZMConnectStatus:
                        SetZMConnectStatus(lstData);
                        break;
                    case DataStatusMaster.ZMFunctionStatus:
                        SetZMSwitchStatus(lstData);
                        break;
                    case DataStatusMaster.ZMLEDStatus:
                        SetZMLEDStatus(lstData);
                        break;
                    case DataStatusMaster.FrontPanelLock:
                        SetFrontPanelLockStatus(lstData);
                        break;
                    case DataStatusMaster.FANStatus:
                        SetFanStatus(lstData);
                        break;
                    case DataStatusMaster.FrontPanelDetach:
                        SetFrontPanelSeparateStatus(lstData);
                        break;
                    case DataStatusMaster.ChannelOnOff:
                        SetChannelOnOff(lstData);
                        break;
                    // Preset change and store notifications are accepted but change nothing here,
                    // and master kinds with no case are also ignored.
                    case DataStatusMaster.ChangePresetNo:
                    case DataStatusMaster.StorePresetNo:
                         break;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Reset all data object.
        /// </summary>
        public void ResetStatusData()
        {
            // Masters that also implement IDynamicData are reset first; masters that do not
            // implement it are skipped.
            foreach (StatusDataMasterBase objDataMaster in _DataMasterDictionary.Values)
            {
                IDynamicData objDynamic = objDataMaster as IDynamicData;
                if (null != objDynamic)
                {
                    objDynamic.ResetStatusData();
                }
            }

            // Next, every per-item object registered in the constructor is reset in insertion
            // order, with the unit status last.
            foreach (IDynamicData objDynamic in _DynamicDataList)
            {
                objDynamic.ResetStatusData();
            }

            // The sync buffers are cleared last, so a reset leaves no buffered sync data behind.
            ClearSyncDataBuffer();
        }

        #endregion

        #region "CONNECT STATE"
        /// <summary>
        /// Stores the new state in the shared unit status and then raises the change event.
        /// IsOnline, IsLock and IsUnlocal read this state.
        /// </summary>
        public void SetConnectState(ConnectState nNewConnectState)
        {
            if (null != _objUnitStatus)
            {
                _objUnitStatus.ConnectStatus = nNewConnectState;
                if (null != NotifyUnitConnectStatusChanged)
                    NotifyUnitConnectStatusChanged(this, new NotifyUnitConnectStatusEventArgs(nNewConnectState));
            }
        }

        /// <summary>
        /// Treats a missing unit status as Offline, so the IsOnline, IsLock and IsUnlocal checks
        /// all read false in that case.
        /// </summary>
        public ConnectState GetConnectState()
        {
            if (null == _objUnitStatus)
            {
                return ConnectState.Offline;
            }
            else
            {
                return _objUnitStatus.ConnectStatus;
            }

        }
        #endregion

        #region "Version"
        /// <summary>
        /// Reads only the first array of the payload, which must have at least 8 bytes. Bytes 0 to
        /// 3 are copied into the firmware array and bytes 4 to 7 into the DSP array, overwriting
        /// both in place.
        /// </summary>
        public void SetVersion(List<Byte[]> data)
        {
            Byte[] aryFiledata = data[0];

            for (Int32 i = 0; i < 4; i++)
            {
                _byteFIRMVersion[i] = aryFiledata[i];
            }

            for (Int32 i = 4; i < 8; i++)
            {
                _byteDSPVersion[i - 4] = aryFiledata[i];
            }
        }

        /// <summary>
        /// Returns a list holding the static firmware array itself, so the caller sees later
        /// SetVersion updates and could change the stored bytes.
        /// </summary>
        public List<Byte[]> GetFirmVersion()
        {
            List<Byte[]> lstVersion = new List<Byte[]>();
            {
                lstVersion.Add(_byteFIRMVersion);
            }

            return lstVersion;
        }


        /// <summary>
        /// Returns the firmware array first and the DSP array second, both as the stored arrays
        /// rather than copies.
        /// </summary>
        public List<Byte[]> GetVersion()
        {
            List<Byte[]> lstVersion = new List<Byte[]>();
            {
                lstVersion.Add(_byteFIRMVersion);
                lstVersion.Add(_byteDSPVersion);
            }

            return lstVersion;
        }

        #endregion

        #region "EditStatus"
        /// <summary>
        /// Last edit state reported by the unit; false until SetEditStatus is first called.
        /// </summary>
        private bool _unitIsEditing = false;

        public void SetEditStatus(List<Byte[]> data)
        {
            // Only the first byte of the first array matters: any non-zero value means editing and
            // zero means not editing.
            _unitIsEditing = (0 != data[0][0]);
        }

        public bool GetEditStatus()
        {
            return _unitIsEditing;
        }
        #endregion

        #region "PresetNo"
        private Int32 _unitPresetNo = 0;
        public void SetPresetNo(List<Byte[]> data)
        {
            // The first byte is widened to Int32, so the preset number is always between 0 and
            // 255.
            _unitPresetNo = data[0][0];
        }

        public Int32 GetPresetNo()
        {
            return _unitPresetNo;
        }
        #endregion

        #region "ChannelOnOff"
        /// <summary>
        /// Ignores its input and keeps no channel on/off state, so ApplyStatusDataAsync with
        /// ChannelOnOff has no effect.
        /// </summary>
        public void SetChannelOnOff(List<Byte[]> data)
        {
        }

        /// <summary>
        /// Always returns null whatever the arguments, so callers must handle a null list.
        /// </summary>
        public List<Byte[]> GetChannelOnOff(Int32 CHAREA, Int32 CHNO)
        {
            return null;
        }

        public List<Byte[]> GetAllChannelOnOff()
        {
            return null;
        }
        #endregion

        #region "FBSClear"
        /// <summary>
        /// Each array in the payload is applied on its own, so one payload can update several
        /// channels.
        /// </summary>
        public void SetFBSClearStatus(List<Byte[]> lstData)
        {
            foreach (Byte[] aryData in lstData)
            {
                SetFBSClearStatusArray(aryData);
            }
        }

        private void SetFBSClearStatusArray(Byte[] aryData)
        {
            // The channel number is read from byte 1. If no status object has that number, the
            // array is dropped without error.
            Int32 nCHNO = aryData[1];
            FBSClearStatusObj fbsClearStatusObj = GetFBSClearStatusObj(nCHNO);
            if (null != fbsClearStatusObj)
            {
                fbsClearStatusObj.ApplyStatusData(aryData);
            }
        }

        /// <summary>
        /// Returns an empty list, not null, when the channel has no status object, and otherwise a
        /// list with one query array.
        /// </summary>
        public List<Byte[]> GetFBSClearStatus(Int32 CHNO)
        {
            List<Byte[]> lstResult = new List<Byte[]>();
            FBSClearStatusObj objFBS = GetFBSClearStatusObj(CHNO);
            if (null != objFBS)
            {
                lstResult.Add(objFBS.CreateQueryStatusDataArray());
            }

            return lstResult;
        }

        /// <summary>
        /// Builds one query array for each FBS clear object, in list order.
        /// </summary>
        public List<Byte[]> GetAllFBSClearStatus()
        {
            List<Byte[]> lstResult = new List<Byte[]>();
            foreach (FBSClearStatusObj objFBSClearStatus in _lstFBSClearStatusObj)
            {
                lstResult.Add(objFBSClearStatus.CreateQueryStatusDataArray());
            }
            return lstResult;
        }

        #endregion

        #region "ARC"
        /// <summary>
        /// Like the FBS handler, applies each array separately, so several channels can change in
        /// one payload.
        /// </summary>
        public void SetARCStatus(List<Byte[]> lstData)
        {
            foreach (Byte[] aryData in lstData)
            {
                SetARCStatusArray(aryData);
            }
        }

        /// <summary>
        /// The channel number is read from byte 1, and an unknown channel is ignored.
        /// </summary>
        private void SetARCStatusArray(Byte[] aryData)
        {
            Int32 nCHNO = aryData[1];
            ARCStatusObj arcStatusObj = GetARCStatusObj(nCHNO);
            if (null != arcStatusObj)
            {
                // The status is captured before the new bytes are applied so the change can be
                // compared. For example, Mesurement_Exec followed by Complete raises the event,
                // while Complete followed by Complete does not.
                ARC_STATUS nPreStatus = arcStatusObj.Status;
                arcStatusObj.ApplyStatusData(aryData);
                // 計測中から完了に変わった応答でユニットのARC実行を通知する（接続時の状態問い合わせでは通知しない）
                if (nPreStatus == ARC_STATUS.Mesurement_Exec && arcStatusObj.Status == ARC_STATUS.Complete && null != NotifyUnitARCExecuted)
                {
                    NotifyUnitARCExecuted(this, new NotifyUnitARCExecutedEventArgs(nCHNO));
                }
            }
        }

        /// <summary>
        /// Returns an empty list for an unknown channel, and otherwise one query array built from
        /// the stored object.
        /// </summary>
        public List<Byte[]> GetARCStatus(Int32 CHNO)
        {
            List<Byte[]> lstResult = new List<Byte[]>();
            ARCStatusObj objARC = GetARCStatusObj(CHNO);
            if (null != objARC)
            {
                lstResult.Add(objARC.CreateQueryStatusDataArray());
            }

            return lstResult;
        }

        /// <summary>
        /// Builds one query array for each ARC object, in list order.
        /// </summary>
        public List<Byte[]> GetAllARCStatus()
        {
            List<Byte[]> lstResult = new List<Byte[]>();
            foreach (ARCStatusObj objARCStatus in _lstARCStatusObj)
            {
                lstResult.Add(objARCStatus.CreateQueryStatusDataArray());
            }
            return lstResult;
        }
        #endregion

        #region "FAN"
        /// <summary>
        /// Uses only byte 0 of the first array; any other arrays or bytes are ignored. An empty
        /// list throws, and ApplyStatusDataAsync catches and logs that.
        /// </summary>
        public void SetFanStatus(List<Byte[]> lstData)
        {
            Byte[] aryData = lstData[0];
            Int32 nFrontFanStatus = aryData[0];
            _objUnitStatus.ApplyFanStatusData(nFrontFanStatus);
        }
        #endregion

        #region "FrontPanelDetach"
        /// <summary>
        /// Like the fan handler, only byte 0 of the first array is passed to the unit status.
        /// </summary>
        public void SetFrontPanelSeparateStatus(List<Byte[]> lstData)
        {
            Byte[] aryData = lstData[0];
            Int32 nSeparateStatus = aryData[0];
            _objUnitStatus.ApplyFrontPanelSeparateStatusData(nSeparateStatus);
        }
        #endregion

        #region "FrontPanelLock"
        /// <summary>
        /// Only byte 0 of the first array is used. The unit status then holds the lock state that
        /// IsLock checks.
        /// </summary>
        public void SetFrontPanelLockStatus(List<Byte[]> lstData)
        {
            Byte[] aryData = lstData[0];
            Int32 nLockStatus = aryData[0];
            _objUnitStatus.ApplyFrontPanelLockStatusData(nLockStatus);
        }
        #endregion

        #region "AUTOMUTE"
        /// <summary>
        /// Each array carries its own stereo channel and bus, so one payload can update several
        /// auto-mute objects.
        /// </summary>
        public void SetAutomuteStatus(List<Byte[]> lstData)
        {
            foreach (Byte[] aryData in lstData)
            {
                SetAutomuteStatusArray(aryData);
            }
        }

        private void SetAutomuteStatusArray(Byte[] aryData)
        {
            // Byte 0 is the stereo channel and byte 1 is the bus number. A pair with no matching
            // object is ignored.
            Int32 nSTCHNO = aryData[0];
            Int32 nBUSNO = aryData[1];
            AutoMuteStatusObj automuteStatusObj = GetAutomuteStatusDataObj(nSTCHNO, nBUSNO);
            if (null != automuteStatusObj)
            {
                automuteStatusObj.ApplyStatusData(aryData);
            }
        }

        /// <summary>
        /// The raw stereo number is cast to StereoChNo and the bus is compared against the object's
        /// BusNo, not its BusKind.
        /// </summary>
        private AutoMuteStatusObj GetAutomuteStatusDataObj(Int32 nSTCHNO, Int32 nBUSNO)
        {
            foreach (AutoMuteStatusObj obj in _lstAutoMuteStatusObj)
            {
                if (obj.StereoChNo == (StereoChNo)nSTCHNO && obj.BusNo == nBUSNO)
                {
                    return obj;
                }
            }
            return null;
        }

        /// <summary>
        /// Does not read stored status: it only packs the two arguments into a two-byte query.
        /// Convert.ToByte throws OverflowException for values outside 0 to 255.
        /// </summary>
        public List<Byte[]> GetAutomuteStatus(Int32 STCHNO, Int32 BUSNO)
        {
            List<Byte[]> lstResult = new List<Byte[]>();

            Byte[] arrData = new Byte[2];
            arrData[0] = Convert.ToByte(STCHNO);
            arrData[1] = Convert.ToByte(BUSNO);
            lstResult.Add(arrData);

            return lstResult;
        }

        /// <summary>
        /// Builds one query per stereo channel and bus pair, in the same nested order the
        /// constructor used to create the objects.
        /// </summary>
        public List<Byte[]> GetAllAutomuteStatus()
        {
            List<Byte[]> lstResult = new List<Byte[]>();

            foreach (StereoChNo nSTCH in DataConst.StereoChNoEnumeration())
            {
                foreach (BusKind nBUS in DataConst.BusKindEnumeration())
                {
                    Byte[] arrData = new Byte[2];
                    arrData[0] = Convert.ToByte(nSTCH);
                    // Adding 1 to the enum shifts the bus value by one, so a BusKind with
                    // underlying value 0 is sent as byte 1.
                    arrData[1] = Convert.ToByte(nBUS + 1); //nBUS+1 -- bus number 1 ~8

                    lstResult.Add(arrData);

                }
            }

            return lstResult;
        }
        #endregion

        #region "CONTACT"
        public void SetContactStatus(List<Byte[]> lstData)
        {
            // Only the first array is passed on; the contact object parses it itself.
            _objContactStatus.ApplyStatusData(lstData[0]);
        }
        #endregion

        #region "ZONE MASTER"
        public void SetZMConnectStatus(List<Byte[]> lstData)
        {
            // Only the first array is used, and it carries the connection data for all zone
            // masters at once.
            Byte[] aryData = lstData[0];

            _objZMAllRecognizeStatus.ApplyStatusData(aryData);

            // unit status refresh 
            _objUnitStatus.RefreshZMStatusData();
        }

        /// <summary>
        /// Each array's byte 0 selects the zone master ID. An ID with no button object makes the
        /// lookup return null, and the next call then throws NullReferenceException, which
        /// ApplyStatusDataAsync catches and logs.
        /// </summary>
        public void SetZMSwitchStatus(List<Byte[]> lstData)
        {
            foreach (Byte[] aryData in lstData)
            {
                Int32 nIDNO = aryData[0];
                ZMAllBtnStatusObj objBtn = GetZMAllBtnStatusObj(nIDNO);
                objBtn.ApplyStatusData(aryData);
            }

        }

        /// <summary>
        /// Builds one query array for the given ID from its button object. The ID must be one the
        /// constructor created, because the result is used without a null check.
        /// </summary>
        public List<Byte[]> GetZMSwitchStatus(Int32 RMNO)
        {
            List<Byte[]> lstResult = new List<Byte[]>();
            ZMAllBtnStatusObj objBtn = GetZMAllBtnStatusObj(RMNO);

            Byte[] objData = objBtn.CreateQueryEditData();

            lstResult.Add(objData);

            return lstResult;
        }

        /// <summary>
        /// Builds one query array for each button object, in constructor order.
        /// </summary>
        public List<Byte[]> GetAllZMSwitchStatus()
        {
            List<Byte[]> lstResult = new List<Byte[]>();
            foreach (ZMAllBtnStatusObj objSW in _lstZMAllBtnStatusObj)
            {
                lstResult.Add(objSW.CreateQueryEditData());
            }

            return lstResult;
        }

        /// <summary>
        /// Like the switch handler, byte 0 of each array selects the ID, and an ID with no LED
        /// object makes the next call throw.
        /// </summary>
        public void SetZMLEDStatus(List<Byte[]> lstData)
        {
            foreach (Byte[] aryData in lstData)
            {
                Int32 nIDNO = aryData[0];
                ZMAllLEDStatusObj objLed = GetZMAllLEDStatusObj(nIDNO);
                objLed.ApplyStatusData(aryData);
            }
        }

        /// <summary>
        /// Builds a single query array for one ID. The ID must exist, because the LED object is
        /// used without a null check.
        /// </summary>
        public List<Byte[]> GetZMLEDStatus(Int32 RMNO)
        {
            List<Byte[]> lstResult = new List<Byte[]>();
            ZMAllLEDStatusObj objLed = GetZMAllLEDStatusObj(RMNO);

            Byte[] objData = objLed.CreateQueryEditData();
            lstResult.Add(objData);

            return lstResult;
        }

        /// <summary>
        /// Builds one query array for each LED object, in constructor order.
        /// </summary>
        public List<Byte[]> GetAllZMLEDStatus()
        {
            List<Byte[]> lstResult = new List<Byte[]>();
            foreach (ZMAllLEDStatusObj objLed in _lstZMAllLEDStatusObj)
            {
                lstResult.Add(objLed.CreateQueryEditData());
            }

            return lstResult;
        }
        #endregion

        #region "waveform timestamp"
        /// <summary>
        /// 24 slots, indexed by AREA minus 1, so AREA must be between 1 and 24. AREA 1 maps to
        /// index 0, and AREA 0 or 25 throws IndexOutOfRangeException.
        /// </summary>
        private readonly Int64[] _lstTimestamp = new Int64[24];

        /// <summary>
        /// Counters use the same 1-based AREA mapping as the timestamps, one slot per area.
        /// </summary>
        private readonly uint[] _lstCounter = new uint[24];

        /// <summary>
        /// メーターMQメッセージの結果を保持する。
        /// </summary>
        /// <param name="lstData"></param>
        public void SetTimeStamp(List<byte[]> lstData)
        {
            foreach (Byte[] aryData in lstData)
            {
                // Byte 0 is the 1-based area. Bytes 1 to 8 are read as an Int64 and bytes 9 to 12
                // as a UInt32, each passed through EndianHelper.Change, so every array must have
                // at least 13 bytes.
                Int32 nAREA = aryData[0] - 1;
                this._lstTimestamp[nAREA] = EndianHelper.Change(System.BitConverter.ToInt64(aryData, 1));
                this._lstCounter[nAREA] = EndianHelper.Change(System.BitConverter.ToUInt32(aryData, 9));
            }
        }

        /// <summary>
        /// Overwrites only the timestamp for the area; the counter for that area keeps its last
        /// value.
        /// </summary>
        public void SetTimeStamp(long data, int AREA)
        {
            this._lstTimestamp[AREA - 1] = data;
        }

        /// <summary>
        /// Returns 0 for an area that has not been written since construction.
        /// </summary>
        public long GetTimeStamp(int AREA)
        {
            return this._lstTimestamp[AREA - 1];
        }

        /// <summary>
        /// Returns 0 for an area whose counter has not been set by the list overload.
        /// </summary>
        public uint GetCounter(int AREA)
        {
            return this._lstCounter[AREA - 1];
        }
        #endregion

        #region Sync clear

        /// <summary>
        /// Clears the buffer of every DataSyncInfo built in the constructor, one per SyncItem
        /// value.
        /// </summary>
        public void ClearSyncDataBuffer()
        {
            foreach (DataSyncInfo itm in SyncDataList)
                itm.ClearBuffer();
        }

        #endregion

        #region EVENT METHOD IMPLEMENT
        /// <summary>
        /// Channel On/Off
        /// </summary>
        public void ChannelOnOffRequest(Int32 nCHAREA, Int32 nCHNO, Int32 nCHANNELON)
        {
            // The request is only passed on as an event with a null sender. If nothing is
            // subscribed, the request is silently dropped.
            if (null != ChannelOnOffRequested)
            {
                ChannelOnOffRequested(null, new NotifyChannelOnOffRequestEventArgs(nCHAREA, nCHNO, nCHANNELON));
            }
        }

        /// <summary>
        /// FBSClear.
        /// </summary>
        /// <param name="nCHNO">clear request channel NO.</param>
        public void FBSClearRequest(Int32 nCHNO)
        {
            // Only raises the event; the FBS clear status itself changes later, when
            // SetFBSClearStatus applies the unit's reply.
            if (null != FBSClearRequested)
            {
                FBSClearRequested(null, new NotifyFBSClearRequestEventArgs(nCHNO));
            }
        }

        /// <summary>
        /// ARC execute request
        /// nCHNO: 1 ~ 8
        /// nCOMMAND 0: STOP  1: START
        /// </summary>
        public void ARCExecuteRequest(Int32 nCHNO, Int32 nCOMMAND)
        {
            // Only raises the event. The ARC status, and the NotifyUnitARCExecuted event, follow
            // later from SetARCStatus applying the unit's replies.
            if (null != ARCExecuteRequested)
            {
                ARCExecuteRequested(null, new NotifyARCExecuteRequestEventArgs(nCHNO, nCOMMAND));
            }
        }



        /// <summary>
        /// Front panel separate request
        /// </summary>
        public void FrontPanelSeparateRequest(Int32 nSTATUS)
        {
            // Passes the requested status on as an event with a null sender; nothing is stored
            // here.
            if (null != FrontPanelSeparateRequested)
            {
                FrontPanelSeparateRequested(null, new NotifyFrontPanelSeparateRequestEventArgs(nSTATUS));
            }
        }

        /// <summary>
        /// Front panel lock status request
        /// </summary>
        public void FrontPanelLockRequest(Int32 nLOCKSTATUS)
        {
            // Only raises the event; IsLock changes only after SetFrontPanelLockStatus applies the
            // unit's reply.
            if (null != FrontPanelLockRequested)
            {
                FrontPanelLockRequested(null, new NotifyFrontPanelLockRequestEventArgs(nLOCKSTATUS));
            }
        }

        /// <summary>
        /// Only raises the event; the stored edit state changes only through SetEditStatus.
        /// </summary>
        public void EditModeRequest(Int32 nCOMMAND)
        {
            if (null != EditModeRequested)
            {
                EditModeRequested(null, new NotifyEditModeRequestEventArgs(nCOMMAND));
            }
        }
        #endregion

        /// <summary>
        /// Reads the first four bytes as a big-endian unsigned number. The input needs at least 4
        /// bytes and is not modified, because the bytes are copied before being reversed.
        /// </summary>
        public static uint ParseFirmwareVersion(byte[] aryVersion)
        {
            byte[] aryData = new byte[4];
            Array.Copy(aryVersion, aryData, 4);

            if (BitConverter.IsLittleEndian)
            {
                // On little-endian hosts the copy is reversed so BitConverter reads byte 0 as the
                // most significant byte. For example, {1, 2, 3, 4} becomes 0x01020304, which is
                // 16909060.
                Array.Reverse(aryData);
            }

            return BitConverter.ToUInt32(aryData, 0);
        }

        #endregion
    }
}
