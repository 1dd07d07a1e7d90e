/*
 * Abstract disposable base for view models that report property changes. Dispose and the finalizer
 * both call OnDispose, which derived classes can override, and OnPropertyChanged raises
 * PropertyChanged for a given property name.
 */
using System;
using System.ComponentModel;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// 檢視模型基底物件 (Presentation Layer自訂物件)
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        #region Fields

        /// <summary>
        /// 是否Dispose
        /// </summary>
        protected bool _IsDisposed;

        #endregion

        #region Constructors

        /// <summary>
        /// 建構檢視模型
        /// </summary>
        protected ViewModelBase()
        {
            _IsDisposed = false;
        }

        /// <summary>
        /// 解構檢視模型
        /// </summary>
        ~ViewModelBase()
        {
            // Runs only if Dispose was never called, because Dispose suppresses finalization.
            OnDispose(true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            this.OnDispose(true);
            // Stops the finalizer from calling OnDispose again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 實際Dispose物件
        /// </summary>
        /// <param name="bDisposing">是否Dispose</param>
        protected virtual void OnDispose(bool bDisposing)
        {
            // Only the first call changes state; later calls find the flag already set.
            if (!_IsDisposed)
            {
                _IsDisposed = true;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// 屬性改變通知事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Protected Methods

        /// <summary>
        /// 屬性異動通知
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The event is null while no handler is attached, so nothing is raised then.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
