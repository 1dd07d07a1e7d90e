/*
 * User control whose constructor builds its XAML-defined layout and then sets the captions of its
 * three buttons (new, open, connect) from resource strings; it has no other behavior.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.MainWindowComponents;
using MELDARIA.M864D.Data.Properties;

namespace MELDARIA.M864D.MainWindowComponents
{
    /// <summary>
    /// Function: 初期操作画面 Viewクラス
    /// Notes   :
    /// History : 2012/06/27 新規作成
    /// Notes   :
    /// </summary>
    public partial class InitialOperationView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InitialOperationView()
        {
            // Must run first, because it creates m_btnNew, m_btnOpen and m_btnConnect from the
            // XAML; setting Content before it would use fields that are still null.
            InitializeComponent();

            // View初期化の際は各ボタン表示する表示文言を通常の文字列ではなく
            // リソースから取得する

            // 新規ボタン「新しくはじめる」
            m_btnNew.Content = MELDARIA.M864D.Data.Properties.Resources.INITIAL_OPE_NEW;

            // 開くボタン「以前の作業を開く」
            m_btnOpen.Content = MELDARIA.M864D.Data.Properties.Resources.INITIAL_OPE_OPEN;

            // 接続ボタン「ツールに接続してはじめる」
            m_btnConnect.Content = MELDARIA.M864D.Data.Properties.Resources.INITIAL_OPE_CONNECT;
        }


    }
}
