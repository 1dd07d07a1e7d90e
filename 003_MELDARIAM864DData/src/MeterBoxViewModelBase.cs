using System;
using System.Windows;
using System.Windows.Input;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// メーターBoxのViewModel基底クラス
    /// パラメータデータを持たず、BoxEntity からレベルを参照する。
    /// 編集・コピー・ペーストの対象外
    /// </summary>
    public abstract class MeterBoxViewModelBase : ViewModelBase, IBoxViewModel, IActiveExpressionViewModel
    {
        /// <summary>Box選択用コマンド</summary>
        private ICommand _BoxSelectCmd;

        protected MeterBoxViewModelBase(BoxEntity entBox)
        {
            this.BoxEntity = entBox;
        }

        public BoxEntity BoxEntity { get; private set; }
        public BoxType BoxType { get { return BoxEntity.BoxType; } }

        /// <summary>
        /// Meter boxes are never protected and always enabled.
        /// </summary>
        public bool IsProtected { get { return false; } }
        public bool IsEnabledCtrl { get { return true; } }

        public ICommand BoxSelectCmd
        {
            get
            {
                // Created on first access, then the same command is reused.
                if (_BoxSelectCmd == null)
                    _BoxSelectCmd = new BoxSelectCommand(this);
                return _BoxSelectCmd;
            }
        }

        /// <summary>
        /// Looked up on every read, not cached, so IsActive follows the current active object for
        /// this BoxEntity.
        /// </summary>
        public ActiveExpressionObj ActiveObj { get { return DataDynamic.Instance.GetActiveDataObj(BoxEntity); } }
        public bool IsActive { get { return ActiveObj.IsActive; } }

        /// <summary>
        /// Paste is always refused, serialization yields null and paste does nothing, which keeps
        /// meter boxes out of copy and paste.
        /// </summary>
        public Func<IDataObject, bool> IsEnablePasteFunc { get { return (objData) => false; } }
        public Func<object> SerializeDataFunc { get { return () => null; } }
        public Action<object> PasteDataAction { get { return (objData) => { }; } }
    }
}
