using System.Windows;
using System.Windows.Controls;
using System;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// 機能メニューボタン各アイテムのViewModel
    /// </summary>
    public class FunctionMenuBtnItemViewModel : MenuItemViewModel
    {
        #region コンストラクタ
        /// <summary>
        /// 種別を基準にコンストラクタ
        /// </summary>
        public FunctionMenuBtnItemViewModel(ContactFunction nFunction)
             : base((Int32)nFunction, ContactTerminalDataObjBase.GetContactFunctionItemString(nFunction), null)
        {
            // 代入
            Function = nFunction;
        }

        public FunctionMenuBtnItemViewModel(ContactFunction nFunction, bool bEnable)
            : this(nFunction)
        {
            // Runs after this(nFunction), so Function and the base item are already set.
            this.IsEnabled = bEnable;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 端子機能
        /// </summary>
        public ContactFunction Function
        {
            get;
            private set;
        }

        /// <summary>
        /// ContactFunction→実値に変換したインデックス
        /// </summary>
        public int ItemIndex
        {
            get
            {
                if (Function >= ContactFunction.OF_Break)
                {
                    // Output functions from OF_Break on count again from 0: OF_Break
                    // gives 0, and a member one above it gives 1. Earlier functions use their own
                    // value.
                    return Convert.ToInt32(Function) - (int)ContactFunction.OF_Break;
                }
                return Convert.ToInt32(Function);
            }
        }

        #endregion
    }
}
