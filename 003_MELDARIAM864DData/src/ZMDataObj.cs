using System;
using System.IO;
using System.Collections.Generic;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 自動マイク(ZM) 1台分の設定データ (形式・ボタン機能・機能名称)
    /// </summary>
    [Serializable]
    public class ZMDataObj : DataModelBase, IStaticData, IConfigDialogData, ICloneable
    {
        #region メンバ変数
        private ZMType _RMType;
        private List<ZMFuncDataObj> _lstFuncData = new List<ZMFuncDataObj>();
        private List<NameDataObj> _lstFuncName = new List<NameDataObj>();
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nIDNo">ID番号(1起算)</param>
        public ZMDataObj(int nIDNo)
        {
            try
            {
                IDNo = nIDNo;
                // Adds one function entry and one name per slot, M_ZM_FUNC of each. The two lists
                // stay index-aligned, which PasteAllParameters, Read and Write rely on.
                for (int nIndex = 0; nIndex < DataConst.M_ZM_FUNC; nIndex++)
                {
                    _lstFuncData.Add(new ZMFuncDataObj(nIndex, this));
                    _lstFuncName.Add(new NameDataObj());
                }
                // Runs after the lists are filled, so every slot gets reset.
                InitializeData();
            }
            catch (Exception ex)
            {
                // Logs, then rethrows, so a construction failure still reaches the caller.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region プロパティ
        /// <summary>ID番号(1起算)</summary>
        public int IDNo { get; private set; }

        /// <summary>接続ポート : ID 1～8 は A、9～16 は B</summary>
        public ZMPort ZMPort
        {
            // IDs up to DataConst.M_ZM_A map to port A, and every higher ID maps to B.
            get { return IDNo <= DataConst.M_ZM_A ? ZMPort.A : ZMPort.B; }
        }

        /// <summary>ZM形式</summary>
        public ZMType RMType
        {
            get { return _RMType; }
            set
            {
                // There is no equality check. Every set raises all three notifications, because
                // ButtonNum and HasVolume derive from the type.
                _RMType = value;
                OnNotifyPropertyChanged("RMType");
                OnNotifyPropertyChanged("ButtonNum");
                OnNotifyPropertyChanged("HasVolume");
            }
        }

        /// <summary>ボタン数</summary>
        public int ButtonNum
        {
            get { return DataConst.GetZMButtonNum(_RMType); }
        }

        /// <summary>ボリュームの有無</summary>
        public bool HasVolume
        {
            get { return DataConst.DoesZMVolumeHave(_RMType); }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 機能データ取得(0起算、範囲外は null)
        /// </summary>
        public ZMFuncDataObj GetFuncData(int nFuncIndex)
        {
            if (nFuncIndex < 0 || nFuncIndex >= _lstFuncData.Count) return null;
            return _lstFuncData[nFuncIndex];
        }

        /// <summary>
        /// 機能名称取得(0起算、範囲外は null)
        /// </summary>
        public NameDataObj GetFuncName(int nFuncIndex)
        {
            if (nFuncIndex < 0 || nFuncIndex >= _lstFuncName.Count) return null;
            return _lstFuncName[nFuncIndex];
        }

        /// <summary>
        /// 指定ボタンが対象機能のペアの下ボタンかどうか。
        /// 前のボタンが同じ機能で、かつ前のボタン自身が下ボタンでなければ下ボタンとなる。
        /// </summary>
        public bool IsDownFunctionTerminal(int nFuncIndex, ZMFunction nTargetFunction)
        {
            // Walks back through consecutive slots with the target function, alternating up and
            // down. Example: slots 0,1,2 all hold the target, so 0 is false (no slot before it), 1
            // is true and 2 is false. A volume slot or a different function ends the chain.
            ZMFuncDataObj objBefore = GetFuncData(nFuncIndex - 1);
            if (objBefore == null || objBefore.IsVolume || objBefore.Function != nTargetFunction)
            {
                return false;
            }
            return !IsDownFunctionTerminal(nFuncIndex - 1, nTargetFunction);
        }

        /// <summary>
        /// 貼り付け
        /// </summary>
        public void PasteData(object objData)
        {
            // Anything that is not a ZMDataObj is ignored.
            ZMDataObj objSrc = objData as ZMDataObj;
            if (objSrc != null)
            {
                // ID・ポートは貼り付け先のまま
                PasteAllParameters(objSrc);
            }
        }

        /// <summary>
        /// クリア
        /// </summary>
        public void ClearData()
        {
            InitializeData();
        }

        public void PasteAllParameters(IConfigDialogData objConfigData)
        {
            ZMDataObj objSrc = objConfigData as ZMDataObj;
            if (objSrc == null) return;

            // IDNo is not copied. Indexing the source by this object's count works because both
            // lists are built with M_ZM_FUNC slots.
            RMType = objSrc.RMType;
            for (int nIndex = 0; nIndex < _lstFuncData.Count; nIndex++)
            {
                _lstFuncData[nIndex].SetData(objSrc._lstFuncData[nIndex].GetData());
                _lstFuncName[nIndex].PasteAllParameters(objSrc._lstFuncName[nIndex]);
            }
        }

        public object Clone()
        {
            // Builds a new object with the same ID, so the clone gets its own function and name
            // objects, then copies the values.
            ZMDataObj objClone = new ZMDataObj(IDNo);
            objClone.PasteAllParameters(this);
            return objClone;
        }
        #endregion

        #region IStaticData
        /// <summary>
        /// 形式(1byte)、機能データ(4byte×9)、機能名称(40byte×9)
        /// </summary>
        public void Read(Stream ms, uint nFileVersion)
        {
            // The reader is left undisposed, so the caller's stream stays open for the name reads
            // that follow.
            BinaryReader br = new BinaryReader(ms);
            // Written to the field, not the property, so notifications are raised once at the end,
            // after everything is read. The order is type byte, one UInt32 per slot, then names,
            // matching Write.
            _RMType = (ZMType)br.ReadByte();
            foreach (ZMFuncDataObj objFunc in _lstFuncData)
            {
                objFunc.SetData(br.ReadUInt32());
            }
            foreach (NameDataObj objName in _lstFuncName)
            {
                objName.Read(ms, nFileVersion);
            }
            OnNotifyPropertyChanged("RMType");
            OnNotifyPropertyChanged("ButtonNum");
            OnNotifyPropertyChanged("HasVolume");
        }

        public void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(Convert.ToByte(_RMType));
            foreach (ZMFuncDataObj objFunc in _lstFuncData)
            {
                bw.Write(objFunc.GetData());
            }
            // Flushed before the names are written straight to the stream, which keeps the type
            // and function data ahead of them.
            bw.Flush();
            foreach (NameDataObj objName in _lstFuncName)
            {
                objName.Write(ms);
            }
        }

        public void InitializeData()
        {
            // Goes through the setter, so a reset also notifies ButtonNum and HasVolume.
            RMType = ZMType.None;
            foreach (ZMFuncDataObj objFunc in _lstFuncData)
            {
                objFunc.SetData(0);
            }
            foreach (NameDataObj objName in _lstFuncName)
            {
                objName.InitializeData();
            }
        }
        #endregion
    }
}
