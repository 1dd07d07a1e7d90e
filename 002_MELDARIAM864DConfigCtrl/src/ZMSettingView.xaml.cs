/*
 * Code-behind for the ZM settings view; when the device is online, it disables the detail area and
 * shows the online-disabled message as a tooltip. Offline, nothing is changed, and no user-level
 * check is made here.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ZMSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ZMSettingView : UserControl
    {
        //--------- コンストラクタ ---------//

        public ZMSettingView()
        {
            InitializeComponent();

            // 一部の機能をオンラインモードの場合、実行させない
            if (DataDynamic.IsOnline)
            {
                // The online check runs once at construction, so going online later does not
                // disable a view that is already open.
                this.m_detailview.IsEnabled = false;

                // ツールチップ
                ToolTip tip = new ToolTip();
                tip.Content = MELDARIA.M864D.Data.Properties.Resources.MES_ONLINE_DISABLE;
                this.ToolTip = tip;
            }
        }
    }
}
