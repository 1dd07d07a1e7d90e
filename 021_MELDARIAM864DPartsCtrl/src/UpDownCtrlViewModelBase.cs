using System;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.PartsCtrl
{
    /// <summary>
    /// アップダウンコントロールの ViewModel 基底クラス
    /// 値の上げ下げは派生クラスの IncValue / DecValue で行い、
    /// 範囲の判定は SpinUpCanExecute / SpinDownCanExecute で行う
    /// </summary>
    public abstract class UpDownCtrlViewModelBase : DataViewModelBase
    {
        #region private フィールド
        /// <summary>Up ボタン用コマンド</summary>
        private ICommand _SpinUpCommand;
        /// <summary>Down ボタン用コマンド</summary>
        private ICommand _SpinDownCommand;
        #endregion

        #region コンストラクタ
        protected UpDownCtrlViewModelBase(DataModelBase objData)
            : base(objData)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// データオブジェクト
        /// </summary>
        protected DataModelBase DataObj
        {
            get { return _data; }
        }

        /// <summary>
        /// コントロール生成時の値
        /// </summary>
        public double OldValue { get; protected set; }

        /// <summary>
        /// アップダウン入力の"値"
        /// </summary>
        public abstract double UpDownValue { get; }

        /// <summary>
        /// アップダウン入力の表示文字列
        /// </summary>
        public virtual string UpDownValueText
        {
            // Uses current-culture default formatting. Override this to add a sign, units or
            // rounding.
            get { return UpDownValue.ToString(); }
        }

        /// <summary>
        /// Up ボタンのコマンド
        /// </summary>
        public ICommand SpinUpCmd
        {
            get
            {
                if (_SpinUpCommand == null)
                    _SpinUpCommand = new DelegateCommand(SpinUpExecute, SpinUpCanExecute);
                return _SpinUpCommand;
            }
        }

        /// <summary>
        /// Down ボタンのコマンド
        /// </summary>
        public ICommand SpinDownCmd
        {
            get
            {
                if (_SpinDownCommand == null)
                    _SpinDownCommand = new DelegateCommand(SpinDownExecute, SpinDownCanExecute);
                return _SpinDownCommand;
            }
        }
        #endregion

        #region 抽象メソッド
        /// <summary>値を1段階上げる</summary>
        protected abstract void IncValue();
        /// <summary>値を1段階下げる</summary>
        protected abstract void DecValue();
        /// <summary>上げるボタンが有効か</summary>
        public abstract bool SpinUpCanExecute();
        /// <summary>下げるボタンが有効か</summary>
        public abstract bool SpinDownCanExecute();
        #endregion

        #region コマンド
        /// <summary>
        /// Up 実行（上限に達していれば何もしない）
        /// </summary>
        public void SpinUpExecute()
        {
            try
            {
                // The limit is re-checked here because the wheel handler calls this directly,
                // without going through the command's CanExecute.
                if (SpinUpCanExecute())
                    IncValue();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Down 実行（下限に達していれば何もしない）
        /// </summary>
        public void SpinDownExecute()
        {
            try
            {
                // Same re-check as above, for the lower limit.
                if (SpinDownCanExecute())
                    DecValue();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// ホイール操作　1ノッチ(120)につき1段階、奥へ回すと上げる
        /// </summary>
        /// <param name="nDelta">ホイールの回転量</param>
        public virtual void ValueWheelExecute(int nDelta)
        {
            // Integer division with one notch equal to 120. For example, 240 gives two steps up
            // and -120 gives one step down. A remainder below 120 is dropped, so a single delta of
            // 60 does nothing.
            nDelta /= 120;
            // Each step re-checks its limit, so a fast scroll stops at the limit instead of
            // overshooting it.
            while (nDelta > 0)
            {
                SpinUpExecute();
                nDelta--;
            }
            while (nDelta < 0)
            {
                SpinDownExecute();
                nDelta++;
            }
        }
        #endregion
    }
}
