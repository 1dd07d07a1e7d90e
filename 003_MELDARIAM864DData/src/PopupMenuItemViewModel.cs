/*
 * Menu item placed in a grid of columns with TurnCount rows each. Col is Index / TurnCount and Row
 * is Index % TurnCount, so Index 7 with TurnCount 3 sits in column 2, row 1.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// MainWindowのMenu関連のViewModelクラス
    /// </summary>
    public class PopupMenuItemViewModel : MenuItemViewModel
    {
        /// <summary>
        /// PopupMenuItemViewModelクラスのインスタンスを生成します
        /// </summary>
        /// <param name="nIndex">Key</param>
        /// <param name="strHeader">ヘッダー名</param>
        /// <param name="Cmd">実行するコマンド</param>
        public PopupMenuItemViewModel(Int32 nIndex, String strHeader, ICommand Cmd, Int32 nTurnCount)
            : base(nIndex, strHeader, Cmd)
        {
            try
            {
                // A TurnCount of 0 is accepted here, but reading Col or Row then throws
                // DivideByZeroException.
                this.TurnCount = nTurnCount;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// カラムの最大値（１列あたりのインデックス値）
        /// </summary>
        public Int32 TurnCount { get; private set; }

        /// <summary>
        /// 起算インデックス値を元にCol位置を算出する
        /// </summary>
        public Int32 Col { get { return this.Index / TurnCount; } }

        /// <summary>
        /// 起算インデックス値を元にRow位置を算出する
        /// </summary>
        public Int32 Row { get { return this.Index % TurnCount; } }
    }
}
