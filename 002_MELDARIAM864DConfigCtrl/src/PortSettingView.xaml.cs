/*
 * Code-behind for the port setting control. It fills the port title and range texts from resources
 * and locks the value field with an explanatory tooltip when DataDynamic.IsOnline is true. Once
 * the control is loaded, it focuses that field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.ConfigCtrl.Properties;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// PortSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class PortSettingView : UserControl
    {
        #region コンストラクタ

        public PortSettingView()
        {
            InitializeComponent();

            // 制御
            //  説明のタイトルを変えると下の説明文の範囲も変えないといけないので
            //  ここで設定する。（ハードコーディング値を利用してポートNoの表記を
            //  より詳細にしたかったので）
            m_txtExtPort.Text = Properties.Resources.PORT_EXT_TITLE;
            m_txtExtRange.Text = Properties.Resources.PORT_EXT_RANGE;
            m_txtMeterPort.Text = Properties.Resources.PORT_METER_TITLE;
            m_txtMeterRange.Text = Properties.Resources.PORT_METER_RANGE;
            
            // オンライン編集不許可の場合
            if (DataDynamic.IsOnline)
            {
                // 入力を受け付けない
                m_txtValue.IsEnabled = false;

                // 入力を受け付けないことの意図を表示
                System.Windows.Controls.ToolTip ttpOnlineDisa = new ToolTip();
                // IsOnline is read only here at construction; a later change does not lock or
                // unlock the field.
                ttpOnlineDisa.Content = Data.Properties.Resources.MES_ONLINE_DISABLE;
                this.ToolTip = ttpOnlineDisa;
            }

            Loaded += PortSettingView_Loaded;
        }

        /// <summary>
        /// ロード時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PortSettingView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // 入力欄をフォーカス
                m_txtValue.SelectAll();
                // Focus is set on Loaded because the field can take keyboard focus only once it is
                // in the visual tree; SelectAll first lets typing replace the current value.
                m_txtValue.Focus();
            }
            catch (Exception exp)
            {
                WPFHelper.LoggingHelper.ErrorLog(exp);
            }
            return;
        }
        #endregion
    }
}
