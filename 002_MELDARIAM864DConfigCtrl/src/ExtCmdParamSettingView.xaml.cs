using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ExtCmdParamSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ExtCmdParamSettingView : UserControl
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExtCmdParamSettingView()
        {
            // 初期化
            InitializeComponent();
        }

        #endregion

    }
}
