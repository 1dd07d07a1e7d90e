/*
 * View model for one preset memory. It fetches that memory's preset data from DataStatic, places
 * it in a grid with eight rows per column, and exposes its name. It creates on demand a cross-fade
 * time up/down view model over the same data object. SetCrossFadeTimeForAll writes a time straight
 * into the data object, and OKExecute hands the object back to DataStatic.SetPresetDataObj.
 */
using System;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl.Properties;

namespace MELDARIA.M864D.ConfigCtrl
{
    #region Preset

    /// <summary>
    /// Presetコントロールアイテムビューモデル
    /// </summary>
    public class PresetItemViewModel : DataViewModelBase
    {
        /// <summary>
        /// 個別アップダウン用ビューモデル
        /// </summary>
        private CrossFadeTimeUpDownCtrlViewModel _UpDownCtrlViewModel;

        /// <summary>
        /// Presetコントロールアイテムビューモデルコンストラクタ
        /// </summary>
        public PresetItemViewModel(int nMemoryNo)
            : base(DataStatic.Instance.GetPresetDataObj(nMemoryNo, true))
        {
            try
            {
                // MemoryNo is set only after the base constructor has taken the preset data for
                // the same number.
                this.MemoryNo = nMemoryNo;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #region プロパティ

        /// <summary>
        /// メモリ番号
        /// </summary>
        public int MemoryNo { get; private set; }

        /// <summary>
        /// 列番
        /// </summary>
        public int Col
        {
            // MemoryNo counts from 1, so 1 is subtracted first. Memory 1 goes to column 0, row 0.
            // Memory 8 goes to column 0, row 7. Memory 9 goes to column 1, row 0. Memory 64 goes
            // to column 7, row 7.
            get { return (this.MemoryNo - 1) / 8; }
        }
        /// <summary>
        /// 行番
        /// </summary>
        public int Row
        {
            get { return (this.MemoryNo - 1) % 8; }
        }

        /// <summary>
        /// Presetデータオブジェクト
        /// </summary>
        public PresetDataObj DataObj
        {
            get { return this._data as PresetDataObj; }
        }

        /// <summary>
        /// メモリ番号文字列(1～64)取得
        /// </summary>
        public string MemoryNoText
        {
            get { return (this.MemoryNo.ToString()); }
        }

        #region Setting Item

        /// <summary>
        /// 名称テキスト
        /// </summary>
        public string NameText
        {
            // The name is read from and written to the preset data object directly.
            get { return this.DataObj.NameText; }
            set { this.DataObj.NameText = value; }
        }

        /// <summary>
        /// クロスフェード時間アップダウンコントロールビューモデル
        /// </summary>
        public CrossFadeTimeUpDownCtrlViewModel UpDownCtrlViewModel
        {
            get
            {
                if (this._UpDownCtrlViewModel == null)
                {
                    // Created on first access and reused. It works on the same PresetDataObj as
                    // this item.
                    this._UpDownCtrlViewModel = new CrossFadeTimeUpDownCtrlViewModel(this.DataObj);
                }
                return this._UpDownCtrlViewModel;
            }
        }

        #endregion

        #endregion

        #region メソッド

        /// <summary>
        /// 内部クロスフェードタイムを一括入力
        /// </summary>
        /// <param name="unTime"></param>
        public void SetCrossFadeTimeForAll(uint unTime)
        {
            // The time is written straight into this preset's data object, without going through
            // the up/down view model.
            this.DataObj.CrossFadeTime = unTime;
        }

        /// <summary>
        /// OKコマンドのアクション(Dialog設定用UI用)
        /// </summary>
        public void OKExecute()
        {
            // The whole preset data object is handed back to DataStatic in a single call.
            DataStatic.Instance.SetPresetDataObj(this.DataObj);
        }

        #endregion
    }

    #endregion
}
