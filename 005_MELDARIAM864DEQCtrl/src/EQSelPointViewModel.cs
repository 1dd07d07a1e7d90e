/*
 * View model for the display of a selected EQ point. It shows the point's one-based filter number
 * and its filter-type name, and builds an item view model for the same point on first read. It
 * refreshes the type name when the point reports a FilterType change.
 */
using System;

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    public class EQSelPointViewModel : DataViewModelBase
    {
        //Constructor
        public EQSelPointViewModel(EQPointDataObj eqObject)
            : base(eqObject)
        {
        }


        //Property

        public EQPointDataObj DataObj
        {
            get { return _data as EQPointDataObj; }
        }

        public string FilterNoText
        {
            // Order counts from zero here, so Order 0 is shown as "1".
            get { return (DataObj.Order + 1).ToString(); }
        }

        public string FilterKindText
        {
            // FilterType is used directly as an index into the type-name table.
            get { return EQConst.tbTypeName[DataObj.FilterType]; }
        }

        public EQPointItemViewModel PointItemViewModel
        {
            get
            {
                if (_PointItemViewModel == null)
                {
                    _PointItemViewModel = new EQPointItemViewModel(DataObj);
                }
                return _PointItemViewModel;
            }
        }

        //Notify

        public
override
 void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
{
 try
 {
  base.DataModel_NotifyPropertyChanged(sender, e);
  if (e.PropertyName == "FilterType")
  {
   OnPropertyChanged("FilterKindText");
  }
 }
 catch (Exception ex)
 {
  LoggingHelper.ErrorLog(ex);
 }
}


//Func

protected
void
OnStartDragTimeout
(
object
sender,
EventArgs
e
)

{
 try
 {
  var timer = sender as DispatcherTimer;
  // Stopping the timer makes this tick run only once per start. If the sender is not a
  // DispatcherTimer, the cast gives null, and the exception that follows is logged.
  timer.Stop();

  var objDataType = DataObj.GetType();
  var tdData = new DataObject(objDataType, DataObj);
 }
 catch (Exception ex)
 {
  LoggingHelper.ErrorLog(ex);
 }
}


//Filed
protected Popup m_ppMessage;
private EQPointItemViewModel _PointItemViewModel;
    }
}
