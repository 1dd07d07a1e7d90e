/*
 * Holds the live contact status of one input or output terminal. Direction and terminal number are
 * fixed at construction, and the status raises a change notification only when its value actually
 * differs.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 接点 ステータス データオブジェクトクラス
    /// </summary>
    public class ContactTerminalStatusObj : DataModelBase
    {
        /// <summary> コンストラクタ </summary>
        public ContactTerminalStatusObj(Boolean bOutput, Int32 nTerminalNo)
        {
            try
            {
                IsOutput = bOutput;
                TerminalNo = nTerminalNo;
            }
            catch (Exception exp)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }

        /// <summary> 出力かどうか </summary>
        public Boolean IsOutput { get; private set; }

        /// <summary> 端子番号 </summary>
        public Int32 TerminalNo { get; private set; }

        
        /// <summary> 接点ステータス </summary>
        private Int16 _ContactStatus;
       
        public Int16 ContactStatus
        {
            get { return _ContactStatus; }
            set
            {
                Int16 _val = value;
                // Skipping the notification on equal values means repeated identical status
                // updates do not refresh bindings.
                if (_ContactStatus != _val)
                {
                    _ContactStatus = _val;
                    OnNotifyPropertyChanged("ContactStatus");
                }
            }
        }
    }
}
