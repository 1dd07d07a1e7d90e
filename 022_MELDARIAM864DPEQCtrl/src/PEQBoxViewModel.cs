using System;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.PEQCtrl
{
    /// <summary>
    /// PEQ BOX（小さな特性グラフとグルーピング色）
    /// </summary>
    public class PEQBoxViewModel : BoxViewModelBase
    {
        private EQBoxWndViewModel _BoxWndViewModel;

        public PEQBoxViewModel(PEQChnlDataObj objData, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData)
        {
            try
            {
                // Built eagerly here, whereas ToneBoxViewModel builds its graph view model on
                // first access.
                _BoxWndViewModel = new EQBoxWndViewModel(objData, objGraphLineInfo);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private PEQChnlDataObj DataObj { get { return _data as PEQChnlDataObj; } }

        public override string ViewName { get { return "PEQ"; } }

        public EQBoxWndViewModel BoxWndViewModel { get { return _BoxWndViewModel; } }

        public int GroupingNo
        {
            get { return DataObj.GroupingNo; }
            // Writes go straight to the data model. GroupingBrush updates only when the model
            // reports that GroupingNo changed.
            set { DataObj.GroupingNo = value; }
        }

        public Brush GroupingBrush
        {
            get { return ColorAttribute.GetGroupColorAttribute(GroupingNo); }
        }

        public override bool IsSafeTarget
        {
            get { return DataObj.IsSafeTarget; }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // GroupingBrush is derived from GroupingNo, so the change is forwarded to keep the
                // bound colour current.
                if (e.PropertyName == "GroupingNo")
                {
                    OnPropertyChanged("GroupingBrush");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
