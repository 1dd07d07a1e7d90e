/*
 * View model for one channel's ARC box. It wraps an ARCDataObj, builds a graph view model from
 * that object's channel data, and exposes the grouping number and its color. When the data object
 * reports a GroupingNo change, the handler also raises GroupingBrush so that bound colors follow.
 * IsSafeTarget is read from the channel data.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;
using System.Windows.Media;
using MELDARIA.M864D.EQCtrl;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ビュー モデルクラス
    /// </summary>
    public class ARCBoxViewModel : BoxViewModelBase
    {
        /// <summary>
        /// ARC BOXグラフビュー モデルクラスのコンストラクタ
        /// </summary>
        public ARCBoxViewModel(ARCDataObj objData, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData)
        {
            try
            {
                // The graph view model is built once here from the channel data and the shared
                // line info; a failure is logged and rethrown, so no box is kept without its
                // graph.
                _BoxWndViewModel = new EQBoxWndViewModel(objData.ChnlDataObj, objGraphLineInfo);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        public override string ViewName { get { return "ARC"; } }
        /// <summary>
        /// グラフビューモデル
        /// </summary>
        public EQBoxWndViewModel BoxWndViewModel { get { return _BoxWndViewModel; } }
        private EQBoxWndViewModel _BoxWndViewModel;
        /// <summary>
        /// グルーピング番号
        /// </summary>
        public int GroupingNo
        {
            get { return (this._data as ARCDataObj).GroupingNo; }
            set { (this._data as ARCDataObj).GroupingNo = value; }
        }

        /// <summary>
        /// グルーピング用の色情報
        /// </summary>
        public Brush GroupingBrush
        {
            get
            {
                // The brush is derived each time it is read, so it depends on GroupingBrush being
                // raised again whenever GroupingNo changes.
                return ColorAttribute.GetGroupColorAttribute(GroupingNo);
            }
        }

        public override bool IsSafeTarget
        {
            get
            {
                ARCDataObj dataObj = this._data as ARCDataObj;
                // The as-cast yields null when _data is not an ARCDataObj, and in that case the
                // box is reported as not a safe target.
                return (dataObj != null ? dataObj.ChnlDataObj.IsSafeTarget : false);
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                if (e.PropertyName == "GroupingNo")
                {
                    OnPropertyChanged("GroupingBrush");
                }
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
