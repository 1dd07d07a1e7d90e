/*
 * Wraps one external command parameter data object for a list. It exposes the parameter's number
 * and name, with fallbacks when the object is absent, and places it in a grid of 20 rows per
 * column derived from the parameter number.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using Microsoft.Win32;
using Microsoft.VisualBasic.FileIO;

using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace MELDARIA.M864D.ConfigCtrl
{
    public class ParamListItemViewModel : DataViewModelBase
    {
        public ParamListItemViewModel(ExtCmdParamDataObj objData)
            : base(objData)
        {
        }

        public ExtCmdParamDataObj DataObj
        {
            // This is null when the wrapped data is not an ExtCmdParamDataObj, and the getters
            // below treat that case as an absent parameter.
            get { return _data as ExtCmdParamDataObj; }
        }

        public int ParamNo
        {
            get
            {
                if (DataObj == null) return 0;

                return DataObj.ParamNo;
            }
        }
        public string NameText
        {
            get
            {
                if (DataObj == null) return "None";

                return DataObj.NameText;
            }
        }
        public int Col
        {
            get
            {
                // Number 0, which includes a missing object, maps to column 0.
                if (ParamNo == 0) return 0;

                // Twenty parameters per column, zero-based: numbers 1 to 20 give column 0, and
                // ParamNo 45 gives 44 / 20 = 2.
                return (ParamNo - 1) / 20;
            }
        }
        public int Row
        {
            get
            {
                if (ParamNo == 0) return 0;

                // Rows run from 1 to 20 within each column; ParamNo 45 gives 44 % 20 + 1 = 5, and
                // number 0 gives row 0.
                return (ParamNo - 1) % 20 + 1;
            }
        }
    }
}
