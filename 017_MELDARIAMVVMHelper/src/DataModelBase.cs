using System;
using System.Windows;
using System.ComponentModel;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// 資料模型基底物件 (Data Access Layer自訂物件)
    /// </summary>
    [Serializable]
    public abstract class DataModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// 屬性改變通知事件
        /// </summary>
        [field:NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 屬性異動通知
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnNotifyPropertyChanged(string propertyName)
        {
            // The event field is not serialized, so it is null after deserialization and before
            // any screen subscribes. Raising it then would throw.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
