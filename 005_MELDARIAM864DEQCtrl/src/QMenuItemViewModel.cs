/*
 * A popup menu item view model for a Q choice that passes its index and header to the base, with
 * null as the third argument and 12 as the last.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    public class QMenuItemViewModel : PopupMenuItemViewModel
    {
        #region 생성자 / 소멸자

        /// <summary>
        /// QMenuItemViewModel 클래스 생성자
        /// </summary>
        /// <param name="sHeader"></param>
        /// <param name="nQIndex"></param>
        public QMenuItemViewModel(string sHeader, Int32 nQIndex) : base(nQIndex, sHeader, null, 12)
        {
        }

        #endregion
    }
}
