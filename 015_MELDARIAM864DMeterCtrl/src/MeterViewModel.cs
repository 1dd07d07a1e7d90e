/*
 * Exposes a LevelStatusObj to views. Level passes straight through and LevelText adds a dB suffix.
 * IsStereoMeter and IsScaleVisible return fixed values.
 */
using System;
using System.ComponentModel;
using System.Windows;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MeterCtrl
{	
    #region MeterViewModel View用のモデル
    /// <summary>
    /// MeterViewModel
    /// </summary>
    public class MeterViewModel : DataViewModelBase
    {
        public MeterViewModel(LevelStatusObj objData)
            : base(objData)
        {
        }

        #region Properties
        public LevelStatusObj DataObj { get { return _data as LevelStatusObj; } }
        public int Level { get { return DataObj.Level; } }
        /// <summary>
        /// Computed on every read, so it changes only when LevelText change notifications are
        /// raised.
        /// </summary>
        public string LevelText { get { return DataObj.Level.ToString() + " (dB)"; } }
        public bool IsStereoMeter { get { return false; } }
        public System.Windows.Visibility IsScaleVisible { get { return System.Windows.Visibility.Hidden; } }
        #endregion

        #region Inherit
        #region OnNotifyPropertyChanged
        /// <summary>
        /// Called when the wrapped data object reports a property change. LevelText has no stored
        /// value of its own, so a change to Level must also raise LevelText, or views bound to the
        /// text would show a stale number.
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                //user logic

                if (e.PropertyName == "Level")
                {
                    base.OnPropertyChanged("LevelText");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failure in notification does not
                // reach the data object.
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
        #endregion
    }
    #endregion
}
