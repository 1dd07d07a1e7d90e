using System;
using System.Collections.ObjectModel;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// 外部コマンドパラメータ1件分のViewModel
    /// </summary>
    public class CmdParameterItemViewModel : DataViewModelBase
    {
        /// <summary>
        /// パラメータデータ(1Byteごと)のViewModel
        /// </summary>
        private ObservableCollection<ParamDataItemViewModel> _ParamDataItemViewModels = new ObservableCollection<ParamDataItemViewModel>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">パラメータDataObj</param>
        public CmdParameterItemViewModel(ExtCmdParamDataObj objData)
            : base(objData)
        {
            try
            {
                // 受信データ(56Byte)分作成
                for (int nIndex = 0; nIndex < objData.ParamData.Length; nIndex++)
                {
                    // One item per byte of ParamData, indexed from 0, so the whole buffer is
                    // covered whatever ParamLength currently is.
                    _ParamDataItemViewModels.Add(new ParamDataItemViewModel(nIndex, objData));
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ

        private ExtCmdParamDataObj DataObj
        {
            get { return _data as ExtCmdParamDataObj; }
        }

        /// <summary>
        /// パラメータ番号
        /// </summary>
        public int ParamNo
        {
            get { return DataObj.ParamNo; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string NameText
        {
            get { return DataObj.NameText; }
            set { DataObj.NameText = value; }
        }

        /// <summary>
        /// 有効データ長
        /// </summary>
        public int ParamLength
        {
            get { return (int)DataObj.ParamLength; }
            set
            {
                // 0～56Byteの範囲で設定する
                if (value < 0 || value > DataObj.ParamData.Length) { return; }
                // A value outside 0 to ParamData.Length is dropped without error and the old
                // length stays; for example, 57 against a 56-byte buffer is ignored.
                DataObj.ParamLength = (uint)value;
            }
        }

        /// <summary>
        /// パラメータデータ(1Byteごと)のViewModel
        /// </summary>
        public ObservableCollection<ParamDataItemViewModel> ParamDataItemViewModels
        {
            get { return _ParamDataItemViewModels; }
        }

        #endregion

        /// <summary>
        /// 破棄操作
        /// </summary>
        protected override void OnDispose(bool bDisposing)
        {
            // Child items are disposed only on an explicit dispose that has not already run; the
            // base call runs in every case.
            if (!_IsDisposed && bDisposing)
            {
                foreach (ParamDataItemViewModel x in _ParamDataItemViewModels)
                {
                    x.Dispose();
                }
            }
            base.OnDispose(bDisposing);
        }
    }
}
