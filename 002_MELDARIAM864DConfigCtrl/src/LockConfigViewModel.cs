/*
 * View model for the lock settings dialog. It works on the object returned by
 * DataStatic.GetLockConfigDataObjClone, and each Is...Locked property reads and writes that
 * object's flag of the same name. OKExecute hands the object back through
 * DataStatic.SetLockConfigDataObj. CanOKExecute decides whether OK is allowed: not while online,
 * and not while a logged-on user's level is below the security level required for Config. ViewName
 * supplies the dialog title from the resources.
 */
using MELDARIA.M864D.Data;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.PartsCtrl.Properties;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ロック設定コントロール ViewModel
    /// </summary>
    public class LockConfigViewModel : DataViewModelBase, ISettingViewModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LockConfigViewModel()
            : base(DataStatic.Instance.GetLockConfigDataObjClone())
        {
        }

        /// <summary>
        /// データオブジェクトへのアクセス
        /// </summary>
        public LockConfigDataObj DataObj
        {
            // All the lock properties below go through this cast of the base class's _data field.
            get { return this._data as LockConfigDataObj; }
        }

        #region ISettingViewModelメンバー

        /// <summary>
        /// View名の取得
        /// </summary>
        public string ViewName
        {
            // This title string is part of the ISettingViewModel contract the dialog host reads.
            get { return Properties.Resources.LOCK_TITLE; }
        }

        #region

        /// <summary>
        /// Preset Load/Loadロック フラグ
        /// </summary>
        public bool IsPresetLoadLocked
        {
            // These wrappers forward to the data object and raise no change notification of their
            // own.
            get { return this.DataObj.IsPresetLoadLocked; }
            set { this.DataObj.IsPresetLoadLocked = value; }
        }
        /// <summary>
        /// Preset Load/Storeロック フラグ
        /// </summary>
        public bool IsPresetStoreLocked
        {
            get { return this.DataObj.IsPresetStoreLocked; }
            set { this.DataObj.IsPresetStoreLocked = value; }
        }
        /// <summary>
        /// LowCut/Onロック フラグ
        /// </summary>
        public bool IsLowCutLocked
        {
            get { return this.DataObj.IsLowCutLocked; }
            set { this.DataObj.IsLowCutLocked = value; }
        }
        /// <summary>
        /// FBS/Onロック フラグ
        /// </summary>
        public bool IsFBSLocked
        {
            get { return this.DataObj.IsFBSLocked; }
            set { this.DataObj.IsFBSLocked = value; }
        }
        /// <summary>
        /// Mono/Onロック フラグ
        /// </summary>
        public bool IsMonoLocked
        {
            get { return this.DataObj.IsMonoLocked; }
            set { this.DataObj.IsMonoLocked = value; }
        }
        /// <summary>
        /// Tone/Enabled,Tone/Preparingロック フラグ
        /// </summary>
        public bool IsToneLocked
        {
            get { return this.DataObj.IsToneLocked; }
            set { this.DataObj.IsToneLocked = value; }
        }
        /// <summary>
        /// GainTrim/Preparingロック フラグ
        /// </summary>
        public bool IsGainTrimLocked
        {
            get { return this.DataObj.IsGainTrimLocked; }
            set { this.DataObj.IsGainTrimLocked = value; }
        }
        /// <summary>
        /// Ducking/Onロック フラグ
        /// </summary>
        public bool IsARCLocked
        {
            get { return this.DataObj.IsARCLocked; }
            set { this.DataObj.IsARCLocked = value; }
        }
        /// <summary>
        /// 記録出力/ON/OFFロック フラグ
        /// </summary>
        public bool IsRecOutLocked
        {
            get { return this.DataObj.IsRecOutLocked; }
            set { this.DataObj.IsRecOutLocked = value; }
        }
        /// <summary>
        /// アサインロック フラグ
        /// </summary>
        public bool IsAssignLocked
        {
            get { return this.DataObj.IsAssignLocked; }
            set { this.DataObj.IsAssignLocked = value; }
        }
        /// <summary>
        /// フェーダボリュームロック フラグ
        /// </summary>
        public bool IsFaderLocked
        {
            get { return this.DataObj.IsFaderLocked; }
            set { this.DataObj.IsFaderLocked = value; }
        }

        #endregion

        #endregion

        #region メソッド

        /// <summary>
        /// OKコマンドのアクション(Dialog設定用UI用)
        /// </summary>
        public void OKExecute()
        {
            // The edited data object is handed to DataStatic in a single call. No lock property
            // here writes to DataStatic directly.
            DataStatic.Instance.SetLockConfigDataObj(this.DataObj);
        }

        #region ISettingViewModelメンバー

        /// <summary>
        /// OK押下可能なら真
        /// </summary>
        /// <returns></returns>
        public bool CanOKExecute()
        {
            // オンライン中はロックを操作できないように
            if (DataDynamic.IsOnline)
            {
                // While online, OK is refused before any user level is checked.
                return false;
            }

            // ユーザーログオン中、ロック可能以下の場合
            if ((DataStatic.Instance.IsUserLevelOn()) && 
                (DataStatic.Instance.GetSecurityLevel(SecurityTarget.Config) > DataDynamic.UserLogonLevel))
            {
                return false;
            }

            // OK is allowed when offline and the user-level check did not refuse it.
            return true;
        }

        #endregion

        #endregion

    }
}
