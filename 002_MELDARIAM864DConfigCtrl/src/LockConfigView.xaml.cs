/*
 * Security settings view that fills its eleven label texts from localized resources and then, once
 * at construction, decides whether its grid may be edited. While online, the grid is disabled with
 * an online tooltip. Otherwise it is disabled, with a settings tooltip, when user levels are on
 * and the config security level is above the logged-on user's level.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    ///  セキュリティ設定画面
    /// </summary>
    public partial class LockConfigView : UserControl
    {
        public LockConfigView()
        {
            InitializeComponent();

            // リソース翻訳 
            m_txtPresetLoad.Text = Properties.Resources.LOCK_PRESETLOAD;
            m_txtPresetStore.Text = Properties.Resources.LOCK_PRESETSTORE;
            m_txtLowCut.Text = Properties.Resources.LOCK_LOWCUT;
            m_txtFBS.Text = Properties.Resources.LOCK_FBS;
            m_txtMono.Text = Properties.Resources.LOCK_MONO;
            m_txtTone.Text = Properties.Resources.LOCK_TONE;
            m_txtGainTrim.Text = Properties.Resources.LOCK_GAINTRIM;
            m_txtARC.Text = Properties.Resources.LOCK_ARC;
            m_txtRecOut.Text = Properties.Resources.LOCK_RECOUT;
            m_txtAssign.Text = Properties.Resources.LOCK_ASSIGN;
            m_txtFader.Text = Properties.Resources.LOCK_FADER;

            //ｵﾝﾗｲﾝ中の設定不可設定
            if (MELDARIA.M864D.Data.DataDynamic.IsOnline)
            {//ｵﾝﾗｲﾝ中
                // The online case takes precedence, so the security-level test is not evaluated
                // while online; both checks run only when the view is built.
                m_grid.IsEnabled = false;
                m_grid.ToolTip = MELDARIA.M864D.Data.Properties.Resources.MES_ONLINE_DISABLE;
            }
                //ﾛｸﾞｵﾝﾚﾍﾞﾙによる設定不可
            else if (M864D.Data.DataStatic.Instance.IsUserLevelOn() &&
            M864D.Data.DataStatic.Instance.GetSecurityLevel(M864D.Data.SecurityTarget.Config) > M864D.Data.DataDynamic.UserLogonLevel)
            {//ｾｷｭﾘﾃﾗﾚﾍﾞﾙが設定要求以上
                // For example, a required config level of 3 with logon level 2 disables the grid,
                // while equal levels leave it enabled; CanOKExecute in the name settings view
                // model uses the same test.
                m_grid.IsEnabled = false;
                m_grid.ToolTip = MELDARIA.M864D.Data.Properties.Resources.MES_SETTING_DISABLE;
            }

        }
    }
}
