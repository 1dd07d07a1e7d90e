/*
 * Adapts a PresetDataObj's cross-fade time to the UpDown control base class. It reports the raw
 * value and a text form scaled by one tenth, and hands each spin step to the data object's
 * increment and decrement methods. Each spin direction stays enabled only while the value is
 * inside the DataDef fade-time limits. Changes come back from the data object through
 * DataModel_NotifyPropertyChanged, which re-raises both value properties when CrossFadeTime
 * changes. The separate value button is always disabled and no value view model is supplied.
 */
using System;
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl 
{
    /// <summary>
    /// クロスフェード時間を設定する
    /// UpDownCtrlのViewModelです
    /// </summary>
    public class CrossFadeTimeUpDownCtrlViewModel : UpDownValueCtrlViewModelBase
    {

        #region 構築・破棄

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData"></param>
        public CrossFadeTimeUpDownCtrlViewModel(PresetDataObj objData)
            : base(objData)
        {
            // A null objData makes the read of CrossFadeTime throw; the exception is logged and
            // rethrown, so no half-built instance is returned.
            try
            {
                // Seeds the base class's OldValue with the raw value at construction time, in the
                // same units UpDownValue returns.
                base.OldValue = (Double)objData.CrossFadeTime;
            }
            catch (Exception exp)
            {
                LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }
        #endregion

        #region プロパティ
        #region Dataオブジェクト
        /// <summary>
        /// ベースから取得する
        /// </summary>
        private PresetDataObj PresetObj
        {
            get
            {
                // The as cast yields null when the base holds something other than a
                // PresetDataObj; both spin CanExecute methods test for that before reading the
                // value.
                return base.DataObj as PresetDataObj;
            }
        }
        #endregion

        #region UpDown側 プロパティ

        /// <summary>
        /// Up Down Value Text
        /// </summary>
        public override double UpDownValue
        {
            get
            {
                return (Double)PresetObj.CrossFadeTime;
            }
        }

        /// <summary>
        /// Up Down Value Text
        /// </summary>
        public override string UpDownValueText
        {
            get
            {
                // The stored value is in tenths: a CrossFadeTime of 25 is shown as 2.5 and 0 as
                // 0.0, always with one decimal place.
                return (Convert.ToDouble(PresetObj.CrossFadeTime) / 10.0).ToString("0.0;-0.0;0.0");
            }
        }

        /// <summary>
        /// 値表示用のViewModel（なし）
        /// </summary>
        public override SingleValueViewModelBase ValueViewModel
        {
            get
            {
                return null;
            }
        }
        #endregion
        #endregion
        #region DataItemChangedイベント

        /// <summary>
        /// データプロパティ変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender,
                                                          PropertyChangedEventArgs e)
        {
            // 上位の処理
            base.DataModel_NotifyPropertyChanged(sender, e);

            // 該当プロパティ以外は無視
            if (e.PropertyName == "CrossFadeTime")
            {
                // 通知
                base.OnPropertyChanged("UpDownValue");
                // Both the number and its text are refreshed because each is read from
                // CrossFadeTime; other property names get only the base handling.
                base.OnPropertyChanged("UpDownValueText");
            }
           
        }
        #endregion
        #region 派生オーバーライド処理
        /// <summary>
        /// 数値を上げる時の実装
        /// </summary>
        protected override void IncValue()
        {
            // The data object performs the step; if it raises CrossFadeTime, the handler above
            // refreshes the displayed value.
            this.PresetObj.IncCrossFadeTime();
        }
        /// <summary>
        /// 数値を下げる時の実装
        /// </summary>
        protected override void DecValue()
        {
            this.PresetObj.DecCrossFadeTime();
        }

        /// <summary>
        /// 上げるボタンが有効かどうか抽象メソッド化。
        /// </summary>
        /// <returns></returns>
        public override bool SpinUpCanExecute()
        {
            if (null == this.PresetObj)
            {
                return false;
            }

            double nMax = DataDef.PRESETMEMORY_FADETIME_MAX;

            // Disabled once the value reaches or exceeds the maximum, so a value already above the
            // limit cannot climb further.
            if (this.UpDownValue >= nMax)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 下げるボタンが有効かどうか抽象メソッド化。
        /// </summary>
        /// <returns></returns>
        public override bool SpinDownCanExecute()
        {
            if (null == this.PresetObj)
            {
                return false;
            }

            double nMin = DataDef.PRESETMEMORY_FADETIME_MIN;

            // Mirror of SpinUpCanExecute: the down button is disabled at or below the minimum.
            if (this.UpDownValue <= nMin)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ボタンが有効かどうか抽象メソッド化。
        /// </summary>
        /// <returns></returns>
        public override bool ValueBtnCanExecute()
        {
            // The direct value button is never enabled for this control.
            return false;
        }
    }        
        #endregion
}
