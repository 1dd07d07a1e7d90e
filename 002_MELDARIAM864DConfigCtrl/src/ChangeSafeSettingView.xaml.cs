/*
 * Sets the localized headers of the safe-parameter and memory group boxes once the XAML is loaded,
 * then puts an explanatory tooltip on the whole control when the device is online, or when user
 * levels are on and the ChangeSafe security level is above the logged-on level.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl {

    /// <summary>
    /// ChangeSafeSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ChangeSafeSettingView : UserControl
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public ChangeSafeSettingView() {
            InitializeComponent();

            // Header設定 
            m_grpSafe.Header = Properties.Resources.CHANGESAFE_SAFEPARAMETERSETTING;
            m_grpMemory.Header = Properties.Resources.CHANGESAFE_MEMORYSETTING;

            // オンラインの場合パネル全体を操作不可にする
            if (DataDynamic.IsOnline)
            {
                // オンラインになっています
                this.ToolTip = new ToolTip { Content = Data.Properties.Resources.MES_ONLINE_DISABLE };
            }
            else
            {
                // ユーザーレベルの判定 
                if (DataStatic.Instance.IsUserLevelOn() && (DataStatic.Instance.GetSecurityLevel(SecurityTarget.ChangeSafe) > DataDynamic.UserLogonLevel))
                {
                    // The user-level check is reached only when offline. A ChangeSafe level of
                    // High against a logon level of Low gets this tooltip, while equal levels get
                    // none.
                    this.ToolTip = new ToolTip { Content = Data.Properties.Resources.MES_SETTING_DISABLE };
                }
            }
        }
    }
}
