using System;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// レベルメータデータ
    /// </summary>
    public class LevelStatusObj : DataModelBase
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nInfo">レベルエリア情報</param>
        public LevelStatusObj(LevelAreaInfo nInfo)
        {
            LevelAreaInfo = nInfo;
            // Set through the field, so construction raises no change notification.
            _Level = -100;
        }
        #endregion

        /// <summary>
        /// レベルエリア情報
        /// </summary>
        public LevelAreaInfo LevelAreaInfo { get; private set; }

        #region レベル
        /// <summary>レベル</summary>
        private Int16 _Level;
        public Int16 Level
        {
            get { return _Level; }
            set
            {
                // Same-value writes are ignored, so repeated identical readings raise no
                // PropertyChanged.
                if (_Level == value) { return; }

                _Level = value;
                OnNotifyPropertyChanged("Level");
            }
        }
        #endregion
    }
}
