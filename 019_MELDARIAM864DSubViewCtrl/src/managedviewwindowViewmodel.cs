using System;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.SubViewCtrl
{
    /// <summary>
    /// ManagedView の Window で表示するダイアログ
    /// 
    /// （ZoomViwerのような）
    /// </summary>
    public class ManagedViewWindowViewModel : SettingViewModelBase
    {
        /// <summary>
        /// ZoomViewer を収納するダイアログとして使うコンテナウィンドウの ViewModel クラス
        /// </summary>
        /// <param name="nViewKind">ManagedViewKind</param>
        /// <param name="vmContent">ZoomViewer を表示する SettingViewModel のサブクラスのインスタンス</param>
        public ManagedViewWindowViewModel(ManagedViewKind nViewKind, ISettingViewModel vmContent)
            : base(vmContent)
        {
            try
            {
                // ViewKind picks the ViewSettings.Instance entry that this window's size, position
                // and state are read from and written to.
                ViewKind = nViewKind;

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// 当該ビューの WindowSettings で取り扱う内容を表す ManagedViewKind 列挙型ﾌﾟﾛﾊﾟﾃｨ.
        /// </summary>
        private ManagedViewKind ViewKind
        {
            get;
            set;
        }

        /// <summary>
        /// マネージドビューの状態情報オブジェクト取得プロパティ.
        /// </summary>
        public ViewStateDataObj StateDataObj
        {
            // Looked up from ViewSettings.Instance on every read, not cached here.
            get { return ViewSettings.Instance.GetViewStateData(this.ViewKind); }
        }

        /// <summary>
        /// マネージドビューの相対矩形情報オブジェクト取得プロパティ.
        /// </summary>
        public ViewRectBoundsDataObj RectDataobj
        {
            get { return ViewSettings.Instance.GetViewRectData(this.ViewKind); }
        }
    }
}
