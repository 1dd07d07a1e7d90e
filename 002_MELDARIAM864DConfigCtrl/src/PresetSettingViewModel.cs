/*
 * Backs the preset settings screen. It builds one PresetItemViewModel per memory number and an
 * extra PresetDataObj named All, whose cross-fade time is copied to every item whenever it
 * changes. It also holds a reference preset view model and an IP address view model for the host.
 * OKExecute commits each item's own OK, then the reference preset via DataStatic, then the host
 * address. CanOKExecute combines the user-level check with the host address check, which also
 * refreshes the address that OKExecute later stores.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// プリセット設定画面のViewModel
    /// </summary>
    public class PresetSettingViewModel : ViewModelBase, ISettingViewModel
    {
        #region フィールド

        /// <summary>
        /// 一括用のUpDown
        /// </summary>
        private CrossFadeTimeUpDownCtrlViewModel _AllUpDownCtrlViewModel = null;

        /// <summary>
        /// 参照データ
        /// </summary>
        private PrimaryPresetSettingViewModel _PrimaryReferenceViewModel;

        /// <summary>
        /// ホストアドレス
        /// </summary>
        private IPAddressViewModel _HostAddressViewModel;

        #endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PresetSettingViewModel()
        {
            // Any failure building the screen data is logged and rethrown.
            try
            {
                // 各プリセットアイテムのビューモデルを作成する
                foreach (int n in DataConst.MemoryNoEnumeration())
                {
                    // ビューモデルを作成
                    _MemoryItemViewModelList.Add(new PresetItemViewModel(n));
                }

                // 一括設定用データを作成
                this.AllDataObj = new PresetDataObj(0);
                this.AllDataObj.NameText = "All";

                // イベントに登録
                this.AllDataObj.PropertyChanged += AllDataObj_PropertyChanged;

                // ホストアドレス
                this.HostDataObj = DataStatic.Instance.GetHostDataObjClone();
            }
            catch (Exception exp)
            {
                WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// ビュー名称を返す。
        /// </summary>
        public string ViewName
        { get { return Properties.Resources.PRESET_TITLE; } }


        /// <summary>
        /// プリセットビューモデルのリスト
        /// </summary>
        private ObservableCollection<PresetItemViewModel> _MemoryItemViewModelList = new ObservableCollection<PresetItemViewModel>();

        /// <summary>
        /// プリセットビューモデルのリスト
        /// </summary>
        public ObservableCollection<PresetItemViewModel> MemoryItemViewModelList
        {
            get { return _MemoryItemViewModelList; }
        }

        /// <summary>
        /// プリセットのデータオブジェクト
        /// </summary>
        /// <remarks>
        /// Allの制御用なので、プリセットには登録されてないです。
        /// </remarks>
        private PresetDataObj AllDataObj { get; set; }

        /// <summary>
        /// 一括設定用
        /// </summary>
        public CrossFadeTimeUpDownCtrlViewModel AllUpDownCtrlViewModel
        {
            get
            {
                // Created on first read around AllDataObj, so spinning this control changes only
                // AllDataObj; the items follow through AllDataObj_PropertyChanged.
                if (null == _AllUpDownCtrlViewModel)
                {
                    _AllUpDownCtrlViewModel = new CrossFadeTimeUpDownCtrlViewModel(AllDataObj);
                }
                return _AllUpDownCtrlViewModel;
            }
        }

        #region 参照データ設定

        /// <summary>
        /// 参照用プリセット設定
        /// </summary>
        public PrimaryPresetSettingViewModel PrimaryReferenceViewModel
        {
            get 
            {
                if (null == _PrimaryReferenceViewModel)
                {
                    // Created on first read with the argument false; OKExecute stores the result
                    // of its GetData.
                    _PrimaryReferenceViewModel = new PrimaryPresetSettingViewModel(false);
                }
                return _PrimaryReferenceViewModel;
            }
        }
        #endregion


        #region ホスト設定用

        /// <summary>
        /// Set in the constructor from DataStatic.Instance.GetHostDataObjClone(); edits reach
        /// DataStatic only when OKExecute passes it to SetHostDataObj.
        /// </summary>
        private SwitchingSourceHostDataObj HostDataObj { get; set; }

        public IPAddressViewModel HostAddressViewModel
        {
            get 
            {
                if (null == _HostAddressViewModel)
                {
                    // Depends on HostDataObj, which the constructor sets before any property can
                    // be read.
                    _HostAddressViewModel = new IPAddressViewModel(Properties.Resources.PRESET_HOSTADDRESS,
                           this.HostDataObj.SwtchingSourceHost);
                }
                return _HostAddressViewModel;
            }
        }
        #endregion
        #endregion

        #region Dataobject_PropertyChanged

        /// <summary>
        /// 値が変更された時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AllDataObj_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Only CrossFadeTime is propagated: a new All value of 30 is passed to
                // SetCrossFadeTimeForAll on every item in MemoryItemViewModelList, while a name
                // change is ignored.
                if (e.PropertyName == "CrossFadeTime")
                {
                    // フェード時間を全てに設定
                    ChangeAllCrossFadeTime(this.AllDataObj.CrossFadeTime);
                }
            }
            catch (Exception exp)
            {
                // Errors while propagating are logged and not rethrown.
                WPFHelper.LoggingHelper.ErrorLog(exp);
            }
        }

        /// <summary>
        /// フェード時間を全てに設定
        /// </summary>
        /// <param name="unTime"></param>
        private void ChangeAllCrossFadeTime(UInt32 unTime)
        {
            // 全アイテムに設定
            foreach (PresetItemViewModel item in this.MemoryItemViewModelList)
            {
                item.SetCrossFadeTimeForAll(unTime);
            }
        }
        #endregion

        #region 継承IsSettingOK

        /// <summary>
        /// OKボタンの動作
        /// </summary>
        public void OKExecute()
        {
            // 全プリセットアイテムを確定させる
            foreach (PresetItemViewModel item in this.MemoryItemViewModelList)
            {
                // Items are committed first, then the reference preset, then the host address; the
                // address copied is whatever the last successful IsSettingOK check stored in
                // HostAddressViewModel.Address.
                item.OKExecute();
            }

            // 参照用プリセットを設定
            DataStatic.Instance.SetPrimaryPresetDataObj(this.PrimaryReferenceViewModel.GetData());

            // アドレスを取得して値を設定
            HostDataObj.SwtchingSourceHost = HostAddressViewModel.Address;
            // アドレスを設定
            DataStatic.Instance.SetHostDataObj(HostDataObj);
        }

        /// <summary>
        /// OKボタンが有効かどうか取得します。
        /// </summary>
        /// <returns></returns>
        public bool CanOKExecute()
        {
            // ユーザレベル制御が有効な場合
            if (DataStatic.Instance.IsUserLevelOn())
            {
                // 保存可能なユーザレベルを取得
                ProtectionLevel nUser = DataStatic.Instance.GetSecurityLevel(SecurityTarget.Store);

                // 保存可能レベルが現在のユーザレベルよりも上位だった場合
                // 保存不可
                if (nUser > DataDynamic.UserLogonLevel)
                {
                    // Refused when the level required for Store is above the logged-on level,
                    // as in MainWindow. Equal levels may save.
                    return false;
                }
            }

            // Reached only when level control is off or the user level allows storing. Reading
            // IsSettingOK validates the four host fields and, if they form an address, updates
            // HostAddressViewModel.Address for OKExecute.
            return this.HostAddressViewModel.IsSettingOK;
        }
        #endregion
    }
}
