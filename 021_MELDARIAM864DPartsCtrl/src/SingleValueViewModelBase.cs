using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.PartsCtrl
{
    /// <summary>
    /// 数値入力ポップアップの ViewModel 基底クラス
    /// 入力文字列を検証し、OK で範囲チェック後の値を設定してポップアップを閉じる
    /// 整数値は int 版、実数値は double 版の GetValidateMessage / SetValidateValue を使う
    /// </summary>
    public abstract class SingleValueViewModelBase : ErrorCheckDataViewModelBase
    {
        #region フィールド
        /// <summary>ポップアップを閉じる処理</summary>
        protected Action _dlgPopupClose;
        /// <summary>入力文字列</summary>
        private string _strValue = string.Empty;
        /// <summary>OK ボタン用コマンド</summary>
        private DelegateCommand _OKCommand;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ（値の名前・単位は派生クラスで設定する）
        /// </summary>
        /// <param name="objData">データオブジェクト</param>
        /// <param name="dlgPopupClose">ポップアップを閉じる処理</param>
        protected SingleValueViewModelBase(DataModelBase objData, Action dlgPopupClose)
            : base(objData)
        {
            // May be null. In that case OKExecute leaves the popup open.
            _dlgPopupClose = dlgPopupClose;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">データオブジェクト</param>
        /// <param name="strValueName">値の名前</param>
        /// <param name="strUnit">単位</param>
        /// <param name="dlgPopupClose">ポップアップを閉じる処理</param>
        protected SingleValueViewModelBase(DataModelBase objData, string strValueName, string strUnit, Action dlgPopupClose)
            : this(objData, dlgPopupClose)
        {
            try
            {
                // These are set only here, and changing them raises no property change
                // notification.
                this.ValueName = strValueName;
                this.UnitString = strUnit;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region 抽象メソッド
        /// <summary>最大値.</summary>
        public abstract string MaxValueString { get; }
        /// <summary>最小値.</summary>
        public abstract string MinValueString { get; }
        /// <summary>入力文字列を現在値に戻す</summary>
        public abstract void RefreshOldValueString();
        #endregion

        #region プロパティ
        /// <summary>値の名前.</summary>
        public string ValueName { get; protected set; }
        /// <summary>単位.</summary>
        public string UnitString { get; protected set; }
        /// <summary>ラベル.</summary>
        public virtual string LabelTitleString { get { return ValueName + " (" + UnitString + ")"; } }

        /// <summary>
        /// 入力文字列プロパティ
        /// </summary>
        public string SingleValueString
        {
            get { return _strValue; }
            set
            {
                // The text is stored before validation runs because CanOKExecute reads _strValue,
                // not the incoming value.
                _strValue = value;
                this.OnPropertyChanged("SingleValueString");
                // 入力のたびにエラー状態を更新する
                this.OKCmd.CanExecute();
            }
        }

        /// <summary>
        /// OK ボタンの Command プロパティ.
        /// </summary>
        public DelegateCommand OKCmd
        {
            get
            {
                if (_OKCommand == null)
                {
                    // OKExecute and CanOKExecute both parse the same stored input string.
                    _OKCommand = new DelegateCommand(OKExecute, CanOKExecute);
                }
                return _OKCommand;
            }
        }
        #endregion

        #region 範囲チェック（派生クラスで実装）
        /// <summary>
        /// 整数値の範囲チェック　エラーメッセージを返す
        /// </summary>
        protected virtual string GetValidateMessage(int nValue, out int nValidateValue)
        {
            // The defaults accept any value unchanged and report no error. Derived classes narrow
            // the range and may return a corrected value in the out parameter.
            nValidateValue = nValue;
            return null;
        }
        /// <summary>
        /// 整数値の設定
        /// </summary>
        protected virtual void SetValidateValue(int nValidateValue)
        {
        }
        /// <summary>
        /// 実数値の範囲チェック　エラーメッセージを返す
        /// </summary>
        protected virtual string GetValidateMessage(double dValue, out double dValidateValue)
        {
            dValidateValue = dValue;
            return null;
        }
        /// <summary>
        /// 実数値の設定
        /// </summary>
        protected virtual void SetValidateValue(double dValidateValue)
        {
        }
        #endregion

        #region 入力値の変換
        /// <summary>
        ///  入力値のチェックと変換を行う（整数）
        /// </summary>
        /// <returns>エラー</returns>
        protected virtual string ValidateStringValue(out int nValue)
        {
            // -1 is only a placeholder, and a failed TryParse overwrites it with 0. Callers must
            // check the returned message before using nValue.
            nValue = -1;
            if (string.IsNullOrEmpty(_strValue))
            {
                return "値が入力されていません。";
            }
            // Parsing uses the current culture and integer style. Text such as "3.5", or a value
            // beyond the int range such as "99999999999", is rejected.
            if (int.TryParse(_strValue, out nValue) == false)
            {
                return "有効な値が入力されていません。";
            }
            return null;
        }

        /// <summary>
        ///  入力値のチェックと変換を行う（実数）
        /// </summary>
        /// <returns>エラー</returns>
        protected virtual string ValidateStringValue(out double dValue)
        {
            dValue = -1;
            if (string.IsNullOrEmpty(_strValue))
            {
                return "値が入力されていません。";
            }
            // Parsing follows the current culture's decimal separator and also accepts thousands
            // separators.
            if (double.TryParse(_strValue, out dValue) == false)
            {
                return "有効な値が入力されていません。";
            }
            return null;
        }
        #endregion

        #region コマンド
        /// <summary>
        /// OK ボタンが押された（整数値）
        /// </summary>
        protected virtual void OKExecute()
        {
            int nValue;
            // Only the int overloads are used here. A class holding a real value must override
            // this method to use the double overloads.
            string objMsg = ValidateStringValue(out nValue);
            if (string.IsNullOrEmpty(objMsg))
            {
                int nValidateValue;
                // 不正値のチェック
                objMsg = GetValidateMessage(nValue, out nValidateValue);
                // A range message is recorded, but the corrected value is still applied below.
                // Out-of-range input is therefore stored as corrected rather than rejected.
                if (string.IsNullOrEmpty(objMsg))
                    ClearError("SingleValueString");
                else
                    SetError("SingleValueString", objMsg);
                // 補正値を設定する
                SetValidateValue(nValidateValue);
            }
            // The popup closes after OK even when parsing failed. In that case no value is set and
            // the error stays on SingleValueString.
            if (_dlgPopupClose != null)
            {
                _dlgPopupClose();
            }
        }

        /// <summary>
        /// OK が押せるかどうかを判定する.
        /// </summary>
        protected virtual bool CanOKExecute()
        {
            // Checks only that the text parses as an integer, not the range. Because this always
            // uses the int parse, "3.5" keeps OK disabled unless it is overridden.
            int nValue;
            string objMsg = ValidateStringValue(out nValue);
            if (string.IsNullOrEmpty(objMsg))
                ClearError("SingleValueString");
            else
                SetError("SingleValueString", objMsg);
            return !HasError;
        }
        #endregion
    }
}
