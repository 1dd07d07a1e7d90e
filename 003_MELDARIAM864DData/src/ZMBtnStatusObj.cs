using System;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// ZMボタンステータスデータ
    /// </summary>
    public class ZMBtnStatusObj : DataModelBase
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nBtnNo">ボタン番号</param>
        public ZMBtnStatusObj(Int32 nBtnNo)
        {
            // The button number is set only here; BtnStatus starts at 0.
            BtnNo = nBtnNo;
        }
        #endregion

        #region ボタン番号
        /// <summary>
        /// ボタン番号
        /// </summary>
        public Int32 BtnNo { get; private set; }
        #endregion

        #region ボタンステータスデータ
        /// <summary>ボタンステータスデータ</summary>
        private byte _BtnStatus;
        public byte BtnStatus
        {
            get { return _BtnStatus; }
            set
            {
                // Writing the same status is ignored, so PropertyChanged fires only on a real
                // change.
                if (_BtnStatus == value) { return; }

                _BtnStatus = value;
                OnNotifyPropertyChanged("BtnStatus");
            }
        }
        #endregion
    }
}
