using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ZMSectionView.xaml の相互作用ロジック
    /// </summary>
    public partial class ZMSectionView : UserControl
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ZMSectionView()
        {
            // 初期化
            InitializeComponent();
        }

        #endregion

    }
}
