/*
 * Supplies the bindable data for the initial-operation guide. It gives a title string read from
 * resources, a splash image converted to a bitmap source on every read, and a button-visibility
 * flag that starts out true and raises change notification whenever it is set.
 */
using System;
using MELDARIA.M864D.Data.Properties;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MainWindowComponents
{
    /// <summary>
    /// 初期操作の案内表示のViewModelクラス
    /// </summary>
    public class InitialOperationViewModel : ViewModelBase
    {
        /// <summary>
        /// 初期操作情報ボタン表示非表示フラグ
        /// </summary>
        private bool _IsInitOpeBtnVisible;
        /// <summary>
        /// 初期操作情報のViewModelクラスコンストラクタ
        /// </summary>
        public InitialOperationViewModel()
        {
            try
            {
                // The value is assigned through the property rather than the field, so the change
                // notification is raised here too and the button is shown by default.
                IsInitOpeBtnVisible = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// タイトル文字列プロパティ
        /// </summary>
        public string ViewName
        {
            get { return Resources.INITIAL_OPE_TITLE; }
        }

        /// <summary>
        /// イメージプロパティ
        /// </summary>
        public System.Windows.Media.ImageSource ImgSource
        {
            get 
            {
                // A new bitmap source is built on each get, so every binding read converts the
                // resource again.
                return ImageHelper.ConvertToBitmapSource(Resources.M_864D_Splash);
            }
        }
        /// <summary>
        /// 初期操作情報ボタン表示非表示フラグプロパティ
        /// </summary>
        public bool IsInitOpeBtnVisible
        {
            get
            {
                return _IsInitOpeBtnVisible;
            }
            set
            {
                _IsInitOpeBtnVisible = value;
                OnPropertyChanged("IsInitOpeBtnVisible");
            }
        }
    }
}
