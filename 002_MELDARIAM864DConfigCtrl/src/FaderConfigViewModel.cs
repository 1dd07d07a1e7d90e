/*
 * Exposes a FaderConfigDataObj's config-bypass flag to the view, both as a bool passed straight to
 * the data object and as an Enable or Disable label. The label has no storage of its own; it is
 * refreshed when the data object reports IsConfigBypass through the overridden
 * DataModel_NotifyPropertyChanged.
 */
using System;
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// フェーダーコンフィグ設定のViewModel
    /// </summary>
    public class FaderConfigViewModel : DataViewModelBase
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData"></param>
        public FaderConfigViewModel(FaderConfigDataObj objData)
            : base(objData)
        { }
        #endregion

        #region プロパティ
        /// <summary>
        /// データオブジェクト
        /// </summary>
        public FaderConfigDataObj DataObj
        {
            get
            {
                // Returns null when the base data is not a FaderConfigDataObj, in which case
                // IsConfigBypass throws.
                return _data as FaderConfigDataObj;
            }
        }

        /// <summary>
        /// コンフィグバイパス
        /// </summary>
        public bool IsConfigBypass
        {
            get
            {
                return DataObj.IsConfigBypass;
            }
            // The setter raises no notification itself; the label follows only if the data object
            // reports the change.
            set
            {
                DataObj.IsConfigBypass = value;
            }
        }

        /// <summary>
        /// コンフィグバイパスの表示文字列
        /// </summary>
        public string IsConfigBypassText
        {
            get
            {
                if (IsConfigBypass)
                {
                    return "Enable";
                }
                return "Disable";
            }
        }
        #endregion

        #region データ更新イベント
        /// <summary>
        /// データ更新のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender,
                                                            PropertyChangedEventArgs e)
        {
            // Base handling runs first; any exception from either step is logged and not rethrown.
            try
            {
                // 上位
                base.DataModel_NotifyPropertyChanged(sender, e);

                // バイパス変更時は表示文字列を更新
                if (e.PropertyName == "IsConfigBypass")
                {
                    OnPropertyChanged("IsConfigBypassText");
                }
            }
            catch (Exception exp)
            {
                WPFHelper.LoggingHelper.ErrorLog(exp);
            }
        }
        #endregion
    }
}
