/*
 * Holds the live recognition status for one zone identifier, fixed at construction. A change
 * notification is raised only when the status actually changes.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// ゾーン認識ステータスデータオブジェクトクラス
    /// </summary>
    public class ZMRecognizeStatusObj : DataModelBase
    {
        /// <summary> コンストラクタ </summary>
        public ZMRecognizeStatusObj(Int32 nIDNo)
        {
            try
            {
                IDNo = nIDNo;
            }
            catch (Exception exp)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }

        /// <summary> IDNo </summary>
        public Int32 IDNo { get; private set; }

        private Int16 _RecognizeStatus;

        public Int16 RecognizeStatus
        {
            get { return _RecognizeStatus; }
            set
            {
                Int16 _val = value;
                // Equal values are skipped, so repeated identical updates do not refresh bindings.
                if (_RecognizeStatus != _val)
                {
                    _RecognizeStatus = _val;
                    OnNotifyPropertyChanged("RecognizeStatus");
                }
            }
        }
    }
}
