/*
 * Abstract base for one change-safe set, addressed by a layer and a set number and holding a
 * single uint word. SetData stores the word and then lets the subclass unpack it through
 * NotifyUpdateFlags, while GetData first lets the subclass repack it through UpdateFlags, so the
 * word and the subclass's flags stay in step in both directions.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// ChangeSafeSafeクラスの抽象化デビューオブジェクト
    /// </summary>
    public abstract class ChangeSafeSafeSetDataObjBase : DataModelBase
    {
        public ChangeSafeSafeSetDataObjBase(ChangeSafeLayer nLayer, ChangeSafeSet nSet)
        {
            try
            {
                this.SafeLayer = nLayer;
                this.SafeSet = nSet;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        #region プロパティ

        public ChangeSafeLayer SafeLayer { get; private set; }
        public ChangeSafeSet SafeSet { get; private set; }
        public int TotalIndex
        {
            get { return GetTotalIndex(this.SafeLayer, this.SafeSet); }
        }

        #endregion

        protected uint _SAFESET;

        #region メソッド

        public virtual void SetData(uint unData)
        {
            this._SAFESET = unData;
            this.NotifyUpdateFlags();
        }
        
        public uint GetData()
        { 
            this.UpdateFlags();
            return this._SAFESET;
        }

        public static int GetTotalIndex(ChangeSafeLayer nLayer, ChangeSafeSet nSet)
        {
            // With five sets per layer and both numbers counted from 1, layer 2 and set 3 give
            // (2-1)*5 + (3-1) = 7 as a zero-based index.
            return ((int)nLayer - 1) * 5 + ((int)nSet - 1);
        }
        #endregion

        protected abstract void NotifyUpdateFlags();
        protected abstract void UpdateFlags();
        public abstract bool IsSafe(BOXNO nBoxNo, int nChNo);
    }
}
