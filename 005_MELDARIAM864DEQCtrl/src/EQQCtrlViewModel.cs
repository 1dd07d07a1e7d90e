/*
 * View model for an EQ point's Q up/down control. It shows the point's QIndex, steps it through
 * IncQ/DecQ on the data object, and stops spinning at the filter type's min/max Q index from
 * EQDataConst. A Q popup menu view model is built on first read and dropped whenever the shared
 * EQSettings reports a QDispMode change, so the next read builds one for the new mode. QIndex
 * changes on the data object are passed on as UpDownValue and UpDownValueText notifications.
 */
using System;

using System.ComponentModel;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    public class EQQCtrlViewModel : UpDownMenuCtrlViewModelBase
    {
        //Constructor
        public EQQCtrlViewModel(EQPointDataObj objData)
            : base(objData)
        {
            try
            {
                OldValue = (double)objData.QIndex;

                // Listens to the settings singleton so that a QDispMode switch rebuilds the menu.
                EQSettings.GetInstance().PropertyChanged += EQSettings_PropertyChanged;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }


        //Property

        private EQPointDataObj EQDataObj
        {
            get { return DataObj as EQPointDataObj; }
        }

        //int型の値を入れる
        public override double UpDownValue
        {
            get
            {
                return EQDataObj.QIndex;
            }
        }


//Data Value MenuViewModelの値いれる
public override IPopupMenuViewModel MenuViewModel
{
 get
 {
  if (_MenuViewModel == null)
  {
   _MenuViewModel = new QPopupMenuViewModel(EQDataObj);
  }
  return _MenuViewModel;
 }
}


//Notify

public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
{
 base.DataModel_NotifyPropertyChanged(sender, e);
 if (e.PropertyName == "QIndex")
 {
  OnPropertyChanged("UpDownValue");
  OnPropertyChanged("UpDownValueText");
 }
}

private void EQSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
{
 try
 {
  if (e.PropertyName == "QDispMode")
  {
   // Clearing the cache and raising MenuViewModel makes the binding read the getter again, which
   // builds a new QPopupMenuViewModel.
   _MenuViewModel = null;
   OnPropertyChanged("MenuViewModel");
  }
 }
 catch (Exception ex)
 {
  LoggingHelper.ErrorLog(ex);
 }
}

protected override void IncValue()
{
 EQDataObj.IncQ();
}

protected override void DecValue()
{
 EQDataObj.DecQ();
}


public override bool SpinUpCanExecute()
{
 // The limit is looked up on every call, so a change of filter type takes effect at once. Spin-up
 // is disabled once the value reaches the limit.
 double dMaxQIndex = EQDataConst.GetMaxQIndex(EQDataObj.FilterType);
 if (UpDownValue >= dMaxQIndex)
 {
     return false;
 }
 return true;
}

public override bool SpinDownCanExecute()
{
    double dMinQIndex = EQDataConst.GetMinQIndex(EQDataObj.FilterType);
    if (UpDownValue <= dMinQIndex)
    {
        return false;
    }
    return true;
}

public override void ValueWheelExecute(int nDelta)
{
    // Integer division turns the wheel delta into whole steps: 120 gives 1, 240 gives 2, and
    // anything from -79 to 79 gives 0, so nothing happens. A positive delta spins down and a
    // negative one spins up.
    nDelta /= 80;
    if (nDelta >= 0)
    {
        while (nDelta-- > 0)
        {
            SpinDownExecute();
        }
    }
    else
    {
        while (nDelta++ < 0)
        {
            SpinUpExecute();
        }
    }
}

    }
}
