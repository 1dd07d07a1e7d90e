/*
 * Declares enums for a firmware update exchange: command codes spaced 0x10 apart, image types,
 * result codes, timeout kinds, wait stages and a target of before or after conversion.
 */
using System;
using System.Net.Sockets;

namespace MELDARIA.M864D.Manager
{
    #region Enum
    public enum FirmUpdateCommand
    {
        QueryAlive = 0x00,
        QueryUpdateMode = 0x10,
        NotifySendData = 0x20,
        QueryCheckStatus = 0x30,
        QueryWriteStatus = 0x40
    }

    public enum UPDTTYPE
    {
        UPDT_LORDER = 0,
        UPDT_CONVERTER = 1,
        UPDT_FIRMWARE = 2,
    }

    /// <summary>
    /// Implicit values start at 0 with INPROGRESS, so a default or zeroed ERRORCODE reads as in
    /// progress, not SUCCESS (1).
    /// </summary>
    public enum ERRORCODE
    {
        INPROGRESS,
        SUCCESS,
        CONNECTERROR,
        NOREPLY,
        BADREPLY,
        CONNECTRESET,
        FTPERROR,
        FIREWALLERROR,
        CHECKERROR,
        WRITEERROR,
        REBOOTERROR,
        RECONFIRMERROR
    }

    public enum TIMEOUT
    {
        RECONNECT,
        RECEIVE,
        REQUEST,
        REBOOT,
        RECONFIRM
    }

    public enum WAITMODE
    {
        Idle,
        QueryUpdateMode,
        NotifySendData,
        QueryCheckStatus,
        CompleteCheckStatus,
        QueryWriteStatus,
        WriteToFlash,
        Reboot,
        Reconnect,
        Done
    }

    public enum UPDT_TARGET
    {
        BEFORE_CONVERT = 0x80,
        AFTER_CONVERT = 0x81
    }
    #endregion
}
