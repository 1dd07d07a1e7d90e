/*
 * Builds a list of menu controls for picking an EQ point's filter kind, with one MenuItem per kind
 * in a fixed order. The item whose kind matches the data object's kind at construction is checked.
 * A Separator follows each item added with the separator flag, which groups related kinds.
 * TypeBtnCmd lazily creates one DelegateCommand and then reuses it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    public class FilterTypeMenuViewModel : DataViewModelBase
    {
        #region 필드

        /// <summary>
        /// Holds MenuItem and Separator instances in display order.
        /// </summary>
        List<Control> _lstMenuItems = new List<Control>();

        ICommand _TypeBtnCommand;
        /// <summary>
        /// Copied once in the constructor, so later changes to the data object's kind do not move
        /// the check mark.
        /// </summary>
        FILTERKIND m_fkCurrent;

        #endregion

        #region 생성자 / 소멸자

        /// <summary>
        /// FilterTypeMenuViewModel 클래스 생성자
        /// </summary>
        public FilterTypeMenuViewModel(EQPointDataObj objData)
            : base(objData)
        {
            try
            {
                // Must be set before the AddItem calls, because each call compares against it.
                this.m_fkCurrent = objData.FilterKind;

                // In a MenuItem header string, the underscore marks the access-key character, for
                // example T in "_Through".
                this.AddItem("_Through", FILTERKIND.Thru, true);
                this.AddItem("_PEQ", FILTERKIND.PEQ, true);

                // The separator flag is false here and true on the next call, so the pair shows as
                // HPF6, HPF12, then a separator.
                this.AddItem("_HPF (6 dB)", FILTERKIND.HPF6, false);
                this.AddItem("HP_F (12 dB)", FILTERKIND.HPF12, true);
                
                this.AddItem("LPF (_6 dB)", FILTERKIND.LPF6, false);
                this.AddItem("LPF (_12 dB)", FILTERKIND.LPF12, true);
                
                this.AddItem("H_igh Shelving", FILTERKIND.HiAttBst, false);
                this.AddItem("L_ow Shelving", FILTERKIND.LoAttBst, true);
                
                this.AddItem("_All Pass", FILTERKIND.APF, false);
                this.AddItem("_Notch", FILTERKIND.Notch, true);

                // As the last entry it takes no separator.
                this.AddItem("Horn _EQ", FILTERKIND.HornEQ, false);

            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); throw ex; }
        }

        #endregion

        #region 프라퍼티

        public ICommand TypeBtnCmd
        {
            get
            {
                if (_TypeBtnCommand == null) _TypeBtnCommand = new DelegateCommand(this.TypeBtnExecute, this.TypeBtnCanExecute);
                return _TypeBtnCommand;
            }
        }

        #endregion

        #region 메서드

        public void TypeBtnExecute()
        {
        }

        public Boolean TypeBtnCanExecute()
        {
            return true;
        }

        void AddItem(string sHeader, FILTERKIND nFilterKind, Boolean bSeparator)
        {
            MenuItem mi = new MenuItem();
            mi.Header = sHeader;
            // Each kind is added once, so at most one item ends up checked.
            if (this.m_fkCurrent == nFilterKind)
                mi.IsChecked = true;

            this._lstMenuItems.Add(mi);

            if (bSeparator)
            {
                this._lstMenuItems.Add(new Separator());
            }
        }

        #endregion
    }
}
