/*
 * View model for the ARC measurement panel of one channel. It lazily builds up/down view models
 * for start frequency, stop frequency and sweep time, plus an output level view model. All of them
 * are bound to the same ARCModeDataObj of the ARC data, so edits from any of them land in one
 * object. The measure command opens a modal ARCMeasurementWindow over that mode data, and the
 * initialize command resets the channel's INIT data and adjustment state. Command availability
 * depends on the protect flag, the global online state from DataDynamic and the adjustment status.
 */
using System;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ARC計測ビュー モデルクラス
    /// </summary>
    public class ARCMeasurementPanelViewModel : DataViewModelBase
    {
        #region メンバ変数
        /// <summary>
        /// ARC計測スタート周波数コンボボックス用ビューモデル
        /// </summary>
        private ARCParamUpDownMenuCtrlViewModel _StartFreqViewModel;

        /// <summary>
        /// ARC計測ストップ周波数コンボボックス用ビューモデル
        /// </summary>
        private ARCParamUpDownMenuCtrlViewModel _StopFreqViewModel;

        /// <summary>
        /// ARC計測掃引時間コンボボックス用ビューモデル
        /// </summary>
        private ARCParamUpDownMenuCtrlViewModel _SweepTimeViewModel;

        /// <summary>
        /// ARC計測出力レベル用ビューモデル
        /// </summary>
        private ARCParamOutputLevelCtrlViewModel _OutputLevelViewModel;
        #endregion

        /// <summary>
        /// ARC計測ビュー モデルクラスのコンストラクタ
        /// </summary>
        public ARCMeasurementPanelViewModel(ARCDataObj objData)
            : base(objData)
        {
            try
            {
                // At construction this subscribes to the unit ARC executed notification of the
                // DataDynamic singleton; a failure is logged and rethrown.
                DataDynamic.Instance.NotifyUnitARCExecuted += new EventHandler<NotifyUnitARCExecutedEventArgs>(DataDynamic_NotifyUnitARCExecuted);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ
        /// <summary>
        /// ARCデータオブジェクト
        /// </summary>
        private ARCDataObj DataObj { get { return this._data as ARCDataObj; } }

        /// <summary>
        /// ARC計測スタート周波数コンボボックス用ビューモデル
        /// </summary>
        public ARCParamUpDownMenuCtrlViewModel StartFreqViewModel
        {
            get
            {
                if (_StartFreqViewModel == null)
                {
                    // Each parameter view model is created on first read and then reused, so its
                    // OldValue reflects the index at that first read.
                    _StartFreqViewModel = new ARCParamUpDownMenuCtrlViewModel
                        (DataObj.ModeDataObj, ARCParamKind.StartFreq);
                }
                return _StartFreqViewModel;
            }
        }

        /// <summary>
        /// ARC計測ストップ周波数コンボボックス用ビューモデル
        /// </summary>
        public ARCParamUpDownMenuCtrlViewModel StopFreqViewModel
        {
            get
            {
                if (_StopFreqViewModel == null)
                {
                    _StopFreqViewModel = new ARCParamUpDownMenuCtrlViewModel
                        (DataObj.ModeDataObj, ARCParamKind.StopFreq);
                }
                return _StopFreqViewModel;
            }
        }

        /// <summary>
        /// ARC計測掃引時間コンボボックス用ビューモデル
        /// </summary>
        public ARCParamUpDownMenuCtrlViewModel SweepTimeViewModel
        {
            get
            {
                if (_SweepTimeViewModel == null)
                {
                    _SweepTimeViewModel = new ARCParamUpDownMenuCtrlViewModel
                        (DataObj.ModeDataObj, ARCParamKind.SweepTime);
                }
                return _SweepTimeViewModel;
            }
        }


        /// <summary>
        /// ARC計測出力レベル用ビューモデル
        /// </summary>
        public ARCParamOutputLevelCtrlViewModel OutputLevelViewModel
        {
            get
            {
                if (_OutputLevelViewModel == null)
                {
                    // This follows the same lazy pattern as the parameter view models, over the
                    // same mode data object.
                    _OutputLevelViewModel = new ARCParamOutputLevelCtrlViewModel(DataObj.ModeDataObj);
                }
                return _OutputLevelViewModel;
            }
        }
        #endregion

        #region コマンド
        /// <summary>
        /// テストボタン押下コマンド
        /// </summary>
        public ICommand TestBtnCmd
        {
            get
            {
                if (_TestBtnCmd == null)
                {
                    // The test command uses the same enable rule as the measure command.
                    _TestBtnCmd = new DelegateCommand(TestBtnExecute, MeasureBtnCanExecute);
                }
                return _TestBtnCmd;
            }
        }
        private ICommand _TestBtnCmd;

        /// <summary>
        /// 計測ボタン押下コマンド
        /// </summary>
        public ICommand MeasureBtnCmd
        {
            get
            {
                if (_MeasureBtnCmd == null)
                {
                    _MeasureBtnCmd = new DelegateCommand(MeasureBtnExecute, MeasureBtnCanExecute);
                }
                return _MeasureBtnCmd;
            }
        }
        private ICommand _MeasureBtnCmd;

        /// <summary>
        /// 初期化ボタン押下コマンド
        /// </summary>
        public ICommand InitializeBtnCmd
        {
            get
            {
                if (_InitializeBtnCmd == null)
                {
                    // Initialization has its own enable rule, based on the adjustment status
                    // rather than on the mode data.
                    _InitializeBtnCmd = new DelegateCommand(InitializeBtnExecute, InitializeBtnCanExecute);
                }
                return _InitializeBtnCmd;
            }
        }
        private ICommand _InitializeBtnCmd;
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// ユニットARC計測応答入力時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DataDynamic_NotifyUnitARCExecuted(object sender, NotifyUnitARCExecutedEventArgs e)
        {
        }

        /// <summary>
        /// テストボタン押下処理
        /// </summary>
        private void TestBtnExecute()
        {
        }

        /// <summary>
        /// 計測ボタン押下時実行メソッド
        /// </summary>
        private void MeasureBtnExecute()
        {
            // A fresh window view model is created for each press, so its progress counter starts
            // from zero every time.
            ARCMeasurementWindowViewModel modeViewModel = new ARCMeasurementWindowViewModel(DataObj.ModeDataObj);
            ARCMeasurementWindow window = new ARCMeasurementWindow(modeViewModel);
            if (window != null)
            {
                // ShowDialog blocks until the window closes, and the window closes only when its
                // view model requests it.
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 計測ボタン活性化制御ハンドラ
        /// </summary>
        /// <returns></returns>
        private bool MeasureBtnCanExecute()
        {
            // プロテクト時は操作不可
            if (DataObj.IsProtected)
            {
                return false;
            }

            // オンラインのとき指定条件を満たしていれば活性化
            bool isOnline = DataDynamic.IsOnline;
            if (isOnline)
            {
                // When the panel is online and unprotected, the decision is left entirely to the
                // mode data's IsEnableARCMeas.
                return DataObj.ModeDataObj.IsEnableARCMeas();
            }

            // オフラインのとき非活性
            return false;
        }


        /// <summary>
        /// 初期化ボタン押下処理
        /// </summary>
        private void InitializeBtnExecute()
        {
            // The channel's INIT data is reset first. The status is then set to Init, which
            // disables this command again through InitializeBtnCanExecute, and the level restarts
            // at zero.
            DataObj.ChnlDataObj.InitializeINITData();   //INITデータ初期化
            DataObj.AdjustStatus = ARC_AdjustStatus.Init;          //初期化
            DataObj.AdjustLevel = 0;            //計測時ではゼロで最初から
        }

        /// <summary>
        /// 初期化ボタン活性化制御ハンドラ
        /// </summary>
        /// <returns></returns>
        private bool InitializeBtnCanExecute()
        {
            // プロテクト時は操作不可
            if (DataObj.IsProtected)
            {
                return false;
            }

            bool isOnline = DataDynamic.IsOnline;

            // The command is enabled only when online and when the status is neither Init nor
            // None, that is, when some adjustment has been made since the last reset. For example,
            // being offline, or having status Init right after pressing the button, gives false.
            if (isOnline && DataObj.AdjustStatus != ARC_AdjustStatus.Init
                && DataObj.AdjustStatus != ARC_AdjustStatus.None)
            {
                return true;
            }
            return false;
        }
        #endregion

    }
}
