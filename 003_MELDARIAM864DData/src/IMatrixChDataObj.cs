/*
 * Matrix channel data with a change-safe flag, a settable protection level, a protection-notify
 * callback and a clear method.
 */
using System;

namespace MELDARIA.M864D.Data
{
    public interface IMatrixChDataObj : IChangeSafeSettableData
    {  
        ProtectionLevel ProtectionLevel { get; set; }
        Action<ProtectionLevel> NotifyProtectedAction { get; set; }
        void ClearData();
    }
}
