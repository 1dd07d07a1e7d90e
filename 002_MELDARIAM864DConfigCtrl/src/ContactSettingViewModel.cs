using System;
using System.Collections.ObjectModel;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// コンタクト入力/出力設定ViewModel (8端子分のContactAssignViewModelを持つ)
    /// </summary>
    public class ContactSettingViewModel : DataViewModelBase, ISettingViewModel
    {
        private ObservableCollection<ContactAssignViewModel> _AssignViewModels = new ObservableCollection<ContactAssignViewModel>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="bOutput">出力設定ならTrue</param>
        public ContactSettingViewModel(bool bOutput)
            : base(DataStatic.Instance.GetContactDataObjClone(bOutput))
        {
            try
            {
                // Terminals are numbered 1 to 8. Each one gets both callbacks so that a change on
                // one terminal can update the terminal it is paired with.
                foreach (int nContactNo in DataConst.NoEnumeration(8))
                {
                    _AssignViewModels.Add(new ContactAssignViewModel(DataObj.GetTerminalDataObj(nContactNo), ExtVolUpDownCare, LinkedItemCare));
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// 編集中のコンタクトデータ(複製)
        /// </summary>
        public ContactDataObj DataObj
        {
            get { return _data as ContactDataObj; }
        }

        /// <summary>
        /// 端子ごとのViewModel
        /// </summary>
        public ObservableCollection<ContactAssignViewModel> AssignViewModels
        {
            get { return _AssignViewModels; }
        }

        public string ViewName
        {
            get { return DataObj.IsOutput ? Data.Properties.Resources.REMOTE_CONTACT_OUTPUT : Data.Properties.Resources.REMOTE_CONTACT_INPUT; }
        }

        /// <summary>
        /// 機能変更時：VOL UP/DOWNの組が変わりうるので、全端子の連動と表示を更新する
        /// </summary>
        /// <param name="nContactNo">変更した端子</param>
        /// <param name="bWasVolUpDown">変更前がVOL UP/DOWNだったか</param>
        private void ExtVolUpDownCare(int nContactNo, bool bWasVolUpDown)
        {
            // Only VOL UP/DOWN terminals pair with each other, so nothing needs relinking unless
            // this terminal was one before the change or is one now.
            if (!bWasVolUpDown && DataObj.GetTerminalDataObj(nContactNo).Function != ContactFunction.IF_EXTVolumeUpDown)
            {
                return;
            }
            // Adding or removing one VOL UP/DOWN terminal can change which terminals pair up. So
            // every terminal is relinked and its Function change is raised again.
            foreach (int nNo in DataConst.NoEnumeration(8))
            {
                LinkedItemCare(nNo);
                DataObj.GetTerminalDataObj(nNo).OnNotifyPropertyChanged("Function");
            }
        }

        /// <summary>
        /// VOL UPの端子のPosition/Selectionを、組になるVOL DOWNの端子にならわせる
        /// </summary>
        /// <param name="nContactNo">変更した端子</param>
        private void LinkedItemCare(int nContactNo)
        {
            ContactInputTerminalDataObj objUp = DataObj.GetTerminalDataObj(nContactNo) as ContactInputTerminalDataObj;
            // Only an input terminal acting as the UP side drives a pair. A DOWN terminal just
            // follows.
            if (objUp == null || objUp.Function != ContactFunction.IF_EXTVolumeUpDown || objUp.IsVolumeDownFunctionTerminal())
            {
                return;
            }
            // The partner is the next higher-numbered VOL UP/DOWN terminal, up to 8. If there is
            // none, nothing is copied.
            for (int nNo = nContactNo + 1; nNo <= 8; nNo++)
            {
                ContactTerminalDataObjBase objDown = DataObj.GetTerminalDataObj(nNo);
                if (objDown.Function == ContactFunction.IF_EXTVolumeUpDown)
                {
                    objDown.Position = objUp.Position;
                    objDown.Selection = objUp.Selection;
                    return;
                }
            }
        }

        public void OKExecute()
        {
            // Edits go into the clone first, and only then is the clone handed to the shared
            // store.
            DataObj.ApplyData();
            DataStatic.Instance.SetContactDataObj(DataObj);
        }

        public bool CanOKExecute()
        {
            // ユーザーレベルがオンで、設定レベルがログオンレベルより上なら不可
            if (DataStatic.Instance.IsUserLevelOn() &&
                DataStatic.Instance.GetSecurityLevel(SecurityTarget.Config) > DataDynamic.UserLogonLevel)
            {
                return false;
            }
            return true;
        }
    }
}
