/*
 * User control whose constructor only calls InitializeComponent, so its content is defined by its
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// 個別設定画面ｺﾝﾄﾛｰﾙ
    /// </summary>
    public partial class SelectParamItemView : UserControl
    {
        public SelectParamItemView()
        {
            InitializeComponent();
        }
    }
}
