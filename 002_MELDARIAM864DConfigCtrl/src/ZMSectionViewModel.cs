/*
 * Wraps a ZMDataObj for binding. It forwards model change notifications through the base class,
 * and when FilterType changes it also raises a change for FilterKindText so views re-read that
 * text.
 */
using System;
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
	/// <summary>
	/// ZMSectionViewModel の概要の説明です
	/// </summary>
	public class ZMSectionViewModel : DataViewModelBase
	{
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
		public ZMSectionViewModel(ZMDataObj objData) : base(objData){
		}
        #endregion

        #region DataViewModelBase オーバーライドメソッド
        /// <summary>
        /// Modelの変化通知メソッド
        /// </summary>
        /// <param name="sender">イベントの発信者</param>
        /// <param name="e">PropertyChanged値</param>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Exceptions from the base handler or from raising notifications are logged and not
            // rethrown, so one failing listener does not stop the model's own notification.
            try {
                base.DataModel_NotifyPropertyChanged(sender, e);

                // Only FilterType triggers an extra notification; every other property name is
                // handled by the base class alone.
                switch (e.PropertyName) {
                    case "FilterType":                              
                        OnPropertyChanged("FilterKindText");        	
                        break;
                }
            }
            catch (Exception ex) {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// このViewModelが担当しているデータオブジェクトを取得します
        /// </summary>
        public ZMDataObj DataObj
        {
            get { return _data as ZMDataObj; }
        }

        public string ZMTypeText {
            get { return String.Empty; }
        }
        #endregion
	}
}
