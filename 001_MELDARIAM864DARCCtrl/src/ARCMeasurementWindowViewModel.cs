/*
 * View model of the ARC measurement window for one channel. Its data model is the channel's
 * ARCStatusObj from DataDynamic, while the ARCModeDataObj passed in is kept separately for the
 * channel number and sweep time. Start and Stop send ARC execute commands for the channel. Status
 * and error changes refresh the message, the progress value and command availability. A one-second
 * DispatcherTimer advances an estimated progress while measuring, and a second one-shot timer
 * closes the window one second after the status reaches Complete, through the RequestClose event
 * that the window subscribes to.
 */
using System;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.Data.Properties;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.Windows.Threading;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ARC計測ウィンドウ操作VMクラス
    /// </summary>
    public class ARCMeasurementWindowViewModel : DataViewModelBase
    {
        /// <summary>
        /// ARC計測ウィンドウ操作VMクラスのコンストラクタ
        /// </summary>
        public ARCMeasurementWindowViewModel(ARCModeDataObj objData)
            : base(DataDynamic.Instance.GetARCStatusObj(objData.ChNo))
        {
            try
            {
                // _data is the status object that the base call looks up by channel number, so
                // StatusObj and DataObj refer to different objects for the same channel.
                DataObj = objData;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ

        /// <summary>
        /// ARC計測モードデータオブジェクト
        /// </summary>
        private ARCModeDataObj DataObj { get; set; }

        /// <summary>
        /// ARCステータスオブジェクト
        /// </summary>
        private ARCStatusObj StatusObj { get { return _data as ARCStatusObj; } }
        #endregion

        #region メッセージ

        /// <summary>
        /// Startボタンコマンド
        /// </summary>
        public ICommand StartBtnCmd
        {
            get
            {
                if (_StartBtnCmd == null)
                {
                    _StartBtnCmd = new DelegateCommand(StartBtnExecute, StartBtnCanExecute);
                }
                return _StartBtnCmd;
            }
        }
        private ICommand _StartBtnCmd;

        /// <summary>
        /// Stopボタンコマンド
        /// </summary>
        public ICommand StopBtnCmd
        {
            get
            {
                if (_StopBtnCmd == null)
                {
                    _StopBtnCmd = new DelegateCommand(StopBtnExecute, StopBtnCanExecute);
                }
                return _StopBtnCmd;
            }
        }
        private ICommand _StopBtnCmd;

        /// <summary>
        /// メッセージ表示
        /// </summary>
        public string ARCMessageText
        {
            get
            {
                string msg = string.Empty;
                // Each status maps to one fixed resource message, except Error and any status not
                // listed, which fall through to append the error detail.
                switch (StatusObj.Status)
                {
                    case ARC_STATUS.Idle:            //0
                        return Resources.ARC_MESSAGE_0_IDLE;
                    case ARC_STATUS.Verification:    //1
                        return Resources.ARC_MESSAGE_1_VERIFICATION;
                    case ARC_STATUS.Ready:           //2
                        return Resources.ARC_MESSAGE_2_READY;
                    case ARC_STATUS.Mesurement_Exec:            //3
                        return Resources.ARC_MESSAGE_3_MEASUREMENT_EXEC;
                    case ARC_STATUS.Stop:            //4
                        return Resources.ARC_MESSAGE_4_STOP;
                    case ARC_STATUS.Complete:        //5
                        return Resources.ARC_MESSAGE_5_COMPLETE;
                    case ARC_STATUS.Error:           //6
                        msg = Resources.ARC_MESSAGE_6_ERROR;    //後でエラー内容を加えて再表示
                        break;
                    case ARC_STATUS.Reset:           //7
                        return Resources.ARC_MESSAGE_7_RESET;
                    case ARC_STATUS.Clear:           //8
                        return Resources.ARC_MESSAGE_8_CLEAR;
                    default:
                        break;
                }

                // For Error with NoInput this yields the error message, then " : ", then the
                // no-input text; with error None, only the separator is appended.
                msg += " : ";
                switch (StatusObj.Error)
                {
                    case ARC_ERROR.NoAssign:     //1
                        msg += Resources.ARC_MESSAGE_ERROR_NOASSIGN;
                        break;
                    case ARC_ERROR.NoInput:         //2
                        msg += Resources.ARC_MESSAGE_ERROR_NOINPUT;
                        break;
                    case ARC_ERROR.Noise:        //3
                        msg += Resources.ARC_MESSAGE_ERROR_NOISE;
                        break;
                    case ARC_ERROR.None:                   //0 エラーなし
                    default:
                        break;
                }
                return msg;
            }
        }

        /// <summary>
        /// ARC状態に応じたプログレスの値
        /// #迷う：タイマーで動的に取ることにした（終了状態はここで取る）
        /// </summary>
        public double ARCProgressValue
        {
            get
            {
                double val = 0;
                // Reading this property has side effects. Complete, Error, Clear and every
                // unlisted status, such as Stop and Reset, stop the progress timer, which also
                // resets the counter to zero.
                switch (StatusObj.Status)
                {
                    case ARC_STATUS.Idle:        //0     (初期状態）
                        val = 0;
                        break;
                    case ARC_STATUS.Verification://1     (声掛け中)    5%
                        val = 5;
                        break;
                    case ARC_STATUS.Ready:       //2     (声掛け結果)  8%
                        val = 8;
                        break;
                    case ARC_STATUS.Mesurement_Exec:        //3     (PINK計測中)  10%
                        val = 10;
                        break;
                    case ARC_STATUS.Complete:    //5     (計測完了)    100%
                        val = 100;
                        ARCTimerStop();
                        break;
                    case ARC_STATUS.Error:       //6     (異常終了状態）
                    case ARC_STATUS.Clear:       //8     (結果クリア）
                    default:
                        val = 0;
                        ARCTimerStop();
                        break;
                }
                // The estimated counter is added to the status base value. Because stopping the
                // timer zeroes the counter, Complete yields exactly 100 and Error yields 0.
                val += _TimerCounter;

                // The result is clamped to ProgressMin..ProgressMax; for example, 10 plus a
                // counter of 95 gives 100.
                if (val < ProgressMin)
                {
                    val = ProgressMin;
                }
                else if (val > ProgressMax)    //極端に長い時間にならないように用心
                {
                    val = ProgressMax;
                }

                return val;
            }
        }
        public double ProgressMin
        {
            get
            {
                return 0;
            }
        }
        public double ProgressMax
        {
            get
            {
                return 100;
            }
        }

        #endregion

        #region Cansel
        #region プロパティ
        public string CancelString { get { return Resources.DIALOG_CANCEL; } }
        #endregion

        #region コマンド
        /// <summary>
        /// キャンセルボタンコマンド
        /// </summary>
        public ICommand CancelBtnCmd
        {
            get
            {
                if (_CancelBtnCmd == null)
                {
                    _CancelBtnCmd = new DelegateCommand(CancelBtnExecute);
                }
                return _CancelBtnCmd;
            }
        }
        private ICommand _CancelBtnCmd;
        #endregion

        /// <summary>
        /// ウィンドウクローズのイベントハンドラー
        /// </summary>
        /// <remarks></remarks>
        public event System.EventHandler RequestClose;
        #endregion

        /// <summary>
        /// データプロパティ変更イベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Base handling runs first, then the status-specific refresh below.
                base.DataModel_NotifyPropertyChanged(sender, e);  //おまじない

                //===================================
                //同時に実行状態が取れるようにするために追加
                switch (e.PropertyName)
                {
                    case "Status":      //Statusが変わったら実行状態を変えるボタン類を変化させる
                    case "Error":       //Errorが変わったらメッセージ変化
                        OnPropertyChanged("ARCMessageText");        //メッセージは変わるはず
                        OnPropertyChanged("ARCProgressValue");      //プログレスの値も変わるはず
                        // Start and Stop enablement depends on Status, and WPF does not re-query
                        // CanExecute on its own for a model change, so the requery is forced here.
                        CommandManager.InvalidateRequerySuggested();//ここでボタン類を変える
                        break;
                    default:
                        break;
                }
                
                // Completion schedules the close one second later instead of closing at once, so
                // the Complete message and the full progress bar are shown before the window goes.
                if (e.PropertyName == "Status" && StatusObj.Status == ARC_STATUS.Complete)
                {
                    //計測完了wndを1秒後に閉じる
                    _CompleteTimer = new DispatcherTimer(DispatcherPriority.Normal);
                    _CompleteTimer.Interval = new TimeSpan(0, 0, 1);
                    _CompleteTimer.Tick += CompleteTimer_Tick;
                    _CompleteTimer.Start();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void ARCTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _TimerCounter += _TimerCountUpSpan;
                OnPropertyChanged("ARCProgressValue");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void CompleteTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped and dropped before closing, so one tick leads to one close.
                if (_CompleteTimer != null)
                {
                    _CompleteTimer.Stop();
                    _CompleteTimer = null;
                }
                this.CloseWindow();    //計測完了wndを1秒後に閉じる
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Startボタンハンドラー
        /// </summary>
        /// <remarks></remarks>
        private void StartBtnExecute()
        {
            // The command is sent for the channel of the mode data, and the progress timer starts
            // right after, without waiting for the unit's status to change.
            DataDynamic.Instance.ARCExecuteRequest(DataObj.ChNo, (ushort)ARC_EXECUTECOMMAND.StartARC);
            ARCTimerStart();
        }

        private bool StartBtnCanExecute()
        {
            // Start is enabled only from Idle, and Stop is enabled in every other status.
            if (StatusObj.Status != ARC_STATUS.Idle)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stopボタンハンドラー
        /// </summary>
        /// <remarks></remarks>
        private void StopBtnExecute()
        {
            // This cancels the ARC run on the unit and stops the estimated progress, which zeroes
            // the counter.
            DataDynamic.Instance.ARCExecuteRequest(DataObj.ChNo, (ushort)ARC_EXECUTECOMMAND.CancelARC);
            ARCTimerStop();
        }

        private bool StopBtnCanExecute()
        {
            if (StatusObj.Status == ARC_STATUS.Idle)
            {
                return false;
            }
            return true;
        }

        private void CancelBtnExecute()
        {
            //計測中であれば計測も止める
            if (StatusObj.Status != ARC_STATUS.Idle)
            {
                StopBtnExecute();
            }
            CloseWindow();
        }

        /// <summary>
        /// ウィンドウクローズのメソッド
        /// </summary>
        /// <remarks></remarks>
        private void CloseWindow()
        {
            // With no subscriber nothing happens, not even the timer stop; the window subscribes
            // in its constructor.
            if (RequestClose != null)
            {
                RequestClose(this, EventArgs.Empty);
                ARCTimerStop();
            }
        }

        #region プログレスバー用タイマー
        /// <summary>
        /// Progress timer: it ticks once per second while a measurement runs, is created by
        /// ARCTimerStart and is dropped by ARCTimerStop.
        /// </summary>
        DispatcherTimer _Timer;
        /// <summary>
        /// Estimated progress added on top of the status base value; it grows by _TimerCountUpSpan
        /// on each tick.
        /// </summary>
        double _TimerCounter = 0;
        double _TimerCountUpSpan = 1;
        /// <summary>
        /// One-shot timer that closes the window after Complete.
        /// </summary>
        DispatcherTimer _CompleteTimer;

        void ARCTimerStart()
        {
            // If a timer already exists, it is restarted without resetting the counter; only a new
            // timer starts from zero.
            if (_Timer == null)
            {
                _Timer = new DispatcherTimer(DispatcherPriority.Normal);
                _Timer.Interval = new TimeSpan(0, 0, 1);
                _Timer.Tick += ARCTimer_Tick;
                _TimerCounter = 0;
            }

            //仮ゲージ増加時間の算出
            double t = DataObj.SweepTime;
            if (t > 0)
            {
                // The span is chosen so the counter reaches 88 after 5 + (t + 2) * 3 ticks. With a
                // sweep time of 10 that is 41 seconds at about 2.15 per tick, and with the
                // measuring base value of 10 the result reaches 98, below the 100 that Complete
                // sets.
                _TimerCountUpSpan = (double)88 / (double)(5 + (t + 2) * 3);
            }
            else
            {
                // A sweep time of zero or less falls back to one point per second.
                _TimerCountUpSpan = 1;
            }

            _Timer.Start();
        }

        void ARCTimerStop()
        {
            // Nothing happens if no timer is running, so the counter and span are reset only
            // together with a live timer.
            if (_Timer != null)
            {
                _Timer.Stop();
                _Timer = null;
                _TimerCounter = 0;
                _TimerCountUpSpan = 1;
            }
        }
        #endregion
    }
}
