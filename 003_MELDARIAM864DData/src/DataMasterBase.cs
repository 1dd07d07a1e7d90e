/*
 * Abstract base holding no state, with only a protected parameterless constructor.
 */
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    public abstract class DataMasterBase
    {
        #region 構築・破棄

        protected DataMasterBase()
            : base()
        {
        }

        #endregion

    }
}
