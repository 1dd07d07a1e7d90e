/*
 * A user control that is its own data source and offers its XAML a fixed list of item labels
 * numbered 1 to 20.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using MELDARIA.M864D.Data;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.PartsCtrl.Properties;

namespace MELDARIA.M864D.ConfigCtrl
{
    #region CmdParameterItemLabelView

    /// <summary>
    /// CmdParameterItemLabelView.xaml の相互作用ロジック
    /// </summary>
    public partial class CmdParameterItemLabelView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CmdParameterItemLabelView()
        {
            InitializeComponent();

            // With the DataContext set to the control itself, the XAML binds straight to DataItems
            // and needs no separate view model.
            this.DataContext = this;
        }

        #region プロパティ

        /// <summary>
        /// アイテムラベル　データソース
        /// </summary>
        public int[] DataItems
        {
            get
            {
                // Each read builds a new array. Slot 0 holds 1 and slot 19 holds 20, so the labels
                // run from 1 to 20 rather than 0 to 19.
                int[] arrItems = new int[20];
                for (int index = 0; index < arrItems.Length; index++)
                {
                    arrItems[index] = index + 1;
                }
                return arrItems;
            }
        }

        #endregion
    }

    #endregion
}
