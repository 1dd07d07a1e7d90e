using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls.Ribbon;
using MELDARIA.M864D.Data.Properties;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MainWindowComponents
{
    /// <summary>
    /// MenuView.xaml の相互作用ロジック
    /// </summary>
    public partial class MenuView : UserControl
    {
        /// <summary>
        /// メニュー表示ビュークラスコンストラクタ
        /// </summary>
        public MenuView()
        {
            try
            {
                InitializeComponent();

                //リソースメニュー文字列設定
                this.m_amFileNew.Header = Resources.MENU_FILE_NEW;
                this.m_amFileOpen.Header = Resources.MENU_FILE_OPEN;
                this.m_amFileSave.Header = Resources.MENU_FILE_SAVE;
                this.m_amSaveAs.Header = Resources.MENU_FILE_SAVEAS;
                this.m_amFileClose.Header = Resources.MENU_FILE_CLOSE;
                this.m_btnVersion.Header = Resources.MENU_APP_VERSION;
                this.m_amExit.Header = Resources.MENU_APP_EXIT;
                this.m_tabHome.Header = Resources.HOME_TAB;
                this.Group_Save.Header = Resources.HOME_FILE;
                this.m_btnSave.Label = Resources.HOME_FILE_SAVE;
                this.Group_Edit.Header = Resources.HOME_EDIT;
                this.m_btnCopy.Label = Resources.HOME_EDIT_COPY;
                this.m_btnPaste.Label = Resources.HOME_EDIT_PASTE;
                this.m_btnClear.Label = Resources.HOME_EDIT_CLEAR;
                this.m_btnProtect.Label = Resources.HOME_EDIT_PROTECT;
                this.m_tabNetwork.Header = Resources.NETWORK_TAB;
                this.Group_Connect.Header = Resources.NETWORK_NETWORK;
                this.m_btnConnect.Label = Resources.NETWORK_CONNECT;
                this.m_btnDisconnect.Label = Resources.NETWORK_DISCONNECT;
                this.Group_ConnectSetting.Header = Resources.NETWORK_SETTING;
                this.m_btnNetworkSetting.Label = Resources.NETWORK_CONNECTIONSETTING;
                this.Group_ConnectOption.Header = Resources.NETWORK_OPTION;
                this.m_btnAutoConnect.Label = Resources.NETWORK_AUTOCONNECT;
                this.m_tabRemote.Header = Resources.REMOTE_TAB;
                this.Group_Contact.Header = Resources.REMOTE_CONTACT;
                this.m_btnContactInput.Label = Resources.REMOTE_CONTACT_INPUT;
                this.m_btnContactOutput.Label = Resources.REMOTE_CONTACT_OUTPUT;
                this.Group_Remote.Header = Resources.REMOTE_ZM;
                this.m_btnRemoteSetting.Label = Resources.REMOTE_ZM_SETTING;
                this.Group_ExtRemote.Header = Resources.REMOTE_EXT;
                this.m_btnPortSetting.Label = Resources.REMOTE_EXT_PORT;
                this.m_btnExtRemoteSetting.Label = Resources.REMOTE_EXT_SETTING;
                this.m_tabConfig.Header = Resources.CONFIG_TAB;
                this.Group_Unit.Header = Resources.CONFIG_UNIT;
                this.m_btnUnit.Label = Resources.CONFIG_UNIT_NAME;
                this.m_btnFader.Label = Resources.CONFIG_UNIT_FADER;
                this.m_btnLock.Label = Resources.CONFIG_UNIT_LOCK;
                this.m_btnPreset.Label = Resources.CONFIG_PRESET_SETTING;
                this.m_tabOption.Header = Resources.OPTION_TAB;
                this.Group_Option.Header = Resources.OPTION_SETTING;
                this.m_btnChangeSafe.Label = Resources.OPTION_CHANGESAFE;
                this.m_btnSecurity.Label = Resources.OPTION_SECURITYSETTING;
                this.m_btnMaintenance.Label = Resources.OPTION_MAINTENANCE;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // The exception is logged and then rethrown, so a missing resource or a failed
                // InitializeComponent still stops the view from being built.
                throw ex;
            }
        }

        /// <summary>
        /// RibbonサイズChangedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント元</param>
        /// <param name="e">イベント引数</param>
        private void RibbonSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Ribbon ribbon = sender as Ribbon;
            if (ribbon != null)
            {
                // Whenever the ribbon's size changes, it is forced back to expanded, so the ribbon
                // cannot stay minimized.
                ribbon.IsMinimized = false;
            }
            e.Handled = true;
        }

        /// <summary>
        /// RibbonのContextMenuOpeningイベントハンドラ、
        /// Altキー押下時にクイックアクセスツールバーのメニューが開くのを抑止する。
        /// </summary>
        /// <param name="sender">イベント元</param>
        /// <param name="e">イベント引数</param>
        private void Ribbon_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Every context menu on the ribbon is suppressed, including the quick access toolbar
            // menu that Alt would open.
            e.Handled = true;
        }
    }
}
