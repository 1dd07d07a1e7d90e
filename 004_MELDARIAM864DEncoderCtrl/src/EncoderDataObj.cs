/*
 * Plain data object holding an encoder position and an enable flag. Each setter stores the value
 * and raises a change notification, even when the value is unchanged. The constructor assigns
 * through the setters, so the initial values also raise notifications. Any exception during
 * construction is logged and rethrown. No range is applied to the position.
 */
using System;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.EncoderCtrl
{
    public class EncoderDataObj : DataModelBase, Data.IEncoderCtrlData
    {
        #region Declarations

        int _PosValue;
        bool _IsPosValueEnable;

        #endregion //Declarations

        #region Constructor

        public EncoderDataObj(int nPosValue, bool bEnable)
        {
            try
            {
                this.PosValue = nPosValue;
                this.IsPosValueEnable = bEnable;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion //Constructor

        #region Methods

        public int PosValue
        {
            get
            {
                return _PosValue;
            }
            set
            {
                _PosValue = value;
                OnNotifyPropertyChanged("PosValue");
            }
        }

        public bool IsPosValueEnable
        {
            get
            {
                return _IsPosValueEnable;
            }
            set
            {
                _IsPosValueEnable = value;
                OnNotifyPropertyChanged("IsPosValueEnable");
            }
        }

        #endregion //Methods

    }
}
