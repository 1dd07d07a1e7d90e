/*
 * Wraps an ExtCmdTargetDataObj for display in a target list, exposing its number and name with
 * fallbacks of 0 and "None" when the wrapped data is missing or of another type.
 */
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ターゲットリストアイテムViewModelクラス。
    /// </summary>
    public class TargetListItemViewModel : DataViewModelBase {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="objData">データオブジェクト</param>
        public TargetListItemViewModel( ExtCmdTargetDataObj objData )
            : base( objData ){
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 本ViewModelが担当するデータオブジェクトを返します。
        /// </summary>
        public ExtCmdTargetDataObj DataObj {
            // The as-cast yields null when the base data is not an ExtCmdTargetDataObj; the
            // properties below check for that.
            get { return _data as ExtCmdTargetDataObj; }
        }

        /// <summary>
        /// ターゲット番号を返します。
        /// </summary>
        public int TargetNo {
            get { return (null == DataObj) ? 0 : DataObj.TargetNo; }
        }
        /// <summary>
        /// ターゲット名を表す文字列を返します。
        /// </summary>
        public string NameText {
            get {
                // A null data object is shown as "None" rather than as an empty name.
                return (null == DataObj) ? "None" : DataObj.NameText;
            }
        }
        #endregion
    }
}
