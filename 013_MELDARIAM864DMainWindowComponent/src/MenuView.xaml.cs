/*
 * Code-behind for the menu ribbon. After the XAML tree is built, the constructor fills every menu,
 * tab, group and button caption from the localized resource strings, so the text shown comes from
 * the resources and not from the markup. Two ribbon event handlers keep the ribbon expanded on
 * every size change and stop its context menu from opening. Any failure during construction is
 * logged and rethrown, so the control is never created half-labelled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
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
                // This must run before the assignments below, because the named elements it
                // creates are null until then.
                InitializeComponent();

                //リソースメニュー文字列設定
                this.m_amFileNew.Header = Data.Properties.Resources.MENU_FILE_NEW;
                // Application-menu entries, tabs and groups are captioned through Header, while
                // the ribbon buttons further down are captioned through Label.
                this.m_amFileOpen.Header = Data.Properties.Resources.MENU_FILE_OPEN;
                this.m_amFileSave.Header = Data.Properties.Resources.MENU_FILE_SAVE;
                this.m_amSaveAs.Header = Data.Properties.Resources.MENU_FILE_SAVEAS;
                this.m_amFileClose.Header = Data.Properties.Resources.MENU_FILE_CLOSE;
                this.m_btnVersion.Header = Data.Properties.Resources.MENU_APP_VERSION;
                this.m_amExit.Header = Data.Properties.Resources.MENU_APP_EXIT;
                // From here each tab is captioned first, followed by its groups and the buttons
                // inside them.
                this.m_tabHome.Header = Data.Properties.Resources.HOME_TAB;
                this.Group_Save.Header = Data.Properties.Resources.HOME_FILE;
                this.m_btnSave.Label = Data.Properties.Resources.HOME_FILE_SAVE;
                this.Group_Edit.Header = Data.Properties.Resources.HOME_EDIT;
                this.m_btnCopy.Label = Data.Properties.Resources.HOME_EDIT_COPY;
                this.m_btnPaste.Label = Data.Properties.Resources.HOME_EDIT_PASTE;
                this.m_btnClear.Label = Data.Properties.Resources.HOME_EDIT_CLEAR;
                this.m_btnProtect.Label = Data.Properties.Resources.HOME_EDIT_PROTECT;
                this.m_tabNetwork.Header = Data.Properties.Resources.NETWORK_TAB;
                this.Group_Connect.Header = Data.Properties.Resources.NETWORK_NETWORK;
                this.m_btnConnect.Label = Data.Properties.Resources.NETWORK_CONNECT;
                this.m_btnDisconnect.Label = Data.Properties.Resources.NETWORK_DISCONNECT;
                this.Group_ConnectSetting.Header = Data.Properties.Resources.NETWORK_SETTING;
                this.m_btnNetworkSetting.Label = Data.Properties.Resources.NETWORK_CONNECTIONSETTING;
                this.Group_ConnectOption.Header = Data.Properties.Resources.NETWORK_OPTION;
                this.m_btnAutoConnect.Label = Data.Properties.Resources.NETWORK_AUTOCONNECT;
                this.m_tabRemote.Header = Data.Properties.Resources.REMOTE_TAB;
                this.Group_Contact.Header = Data.Properties.Resources.REMOTE_CONTACT;
                this.m_btnContactInput.Label = Data.Properties.Resources.REMOTE_CONTACT_INPUT;
                this.m_btnContactOutput.Label = Data.Properties.Resources.REMOTE_CONTACT_OUTPUT;
                this.Group_Remote.Header = Data.Properties.Resources.REMOTE_ZM;
                this.m_btnRemoteSetting.Label = Data.Properties.Resources.REMOTE_ZM_SETTING;
                this.Group_ExtRemote.Header = Data.Properties.Resources.REMOTE_EXT;
                this.m_btnPortSetting.Label = Data.Properties.Resources.REMOTE_EXT_PORT;
                this.m_btnExtRemoteSetting.Label = Data.Properties.Resources.REMOTE_EXT_SETTING;
                this.m_tabConfig.Header = Data.Properties.Resources.CONFIG_TAB;
                this.Group_Unit.Header = Data.Properties.Resources.CONFIG_UNIT;
                this.m_btnUnit.Label = Data.Properties.Resources.CONFIG_UNIT_NAME;
                this.m_btnFader.Label = Data.Properties.Resources.CONFIG_UNIT_FADER;
                this.m_btnLock.Label = Data.Properties.Resources.CONFIG_UNIT_LOCK;
                this.m_btnPreset.Label = Data.Properties.Resources.CONFIG_PRESET_SETTING;
                this.m_tabOption.Header = Data.Properties.Resources.OPTION_TAB;
                this.Group_Option.Header = Data.Properties.Resources.OPTION_SETTING;
                this.m_btnChangeSafe.Label = Data.Properties.Resources.OPTION_CHANGESAFE;
                this.m_btnSecurity.Label = Data.Properties.Resources.OPTION_SECURITYSETTING;
                this.m_btnMaintenance.Label = Data.Properties.Resources.OPTION_MAINTENANCE;
            }
            catch (Exception ex)
            {
                // The exception is logged first and then rethrown, so the failure is recorded and
                // the caller still sees construction fail.
                LoggingHelper.ErrorLog(ex);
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
            // The sender is cast with as, so a sender that is not a Ribbon is skipped instead of
            // throwing.
            Ribbon ribbon = sender as Ribbon;
            if (ribbon != null)
            {
                // IsMinimized is reset on every size change, so any change of size, including one
                // that follows minimizing, leaves the ribbon expanded.
                ribbon.IsMinimized = false;
            }
            // The event is marked handled whether or not the sender was a Ribbon.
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
            // Every ContextMenuOpening is handled unconditionally, so no context menu opens from
            // the ribbon by any route, not only in the Alt key case.
            e.Handled = true;
        }
    }
}
