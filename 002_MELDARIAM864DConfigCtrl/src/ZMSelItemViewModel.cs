/*
 * Item view model for one entry of the ZM selection screen, wrapping a ZMDataObj held by the base
 * class. It derives display values from that data: a type text, a hex address, and a grid column
 * and row. When the data's RMType changes, it raises a change for the type text. Its copy, paste
 * and clear commands move the object through the system clipboard under the "ZMDataObj" format or
 * reset it.
 */
using System;

using System.ComponentModel;
using System.Windows.Input;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ZM選択画面ｱｲﾃﾑViewModel
    /// </summary>
    public class ZMSelItemViewModel : DataViewModelBase
    {
        /// <summary>
        /// Commands are created lazily on first get and then reused, so a binding always receives
        /// the same instance.
        /// </summary>
        ICommand _ZMCopyCmd;
        ICommand _ZMPasteCmd;
        ICommand _ZMClearCmd;

        public ZMSelItemViewModel(ZMDataObj objData)
            : base(objData)
        {
        }


        #region Properties

        /// <summary>
        /// Cast of the base-held data, which yields null if the base holds another type; the
        /// derived properties below would then throw.
        /// </summary>
        public ZMDataObj DataObj 
        {
            get
            {
                return _data as ZMDataObj;
            }
        }

        public string ZMTypeText
        {
            get
            {
                return DataObj.RMType.ToStringExt();
            }
        }

        public string AddressText
        {
            get
            {
                // The address is the zero-based ID in uppercase hex: IDNo 12 gives 11, shown as
                // "ADDRESS  B".
                return "ADDRESS  " + (DataObj.IDNo-1).ToString("X");
            }
        }
        public int Col
        {
            get
            {
                // Eight columns per row: IDNo 12 gives (12-1)%8 = 3, and IDNo 9 gives 0.
                return (DataObj.IDNo - 1) % 8;
            }
        }
        public int Row
        {
            get
            {
                // The row is the numeric value of the ZMPort enum, independent of IDNo.
                return ((int)DataObj.ZMPort);
            }
        }

        /// <summary>
        /// 入力コピー
        /// </summary>
        public ICommand ZMCopyCmd
        {
            get
            {
                if (_ZMCopyCmd == null)
                {
                    _ZMCopyCmd = new MVVMHelper.DelegateCommand(new Action(ZMCopyExecute));
                }
                return _ZMCopyCmd;
            }
        }
        /// <summary>
        /// 入力ペースト
        /// </summary>
        public ICommand ZMPasteCmd
        {
            get
            {
                if (_ZMPasteCmd == null)
                {
                    // Only paste has a can-execute check, so it is disabled while the clipboard
                    // lacks "ZMDataObj" data; copy and clear have none.
                    _ZMPasteCmd = new MVVMHelper.DelegateCommand(new Action(ZMPasteExecute),
                                                                 new Func<bool>(ZMPasteCanExecute));
                }
                return _ZMPasteCmd;
            }
        }
        /// <summary>
        /// 入力クリア
        /// </summary>
        public ICommand ZMClearCmd
        {
            get
            {
                if (_ZMClearCmd == null)
                {
                    _ZMClearCmd = new MVVMHelper.DelegateCommand(new Action(ZMClearExecute));
                }
                return _ZMClearCmd;

            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// DataModel変更通知処理
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Base handling runs first. Only an RMType change needs the extra notification,
                // because ZMTypeText is computed from it.
                base.DataModel_NotifyPropertyChanged(sender, e);

                if (e.PropertyName == "RMType")
                {
                    OnPropertyChanged("ZMTypeText");

                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failing notification does not reach the
                // data model that raised it.
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 入力コピー 操作
        /// </summary>
        void ZMCopyExecute()
        {
            // Stores the data object under the custom "ZMDataObj" format that paste and its
            // can-execute check look for.
            System.Windows.Clipboard.SetData("ZMDataObj", DataObj);
        }

        /// <summary>
        /// 入力ペースト 操作
        /// </summary>
        void ZMPasteExecute()
        {
            System.Windows.IDataObject data = System.Windows.Clipboard.GetDataObject();
            if (data.GetDataPresent("ZMDataObj"))
            {
                object objData = data.GetData("ZMDataObj");
                // The null check keeps PasteData from being called without an object.
                if (objData != null)
                {
                    // The data object's PasteData decides how the pasted values are applied.
                    DataObj.PasteData(objData);
                }
            }
        }
        /// <summary>
        /// 入力ペースト 操作可能確認
        /// </summary>
        /// <returns>ペースト可能=true</returns>
        bool ZMPasteCanExecute()
        {
            System.Windows.IDataObject data = System.Windows.Clipboard.GetDataObject();
            return data.GetDataPresent("ZMDataObj");
        }

        /// <summary>
        /// 入力クリア 操作
        /// </summary>
        void ZMClearExecute()
        {
            // Clearing is left to the data object; the clipboard is not touched here.
            DataObj.ClearData();
        }

        #endregion
    }
}
