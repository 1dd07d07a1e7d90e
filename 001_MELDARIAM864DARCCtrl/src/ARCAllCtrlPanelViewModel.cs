/*
 * A WPF view model for the ARC all-control panel that changes the shared ARCDataObj's AdjustStatus
 * when the mode buttons are pressed. Each button command is a DelegateCommand made on first read.
 * Its can-execute test first rejects a protected data object, then the None and Init states, and
 * then allows the command only from the statuses it can move away from. Property changes from the
 * data object are turned into notices for the derived properties IsBoxOnText and IsEnableAdjust,
 * so bindings to those values refresh along with the underlying data.
 */
using System;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// <para>ARC ALL CONTROL VIEW MODEL</para>
    /// </summary>
    public class ARCAllCtrlPanelViewModel : DataViewModelBase
    {
        #region Fields

        /// <summary>
        /// Each command field starts null and is filled once by its property getter, so every later
        /// read returns the same command instance.
        /// </summary>
        private ICommand _ModerateBtnCommand = null;
        private ICommand _NormalBtnCommand = null;
        private ICommand _AggressiveBtnCommand = null;

        private ICommand _AllDefaultBtnCmd = null;

        #endregion // Fields

        #region ctor
        /// <summary>
        /// <para>생성자</para>
        /// </summary>
        /// <param name="objData"></param>
        public ARCAllCtrlPanelViewModel(ARCDataObj objData)
            : base(objData)
        {

        }
        #endregion // ctor

        #region Properties

        /// <summary>
        /// <para>ARC Data OBJ</para>
        /// </summary>
        private ARCDataObj DataObj
        {
            get
            {
                return this._data as ARCDataObj;
            }
        }

        /// <summary>
        /// <para>ARC 상태에 따라 버튼 Enable 설정</para>
        /// </summary>
        public Boolean IsEnableAdjust
        {
            get
            {
                // Manual, Default, Aggressive and Subtle enable adjusting, while None, Init and
                // any other enum value disable it.
                switch (this.DataObj.AdjustStatus)
                {
                    case ARC_AdjustStatus.None:
                    case ARC_AdjustStatus.Init:
                        return false;
                    case ARC_AdjustStatus.Manual:
                    case ARC_AdjustStatus.Default:
                    case ARC_AdjustStatus.Aggressive:
                    case ARC_AdjustStatus.Subtle:
                        return true;
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// <para>AdjuctLevel 값</para>
        /// </summary>
        public Double AdjustLevel
        {
            get { return this.DataObj.AdjustLevel; }
            set { this.DataObj.AdjustLevel = value; }
        }

        /// <summary>
        /// <para>Box IN/ OFF</para>
        /// </summary>
        public Boolean IsBoxOn
        {
            get { return this.DataObj.IsBoxOn; }
            set { this.DataObj.IsBoxOn = value; }
        }

        /// <summary>
        /// <para>텍스트 On/Off 표시</para>
        /// </summary>
        public String IsBoxOnText
        {
            get
            {
                // A false IsBoxOn shows "Off" and a true one shows "On"; the text is recomputed on
                // each read.
                if (this.IsBoxOn == false)
                {
                    return "Off";
                }
                else
                {
                    return "On";
                }
            }
        }

        /// <summary>
        /// <para>Moderate Command</para>
        /// </summary>
        public ICommand ModerateBtnCmd
        {
            get
            {
                // The command is built on the first read and then cached, so Moderate, Normal and
                // Aggressive all follow the same lazy pattern.
                if (this._ModerateBtnCommand == null)
                {
                    this._ModerateBtnCommand = new DelegateCommand(ModerateBtnExecute, ModerateBtnCanExecute);
                }
                return _ModerateBtnCommand;
            }
        }

        /// <summary>
        /// <para>N Command</para>
        /// </summary>
        public ICommand NormalBtnCmd
        {
            get
            {
                if (this._NormalBtnCommand == null)
                {
                    this._NormalBtnCommand = new DelegateCommand(NormalBtnExecute, NormalBtnCanExecute);
                }
                return this._NormalBtnCommand;
            }
        }

        /// <summary>
        /// <para>A Command</para>
        /// </summary>
        public ICommand AggressiveBtnCmd
        {
            get
            {
                if (this._AggressiveBtnCommand == null)
                {
                    this._AggressiveBtnCommand = new DelegateCommand(AggressiveBtnExecute, AggressiveBtnCanExecute);
                }
                return this._AggressiveBtnCommand;
            }
        }

        /// <summary>
        /// <para>Command: All Default Settting</para>
        /// </summary>
        public ICommand AllDefaultBtnCmd
        {
            get
            {
                if (this._AllDefaultBtnCmd == null)
                {
                    this._AllDefaultBtnCmd = new DelegateCommand(this.AllDefaultBtnExecute,this.AllDefaultBtnCanExecute);
                }
                return this._AllDefaultBtnCmd;
            }
        }
        #endregion // Properties

        #region Operations
        /// <summary>
        /// The base handler runs first, and then derived properties that depend on a changed data
        /// property raise their own notices. Without this, bindings to IsBoxOnText or
        /// IsEnableAdjust would keep showing stale values.
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // The string must match the data object's property name exactly, so renaming
                // IsBoxOn there would stop the On/Off text from updating.
                if(e.PropertyName == "IsBoxOn")
                {
                    this.OnPropertyChanged("IsBoxOnText");
                }

                if(e.PropertyName == "AdjustStatus")
                {
                    this.OnPropertyChanged("IsEnableAdjust");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// <para>Moderate Mode</para>
        /// </summary>
        private void ModerateBtnExecute()
        {
            // The Moderate button stores the Subtle status, which is why the other can-execute
            // checks test for Subtle rather than for a Moderate value.
            this.DataObj.AdjustStatus = ARC_AdjustStatus.Subtle;
        }

        /// <summary>
        /// Moderate is allowed only from Default or Aggressive. For example, with status Aggressive
        /// and IsProtected false, the checks pass through to the second test and return true.
        /// </summary>
        private Boolean ModerateBtnCanExecute()
        {
            if (this.DataObj.IsProtected)
            {
                return false;
            }

            // 자동 측정중이거나 에러 상태시 Disable
            if (this.DataObj.AdjustStatus == ARC_AdjustStatus.None
                || this.DataObj.AdjustStatus == ARC_AdjustStatus.Init)
            {
                return false;
            }

            // Normal 또는 agressive 인경우만, 변경할 수 있도록 설정
            if (this.DataObj.AdjustStatus == ARC_AdjustStatus.Default
                || this.DataObj.AdjustStatus == ARC_AdjustStatus.Aggressive)
            {
                return true;
            }

            // Subtle, Manual and any other status end here, so Moderate is disabled while it is
            // already the current mode.
            return false;
        }

        /// <summary>
        /// <para>Normal Mode</para>
        /// </summary>
        private void NormalBtnExecute()
        {
            this.DataObj.AdjustStatus = ARC_AdjustStatus.Default;
        }

        /// <summary>
        /// Normal is allowed only from Subtle or Aggressive. Default, Manual, None and Init all
        /// leave it disabled.
        /// </summary>
        private Boolean NormalBtnCanExecute()
        {
             if (this.DataObj.IsProtected)
                {
                return false;
            }

            // 자동 측정중이거나 에러 상태시 Disable
            if (this.DataObj.AdjustStatus == ARC_AdjustStatus.None
                || this.DataObj.AdjustStatus == ARC_AdjustStatus.Init)
            {
                return false;
            }

            // MANUAL 모드인경우에만 사용가능 (ModerateBtnCanExecute + AggressiveBtnCanExecute)
            if (this.DataObj.AdjustStatus == ARC_AdjustStatus.Subtle
                || this.DataObj.AdjustStatus == ARC_AdjustStatus.Aggressive)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// <para>Aggressive Mode</para>
        /// </summary>
        private void AggressiveBtnExecute()
        {
            this.DataObj.AdjustStatus = ARC_AdjustStatus.Aggressive;
        }

        /// <summary>
        /// Aggressive is allowed only from Default or Subtle, so pressing it while already in
        /// Aggressive is disabled.
        /// </summary>
        private Boolean AggressiveBtnCanExecute()
        {
            if (this.DataObj.IsProtected)
            {
                return false;
            }

            // 자동측정중이거나, UNKNOWN인 경우
            if (this.DataObj.AdjustStatus == ARC_AdjustStatus.None
                || this.DataObj.AdjustStatus == ARC_AdjustStatus.Init)
            {
                return false;
            }

            // "NORMAL" or "MANUAL_MODERATE" 인경우에만 설정가능하도록
            if (this.DataObj.AdjustStatus == ARC_AdjustStatus.Default
                || this.DataObj.AdjustStatus == ARC_AdjustStatus.Subtle)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// NormalBtnExecute is called directly, so NormalBtnCanExecute is not consulted. From
        /// Manual, where Normal is disabled, this command still sets the status to Default.
        /// </summary>
        private void AllDefaultBtnExecute()
        {
            //Normal 값으로 초기화
            this.NormalBtnExecute();
        }

        /// <summary>
        /// This test enables the command for Manual, Subtle, Aggressive and any status other than
        /// None, Init or Default, as long as the data object is not protected.
        /// </summary>
        private Boolean AllDefaultBtnCanExecute()
        {
            if (this.DataObj.IsProtected)
            {
                return false;
            }

            // 자동측정중이거나, UNKNOWN or NORMAL인 경우
            if (this.DataObj.AdjustStatus == ARC_AdjustStatus.None
                || this.DataObj.AdjustStatus == ARC_AdjustStatus.Init
                || this.DataObj.AdjustStatus == ARC_AdjustStatus.Default)
            {
                return false;
            }

            return true;

        }



        #endregion // Operations
    }
}
