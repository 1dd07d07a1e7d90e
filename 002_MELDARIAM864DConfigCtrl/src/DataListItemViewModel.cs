/*
 * Exposes an ExtCmdDataObj's command number and name for one list item, and maps the 1-based CmdNo
 * onto a grid with 16 rows per column.
 */
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    public class DataListItemViewModel : DataViewModelBase
    {
        #region Constructor/Destructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">対象とするDataObj</param>
        public DataListItemViewModel(ExtCmdDataObj objData)
            : base(objData)
        {
        }

        #endregion

        public ExtCmdDataObj DataObj { get { return _data as ExtCmdDataObj; } }

        public int CmdNo { get { return DataObj.CmdNo; } }

        public string NameText { get { return DataObj.NameText; } }

        /// <summary>
        /// The column is the zero-based command number divided by 16, so CmdNo 17 gives (17 - 1) /
        /// 16 = 1.
        /// </summary>
        public int Col { get { return (CmdNo - 1) / 16; } }

        /// <summary>
        /// The row is the remainder, so CmdNo 17 lands at row 0 of column 1, and CmdNo 16 lands at
        /// row 15 of column 0.
        /// </summary>
        public int Row { get { return (CmdNo - 1) % 16; } }
    }
}
