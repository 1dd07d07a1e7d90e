/*
 * A popup menu view model that lets the user pick one ARC parameter, either start frequency, stop
 * frequency or sweep time, from a fixed table in ARCModeDataObj. The constructor fills one item
 * per table entry, with each item's Index equal to its table position, and marks the current
 * choice as checked. The menu reads the stored index with GetIndex and writes a new index with
 * SetIndex. When the data object announces a change to the property named after the kind, the
 * header text is re-raised and the checks are refreshed.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// <para>ARC Param SubMenu ViewModel 클래스</para>
    /// </summary>
    public class ARCParamPopupMenuViewModel : DataViewModelBase, IPopupMenuViewModel
    {
        #region Fields

        /// <summary>
        /// The command is made on first read, which first happens in the constructor while the
        /// items are being built.
        /// </summary>
        private ICommand _MenuSelectCommand = null;

        // SubMenu에 표시될 Item 표시
        private ObservableCollection<PopupMenuItemViewModel> _MenuList = new ObservableCollection<PopupMenuItemViewModel>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// <para>ARC 데이터 객체</para>
        /// </summary>
        public ARCModeDataObj ModeDataObj
        {
            get { return this._data as ARCModeDataObj; }
        }

        /// <summary>
        /// <para>Menu 구분 선택 ( 시작주파수 / 끝주파수 / 측정시간 )</para>
        /// </summary>
        private ARCParamKind ParamKind
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Menu Header Text</para>
        /// </summary>
        public String HeaderText
        {
            get
            {
                String sHeaderText = String.Empty;

                // Frequencies show their value properties, while sweep time shows the table value
                // at the stored SweepTime index. Any other kind gives an empty header.
                switch (this.ParamKind)
                {
                    case ARCParamKind.StartFreq:
                        sHeaderText = this.ModeDataObj.StartFreqValue.ToString();
                        break;
                    case ARCParamKind.StopFreq:
                        sHeaderText = ModeDataObj.StopFreqValue.ToString();
                        break;
                    case ARCParamKind.SweepTime:
                        // Sweep time is stored as an index, so the header looks up the table
                        // value, and a SweepTime outside the table's bounds makes this getter
                        // throw.
                        sHeaderText = ARCModeDataObj.ARCSweepTimeTable[ModeDataObj.SweepTime].ToString();
                        break;
                }

                return sHeaderText;
            }
        }

        /// <summary>
        /// <para>Item 리스트</para>
        /// </summary>
        public ObservableCollection<PopupMenuItemViewModel> ItemViewModels
        {
            get
            {
                return _MenuList;
            }
        }

        /// <summary>
        /// <para>메뉴 선택 Command</para>
        /// </summary>
        public ICommand MenuSelectCmd
        {
            get
            {
                if (_MenuSelectCommand == null)
                {
                    _MenuSelectCommand = new PopupMenuSelectCommand(this);
                }
                return _MenuSelectCommand;
            }
        }

        #endregion Properties

        #region Ctor

        /// <summary>
        /// <para>생성자</para>
        /// </summary>
        /// <param name="objData">ARC 데이터 객체</param>
        /// <param name="nParamKind">항목</param>
        public ARCParamPopupMenuViewModel(ARCModeDataObj objData, ARCParamKind nParamKind)
            : base(objData)
        {
            try
            {
                this.ParamKind = nParamKind;

                // Both frequency kinds share ARCFrequencyTable, and any other kind leaves the menu
                // empty.
                switch (this.ParamKind)
                {
                    case ARCParamKind.StartFreq:
                    case ARCParamKind.StopFreq:
                        for (int n = 0; n < ARCModeDataObj.ARCFrequencyTable.Length; n++)
                        {
                            _MenuList.Add(new PopupMenuItemViewModel(n, ARCModeDataObj.ARCFrequencyTable[n].ToString(), MenuSelectCmd, 10));
                        }
                        break;
                    case ARCParamKind.SweepTime:
                        for (int n = 0; n < ARCModeDataObj.ARCSweepTimeTable.Length; n++)
                        {
                            _MenuList.Add(new PopupMenuItemViewModel(n, ARCModeDataObj.ARCSweepTimeTable[n].ToString(), MenuSelectCmd, 6));
                        }
                        break;
                }
                // Checks are set once here so the current value is marked before any change notice
                // arrives.
                this.RefreshCheck();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
            
        }

        #endregion // Ctor

        #region Operations

        #region Overrides

        /// <summary>
        /// <para>Data Binding Source의 값 변경 통지</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // This works because the kind's enum names match the data object's property names.
                // For example, StopFreq becomes "StopFreq", so only changes to that parameter
                // refresh this menu.
                if (e.PropertyName == ParamKind.ToString())
                {
                    this.OnPropertyChanged("HeaderText");
                    this.RefreshCheck();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion Overrides

        /// <summary>
        /// <para>현재 값 Index 가져오기</para>
        /// </summary>
        /// <returns></returns>
        public Int32 GetIndex(ARCParamKind nParamKind)
        {
            // This returns the stored table index for the menu's own kind, or 0 for any other
            // kind.
            Int32 nCurrIndex = 0;

            switch (this.ParamKind)
            {
                case ARCParamKind.StartFreq:
                    nCurrIndex = ModeDataObj.StartFreq;
                    break;
                case ARCParamKind.StopFreq:
                    nCurrIndex = ModeDataObj.StopFreq;
                    break;
                case ARCParamKind.SweepTime:
                    nCurrIndex = ModeDataObj.SweepTime;
                    break;
            }

            return nCurrIndex;
        }
        /// <summary>
        /// <para>Item 갱신</para>
        /// </summary>
        /// <param name="nIndex"></param>
        public void SetIndex(Int32 nIndex)
        {
            // Only the property for this menu's kind is written, and other kinds leave the data
            // unchanged.
            switch (this.ParamKind)
            {
                case ARCParamKind.StartFreq:
                    ModeDataObj.StartFreq = nIndex;
                    break;
                case ARCParamKind.StopFreq:
                    ModeDataObj.StopFreq = nIndex;
                    break;
                case ARCParamKind.SweepTime:
                    ModeDataObj.SweepTime = nIndex;
                    break;
            }
        }

        /// <summary>
        /// Selection needs the data to be an ARCModeDataObj, because the cast otherwise yields
        /// null.
        /// </summary>
        public Boolean CanSelectMenu()
        {
            if (this.ModeDataObj != null)
            {
                return true;
            }
            return false;
        }

        private void RefreshCheck()
        {
            if (this.ItemViewModels == null)
                return;

            foreach(var item in this.ItemViewModels)
            {
                // Only the item whose Index equals the stored index is checked. For example, with
                // StartFreq at 3, item 3 is checked and all others are cleared, and an index
                // outside the table leaves none checked.
                if(item.Index == this.GetIndex(this.ParamKind))
                {
                    item.IsChecked = true;
                }
                else
                {
                    item.IsChecked = false;
                }
            }
        }
        #endregion // Operations
    }
}
