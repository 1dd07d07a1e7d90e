using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// CmdParameterItemView.xaml の相互作用ロジック
    /// </summary>
    public partial class CmdParameterItemView : UserControl
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CmdParameterItemView()
        {
            // 初期化
            InitializeComponent();
        }

        #endregion

    }
}
