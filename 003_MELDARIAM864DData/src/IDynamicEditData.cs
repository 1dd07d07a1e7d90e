using System;
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// DataDynamic's interface for applying received status data
    /// </summary>
    public interface IDynamicEditData
    {
        /// <summary>
        /// Apply status data to the status master.
        /// </summary>
        void ApplyStatusDataAsync(List<Byte[]> lstData, DataStatusMaster nStatusMaster);
    }
}
