using System;
using System.ComponentModel;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// 資料模型を表示する検視模型基底物件
    /// 資料模型の屬性改變通知を受けて同名の屬性改變を通知する
    /// </summary>
    public abstract class DataViewModelBase : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// 資料模型
        /// </summary>
        protected DataModelBase _data;

        #endregion

        #region Constructors

        /// <summary>
        /// 建構檢視模型
        /// </summary>
        /// <param name="objData">資料模型</param>
        protected DataViewModelBase(DataModelBase objData)
        {
            // Null data is allowed. There is then no subscription, and derived DataObj getters
            // return null.
            _data = objData;
            if (_data != null)
            {
                _data.PropertyChanged += DataModel_NotifyPropertyChanged;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// 資料模型の屬性改變通知
        /// </summary>
        public virtual void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The name is relayed unchanged, so view-model properties must use the same names as
            // the data model to update the view.
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// 實際Dispose物件
        /// </summary>
        protected override void OnDispose(bool bDisposing)
        {
            // The subscription is removed whether or not bDisposing is set, and only on the first
            // dispose.
            if (!_IsDisposed && _data != null)
            {
                _data.PropertyChanged -= DataModel_NotifyPropertyChanged;
            }
            base.OnDispose(bDisposing);
        }

        #endregion
    }
}
