using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// 錯誤檢查付き檢視模型基底物件
    /// </summary>
    public abstract class ErrorCheckDataViewModelBase : DataViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// 屬性名ごとの錯誤訊息
        /// </summary>
        private Dictionary<string, string> _errors = new Dictionary<string, string>();

        protected ErrorCheckDataViewModelBase(DataModelBase objData)
            : base(objData)
        {
        }

        /// <summary>
        /// 全錯誤訊息
        /// </summary>
        public string Error
        {
            get
            {
                StringBuilder stb = new StringBuilder();
                foreach (string strMessage in _errors.Values)
                {
                    stb.AppendLine(strMessage);
                }
                // Each message goes on its own line. With no errors the result is an empty string.
                return stb.ToString();
            }
        }

        /// <summary>
        /// 指定屬性の錯誤訊息
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // The result is null when the property has no entry, which IDataErrorInfo treats
                // as no error.
                string strError = null;
                _errors.TryGetValue(columnName, out strError);
                return strError;
            }
        }

        /// <summary>
        /// 錯誤有無
        /// </summary>
        public bool HasError
        {
            get { return _errors.Count != 0; }
        }

        protected void SetError(string propertyName, string errorMessage)
        {
            // This replaces any existing message. An empty message still counts toward HasError.
            _errors[propertyName] = errorMessage;
            OnPropertyChanged("HasError");
        }

        protected void ClearError(string propertyName)
        {
            // HasError is raised only if an entry was actually removed.
            if (_errors.Remove(propertyName))
            {
                OnPropertyChanged("HasError");
            }
        }
    }
}
