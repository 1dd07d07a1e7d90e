/*
 * Describes a static data update: which DataStaticMaster kind changed, plus two byte parameters
 * whose meaning depends on that kind. The constructor's parameter notes list that meaning per
 * kind. All three values are fixed at construction.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// StaticDataUpdatedイベントのイベント情報
    /// </summary>
    public class NotifyDataStaticUpdatedEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nMaster">更新されたパラメータMASTER</param>
        /// <param name="nParam1">  IEMパラメータデータ更新最終値/外部アンプコントロールパラメータ/ユーザーネーム  /オプションカードパラメータ/外部コマンドパラメータ</param>
        /// <param name="nParam2">  0/0/ユーザーネーム  /オプションカードパラメータ/外部コマンドパラメータ</param>
        public NotifyDataStaticUpdatedEventArgs(DataStaticMaster nMaster, byte nParam1, byte nParam2)
        {
            // The bytes are stored raw, and each handler interprets them according to Master. For
            // the first two kinds listed, the parameter notes give zero for Param2.
            this.Master = nMaster;
            this.Param1 = nParam1;
            this.Param2 = nParam2;  
        }
         #endregion

        #region プロパティの宣言と定義

        #region Master プロパティ
        /// <summary>
        /// 更新されたパラメータMASTER
        /// </summary>
        public DataStaticMaster Master
        {
            get;
            private set;
        }
        #endregion
        #region Param1 プロパティ
        /// <summary>
        ///  IEMパラメータデータ更新最終値/外部アンプコントロールパラメータ/ユーザーネーム  /オプションカードパラメータ/外部コマンドパラメータ
        /// </summary>
        public byte Param1
        {
            get;
            private set;
        }
        #endregion
        #region Param2 プロパティ
        /// <summary>
        /// 0/0/ユーザーネーム  /オプションカードパラメータ/外部コマンドパラメータ
        /// </summary>
        public byte Param2
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
