/*
 * Holds one fader's physical information together with a configuration-bypass flag, with property
 * change notification, paste and clone. The flag can be set through the property, SetData or
 * PasteAllParameters, and read through the property or GetData. All of these act on one field, and
 * every setter path raises an IsConfigBypass notification.
 */
namespace MELDARIA.M864D.Data
{
    #region using
    using System;
    using MELDARIA.WPFHelper;
    using MELDARIA.MVVMHelper;
    #endregion
    
    #region FaderConfigDataObjクラス
    /// <summary>
    /// FaderConfigDataを扱うクラス
    /// </summary>
    public class FaderConfigDataObj : DataModelBase, IConfigDialogData, ICloneable
    {
        #region プロパティの宣言と定義
        #region FaderInfo プロパティ
        /// <summary>
        /// このオブジェクトが有しているFaderInfo
        /// </summary>
        public FaderInfo FaderInfo
        {
            get;
            private set;
        }
        #endregion

        #region IsConfigBypass プロパティ
        /// IsConfigBypass プロパティ
        private bool _IsConfigBypass;
        /// <summary>
        /// Fader0をコンフィグBYPASSするかどうか
        /// </summary>
        public bool IsConfigBypass
        {
            get
            {
                return this._IsConfigBypass;
            }
            set
            {
                // Notifies even when the value is unchanged, so listeners may see repeated
                // notifications.
                this._IsConfigBypass = value;
                // IsConfigBypassプロパティ変更を通知する
                this.OnNotifyPropertyChanged("IsConfigBypass");
            }
        }
        #endregion
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化を行うコンストラクタ。
        /// </summary>
        /// <param name="nInfo">Faderの物理情報</param>
        /// <param name="bConfigBypass">bool Fader0をコンフィグBYPASSするかどうか</param>
        public FaderConfigDataObj(FaderInfo nInfo, bool bConfigBypass)
        {
            try
            {
                this.FaderInfo = nInfo;
                // Set through the property, so construction raises one IsConfigBypass
                // notification.
                this.IsConfigBypass = bConfigBypass;
            }
            catch (Exception stEX)
            {
                LoggingHelper.ErrorLog(stEX);
                // Logs the exception and rethrows it, so a failure still reaches the caller.
                throw stEX;
            }
        }
        /// <summary>
        /// Cloneメソッドが呼ばれたときにオブジェクトコピーに使用するコンストラクタ
        /// </summary>
        /// <param name="org">元データ</param>
        private FaderConfigDataObj(FaderConfigDataObj org)
        {
            try
            {
                // The clone takes the same FaderInfo value as the original and its own copy of the
                // bypass flag.
                this.FaderInfo = org.FaderInfo;
                this.IsConfigBypass = org.IsConfigBypass;
            }
            catch (Exception stEX)
            {
                LoggingHelper.ErrorLog(stEX);
                throw stEX;
            }
        }
        #endregion

        #region 設定処理
        #region DataObjに対してFaderConfigDataを流しこむ
        /// <summary>
        /// FaderConfigDataオブジェクトにFaderConfigDataを設定する
        /// </summary>
        /// <param name="bConfigBypass">Fader0をコンフィグBYPASSするかどうか</param>
        public void SetData(bool bConfigBypass)
        {
            // データオブジェクトに対して値を設定していく
            this._IsConfigBypass = bConfigBypass;

            // プロパティ変更を通知する。
            this.OnNotifyPropertyChanged("IsConfigBypass");
      
        }
        #endregion
        #endregion

        #region 取得処理
        #region ＤａｔａＯｂｊからParameterを取得する
        #region # ＦａｄｅｒＣｏｎｆｉｇＤａｔａ型データ構造体をデータオブジェクトから取得するメソッド
        /// <summary>
        /// ＦａｄｅｒＣｏｎｆｉｇＤａｔａ型データ構造体をデータオブジェクトから取得する
        /// </summary>
        /// <returns>Fader0をコンフィグBYPASSするかどうか</returns>
        public bool GetData()
        {
            // Returns the field directly, so the result always equals IsConfigBypass.
            return this._IsConfigBypass;
        }
        #endregion
        #endregion
        #endregion

        #region IConfigDialogData インターフェースの実装

        /// <summary>
        /// 現在のパラメータへペーストを行う
        /// </summary>
        /// <param name="objConfigData">IConfigDialogDataを実装したオブジェクト</param>
        public void PasteAllParameters(IConfigDialogData objConfigData)
        {
            // Other IConfigDialogData types are ignored, and a null argument fails the is test, so
            // nothing changes. FaderInfo is never taken from the source.
            if (objConfigData is FaderConfigDataObj)
            {
                // Only the bypass flag is taken from the source; FaderInfo stays this fader's.
                this.IsConfigBypass = (objConfigData as FaderConfigDataObj).IsConfigBypass;
            }
        }

        #endregion
        #region Cloneメソッド

        /// <summary>
        /// インスタンスの複製を返す
        /// </summary>
        /// <returns>複製したオブジェクト</returns>
        public object Clone()
        {
            // Cloning goes through the private copy constructor, so it reproduces exactly
            // FaderInfo and the bypass flag.
            return new FaderConfigDataObj(this);
        }

        #endregion
    }
    #endregion
}
