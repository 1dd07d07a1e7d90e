/*
 * Shows one byte of an ExtCmdParamDataObj's ParamData, chosen by DataIndex, as hex text for
 * editing and display. All reads and writes go through DataByte, which wraps that single byte in a
 * one-element array for BinaryHelper and BitConverter. A write also calls NotifiParamDataChanged
 * on the data object. When the data object reports a ParamData or ParamLength change, the three
 * derived properties are raised again so that bindings re-read them.
 */
using System.ComponentModel;
using System.Linq;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.UsabilityHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    public class ParamDataItemViewModel : DataViewModelBase
    {
        private ExtCmdParamDataObj DataObj { get { return _data as ExtCmdParamDataObj; } }

        public int DataIndex { get; private set; }

        #region Constructor/Destructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nDataIndex">対象とするDataObj</param>
        /// <param name="objData">対象とするDataObj</param>
        public ParamDataItemViewModel(int nDataIndex, ExtCmdParamDataObj objData)
            : base(objData)
        {
            try
            {
                DataIndex = nDataIndex;
            }

            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion
        private byte[] DataByte
        {
            get
            {
                // A new one-element array is built on every read, so changing the returned array
                // does not change ParamData.
                return new byte[] { DataObj.ParamData[DataIndex] };
            }
            set
            {
                // Only the first element of the given array is stored, and NotifiParamDataChanged
                // is called after the write.
                DataObj.ParamData[DataIndex] = value[0];
                DataObj.NotifiParamDataChanged();
            }
        }
        /// <summary>
        /// 16進数表記でパラメーターデータにアクセスするプロパティ
        /// </summary>
        public string ParamDataText
        {
            get { return BinaryHelper.ToHexString(DataByte); }
            set 
            {
                //  文字列を16進数表記でバイナリに変換
                var data = BinaryHelper.FromHexString(value);
                var result = new byte[1];
                // Only the first decoded byte is kept and any further bytes are dropped. If
                // nothing decodes, 0 is written.
                if (data.Length > 0)
                {
                    result[0] = data[0];
                }
                else
                {
                    result[0] = 0;
                }

                DataByte = result;
            }
        }

        /// <summary>
        /// Param Dataを16進数表記にして取り出す
        /// </summary>
        public string ParamDataHEXText
        {
            get
            {
                if (IsEnableData == false)
                {
                    return "-";
                }
                
                // BitConverter.ToString gives two uppercase hex digits for one byte, so 0x1A shows
                // as "0x1A" and 5 shows as "0x05".
                return "0x" + System.BitConverter.ToString(DataByte);
            }
        }

        /// <summary>
        /// データが使用可能か
        /// </summary>
        public bool IsEnableData
        {
            get
            {
                // An index at or past the used length disables the item. With ParamLength 3,
                // indices 0 to 2 are enabled and index 3 shows "-".
                if (DataIndex >= DataObj.ParamLength)
                {
                    return false;
                }
                return true;
            }
        }

        #region Public Functions(Override)

        /// <summary>
        /// ビジネスクラス側でプロパティが変更されたときに呼び出される
        /// ※　XxxDataObjクラスは本クラスの呼び出し元にしないこと
        /// </summary>
        /// <param name="sender">inherit from the ModelBase class</param>
        /// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                // Either property can change the byte at DataIndex or whether it is in range, so
                // all three derived properties are raised.
                if (e.PropertyName == "ParamData" || e.PropertyName == "ParamLength")
                {
                    OnPropertyChanged("IsEnableData");
                    OnPropertyChanged("ParamDataText");
                    OnPropertyChanged("ParamDataHEXText");
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged and not rethrown, so a failure here does not reach the code
                // that raised the change.
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion
    }
}
