using System;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ラインソース名称設定ViewModel
    /// </summary>
    public class LineSrcNameSettingViewModel : DataViewModelBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nInfo">ラインソース情報</param>
        /// <param name="bClone">名称オブジェクトを複製して編集するなら真</param>
        public LineSrcNameSettingViewModel(LineSourceInfo nInfo, bool bClone)
            : base(DataStatic.Instance.GetLineSrcNameObj(nInfo, bClone))
        {
            try
            {
                this.LineInfo = nInfo;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ

        /// <summary>
        /// ラインソース情報
        /// </summary>
        public LineSourceInfo LineInfo { get; private set; }

        /// <summary>
        /// ラインソース表示文字列 (例: ST1-A)
        /// </summary>
        public string SourceText
        {
            // Shows the stereo input and the source; for example, an ST2 info with source B gives
            // "ST2-B". Any info that is not ST1 is shown as 2.
            get { return string.Format("ST{0}-{1}", (LineInfo.IsST1 ? 1 : 2), LineInfo.Source); }
        }

        /// <summary>
        /// 名称DataObj
        /// </summary>
        public NameDataObj DataObj
        {
            get { return this._data as NameDataObj; }
        }

        /// <summary>
        /// 名称テキスト
        /// </summary>
        public string NameText
        {
            get { return this.DataObj.NameText; }
            // Writes straight into the name object, which is a copy only when the constructor was
            // given bClone true.
            set { this.DataObj.NameText = value; }
        }

        #endregion
    }
}
