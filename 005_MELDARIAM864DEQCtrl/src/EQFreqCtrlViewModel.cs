/*
 * Binds an EQ point's frequency to an up/down spin control. The value and its display text are
 * read live from the EQPointDataObj. The spin buttons call the data object's increment and
 * decrement, and are enabled only while the frequency is inside the current filter type's limits.
 * When the data object reports a "Freq" change, both bound properties are re-announced so the view
 * refreshes. A value dialog view model is created on first request and reused after that.
 */
using System;
using System.ComponentModel;

using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

using MELDARIA.MVVMHelper;
using MELDARIA.M864D.PartsCtrl;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// EQFreqCtrl用のViewModelを表します。
    /// </summary>
    public class EQFreqCtrlViewModel : UpDownValueCtrlViewModelBase
    {
        /// <summary>
        /// EQFreqCtrlViewModelクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="objData">関連付けるDataObj。</param>
        public EQFreqCtrlViewModel(EQPointDataObj objData) :
            base(objData)
        {
            try
            {
                // Records the frequency as it was at construction; an exception while reading it
                // is logged and then thrown again to the caller.
                this.OldValue = objData.Freq;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        /// <summary>
        /// 自身が持つデータオブジェクトを取得します。
        /// </summary>
        private EQPointDataObj EQDataObj
        {
            // The "as" cast yields null when DataObj is not an EQPointDataObj, so callers of this
            // property can receive null.
            get { return this.DataObj as EQPointDataObj; }
        }
        /// <summary>
        /// EQ周波数UpDownの数値部分を取得します。
        /// </summary>
        public override double UpDownValue
        {
            get { return this.EQDataObj.Freq; }
        }
        /// <summary>
        /// EQ周波数UpDownの文字列部分を取得します。
        /// </summary>
        public override string UpDownValueText
        {
            // The false argument is passed through to the shared frequency formatter unchanged.
            get { return EQStringHelper.GetFreqText(this.EQDataObj, false); }
        }
        /// <summary>
        /// 付加的に設定するViewModelを取得します。
        /// </summary>
        public override SingleValueViewModelBase ValueViewModel
        {
            get
            {
                // Created on first access only, then cached, so every later read returns the same
                // dialog view model, bound to the Freq parameter and the value-button command.
                if (this._ValueViewModel == null)
                {
                    this._ValueViewModel = new EQSingleValueDlgViewModel(this.EQDataObj, EQValueParam.Freq, this.ValueBtnExecute);
                }
                return this._ValueViewModel;
            }
        }
        /// <summary>
        /// 自身が持つDataObjがPropertyChangedイベントを発行した際に呼ばれます。
        /// </summary>
        /// <param name="sender">イベント発行元オブジェクト。</param>
        /// <param name="e">イベントデータ。</param>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Base handling runs first; only a "Freq" change adds the extra notifications, and
            // other property names pass through untouched.
            base.DataModel_NotifyPropertyChanged(sender, e);
            if (e.PropertyName == "Freq")
            {
                this.OnPropertyChanged("UpDownValue");
                this.OnPropertyChanged("UpDownValueText");
            }
        }
        /// <summary>
        /// 周波数の値を増加させ、DataObjのPropertyChangedイベントを発行させます。
        /// </summary>
        protected override void IncValue()
        {
            this.EQDataObj.IncFreq();
        }
        /// <summary>
        /// 周波数の値を減少させ、DataObjのPropertyChangedイベントを発行させます。
        /// </summary>
        protected override void DecValue()
        {
            this.EQDataObj.DecFreq();
        }
        /// <summary>
        /// SpinUpボタンによるアクションを行えるかどうかを取得します。
        /// </summary>
        /// <returns>
        /// 現在の周波数がフィルタタイプの最大値未満ならば、true。それ以外ならばfalse。
        /// </returns>
        public override bool SpinUpCanExecute()
        {
            double max = EQDataConst.GetMaxFreq(this.EQDataObj.FilterType);
            // Uses the limit for the current filter type, so changing the type can disable the
            // button. For example, with a maximum of 100, a value of 99.5 allows Up but 100 does
            // not.
            if (this.UpDownValue >= max)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// SpinDownボタンによるアクションを行えるかどうかを取得します。
        /// </summary>
        /// <returns>
        /// 現在の周波数がフィルタタイプの最小値より大きいならば、true。それ以外ならばfalse。
        /// </returns>
        public override bool SpinDownCanExecute()
        {
            double min = EQDataConst.GetMinFreq(this.EQDataObj.FilterType);
            // Mirrors the Up check: reaching or going below the minimum disables Down.
            if (this.UpDownValue <= min)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// ValueBtnによるアクションを行えるかどうかを取得します。
        /// </summary>
        /// <returns>
        /// ValueBtnによるアクションを行える場合はtrue、行えない場合はfalse。
        /// </returns>
        public override bool ValueBtnCanExecute()
        {
            // The null check comes first, so short-circuit evaluation keeps the later property
            // reads from running on a missing data object.
            if (this.EQDataObj != null && 
                this.EQDataObj.IsEnableEdit && 
                EQDataConst.IsSelectableFreq(this.EQDataObj.FilterKind))
            {
                return true;
            }
            return false;
        }
    }
}
