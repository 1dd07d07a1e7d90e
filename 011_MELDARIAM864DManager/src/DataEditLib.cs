/*
 * Declares numeric codes for editing data and for status messages, plus a list of static setting
 * kinds. Nothing here sends or parses anything. The edit codes fall in blocks by their high
 * nibble, and many query codes pair with an update or execute code 0x10 higher. The static kinds
 * follow the order of the query codes from 0x40 upward. The status codes have their own numbering,
 * so a name that appears in both lists does not share a value.
 */
using System.Net.Sockets;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// Every member has an explicit value, so reordering members changes no code, while editing a
    /// number does.
    /// </summary>
    public enum DataEditCommand
    {
        /// <summary>
        /// In this 0x00 to 0x0E block, QueryPresetNo 0x03 pairs with UpdatePresetNo 0x13 and
        /// QueryChannelOnOff 0x04 pairs with ExecuteChannelOnOff 0x14; no member takes 0x0F.
        /// </summary>
        QueryPCConnection                                           = 0x00,
        QueryVersionNo                                              = 0x01,
        QueryEditStatus                                             = 0x02,

        QueryPresetNo                                               = 0x03,
        QueryChannelOnOff                                           = 0x04,
        QueryFBSExecStatus                                          = 0x05,
        QueryARCExecStatus                                          = 0x06,
        QueryFrontPanelDetachStatus                                 = 0x07,
        QueryFrontPanelLockStatus                                   = 0x08,
        QueryAutomuteStatus                                         = 0x09,
        QueryContactClosureStatus                                   = 0x0A,
        QueryZMConnectStatus                                        = 0x0B,
        QueryZMSwitchStatus                                         = 0x0C,
        QueryZMLEDStatus                                            = 0x0D,
        QueryFanStatus                                              = 0x0E,

        /// <summary>
        /// Not every code in 0x10 to 0x19 mirrors a query: ExecuteStaticStore 0x11 and ExecuteStore
        /// 0x12 sit 0x10 above QueryVersionNo and QueryEditStatus, and 0x1A to 0x1F are unassigned.
        /// </summary>
        UpdatePCConnection                                          = 0x10,
        ExecuteStaticStore                                          = 0x11,
        ExecuteStore                                                = 0x12,
        UpdatePresetNo                                              = 0x13,
        ExecuteChannelOnOff                                         = 0x14,
        ExecuteFBSClear                                             = 0x15,
        ExecuteARC                                                  = 0x16,
        ExecuteFrontPanelDetach                                     = 0x17,
        ExecuteFrontPanelLock                                       = 0x18,
        DisableEdit                                                 = 0x19,

        /// <summary>
        /// Each of these thirteen queries has an update exactly 0x10 higher in the next block, for
        /// example QueryFilter 0x23 and UpdateFilter 0x33.
        /// </summary>
        QueryGain                                                   = 0x20,
        QueryTrim                                                   = 0x21,
        QueryVolume                                                 = 0x22,
        QueryFilter                                                 = 0x23,
        QueryFBS                                                    = 0x24,
        QueryARCMode                                                = 0x25,
        QueryMatrixMono                                             = 0x26,
        QueryMatrixStereo                                           = 0x27,
        QueryAutomuteMono                                           = 0x28,
        QueryAutomuteStereo                                         = 0x29,
        QueryRecOut                                                 = 0x2A,
        QueryAtt                                                    = 0x2B,
        QueryARCFilter                                              = 0x2C,

        /// <summary>
        /// Keeps the same order as the query block, so a new parameter needs a member in both
        /// blocks at matching offsets.
        /// </summary>
        UpdateGain                                                  = 0x30,
        UpdateTrim                                                  = 0x31,
        UpdateVolume                                                = 0x32,
        UpdateFilter                                                = 0x33,
        UpdateFBS                                                   = 0x34,
        UpdateARCMode                                               = 0x35,
        UpdateMatrixMono                                            = 0x36,
        UpdateMatrixStereo                                          = 0x37,
        UpdateAutomuteMono                                          = 0x38,
        UpdateAutomuteStereo                                        = 0x39,
        UpdateRecOut                                                = 0x3A,
        UpdateAtt                                                   = 0x3B,
        UpdateARCFilter                                             = 0x3C,

        /// <summary>
        /// These codes line up with StaticKindENUM by position: kind value plus 0x40 gives the
        /// query code, for example ChannelName 3 gives 0x43.
        /// </summary>
        QueryUnitName                                               = 0x40,
        QueryControlPortNo                                          = 0x41,
        QueryPrimaryReference                                       = 0x42,
        QueryChannelName                                            = 0x43,
        QueryPresetInfo                                             = 0x44,
        QueryContactClosureSetting                                  = 0x45,
        QuerySwitchingSourceHost                                    = 0x46,
        QueryFaderBypassPattern                                     = 0x47,
        QueryLockPattern                                            = 0x48,
        QueryUseSecurity                                            = 0x49,

        /// <summary>
        /// There are only six update codes, 0x50 to 0x55, so kinds SwitchingSourceHost through
        /// UserSecurity (6 to 9) have a query code but no update code.
        /// </summary>
        UpdateUnitName                                              = 0x50,
        UpdateControlPortNo                                         = 0x51,
        UpdatePrimaryReference                                      = 0x52,
        UpdateChannelName                                           = 0x53,
        UpdatePresetInfo                                            = 0x54,
        UpdateContactClosure                                        = 0x55,

        /// <summary>
        /// The codes skip 0x56 to 0x7F. The store data and log file groups each pair a ready query
        /// with completion notices, and 0x90 is unassigned.
        /// </summary>
        QueryStoreDataFinalUpdateTime                               = 0x80,
        QueryStoreDataReadyForRecieve                               = 0x81,
        NotifyStoreDataRecieveComplete                              = 0x82,
        NotifyStoreDataSendComplete                                 = 0x83,
        NotifyStoreDataSaveComplete                                 = 0x84,

        QueryLogFileDataReadyForRecieve                             = 0x91,
        NotifyLogFileDataRecieveComplete                            = 0x92,

        /// <summary>
        /// In these two pairs the query and update differ by 1 rather than 0x10, and the values
        /// exceed 0xFF, so they need more than one byte.
        /// </summary>
        QueryDataParam                                              = 0x101,
        UpdateDataParam                                             = 0x102,

        QueryDataParamARCMode                                       = 0x111,
        UpdateDataParamARCMode                                      = 0x112,
    }

    /// <summary>
    /// Members take implicit values 0 to 9 in declaration order. Inserting one shifts every later
    /// value and breaks the plus-0x40 match with the query codes.
    /// </summary>
    public enum StaticKindENUM 
    {
        UnitName,
        ControlPortNo,
        PrimaryReference,
        ChannelName,
        PresetInfo,
        ContactClosure,
        SwitchingSourceHost,
        FaderBypassPattern,
        LockPattern,
        /// <summary>
        /// Value 9 matches QueryUseSecurity 0x49 despite the different spelling.
        /// </summary>
        UserSecurity
    }

    /// <summary>
    /// This numbering is separate from DataEditCommand: ChangeGain is 0x10 here, while UpdateGain
    /// is 0x30 there, so a value must be read against the right enum.
    /// </summary>
    public enum DataStatusCommand
    {
        QueryAlive                                                  = 0x00,

        ChangePresetNo                                              = 0x01,
        StorePresetNo                                               = 0x02,
        NotifyFBSClear                                              = 0x03,
        NotifyARCExecuted                                           = 0x04,
        LevelStatus                                                 = 0x05,
        AutomuteStatus                                              = 0x06,
        ContactStatus                                               = 0x07,
        ZMConnectStatus                                             = 0x08,
        ZMFunctionStatus                                            = 0x09,
        ZMLEDStatus                                                 = 0x0A,
        FrontPanelLock                                              = 0x0B,
        FANStatus                                                   = 0x0C,
        RealTimeLog                                                 = 0x0D,
        FrontPanelDetachStatus                                      = 0x0E,

        /// <summary>
        /// From ChangeGain 0x10 through ChangeRecOut 0x1A, each code is exactly 0x10 below the
        /// matching query, for example QueryGain 0x20 and QueryRecOut 0x2A.
        /// </summary>
        ChangeGain                                                  = 0x10,
        ChangeTrim                                                  = 0x11,
        ChangeVolume                                                = 0x12,
        ChangeFilter                                                = 0x13,
        ChangeFBS                                                   = 0x14,
        ChangeARCMode                                               = 0x15,

        ChangeMatrixMono                                            = 0x16,
        ChangeMatrixStereo                                          = 0x17,
        ChangeAutomuteMono                                          = 0x18,
        ChangeAutomuteStereo                                        = 0x19,
        ChangeRecOut                                                = 0x1A,
        ChangeChannelOnOff                                          = 0x1B,

        /// <summary>
        /// Because ChangeChannelOnOff takes 0x1B, ATT 0x1C and ARCFilter 0x1D sit 0x0F below their
        /// query codes 0x2B and 0x2C instead of 0x10.
        /// </summary>
        ChangeATT                                                   = 0x1C,
        ChangeARCFilter                                             = 0x1D,
    }
}
