using System;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    //------------------
    /// <summary>
    /// コンタクトアウトプットデータオブジェクト
    /// </summary>
    public class ContactOutputTerminalDataObj : ContactTerminalDataObjBase
    {
        #region 構築/破棄
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nContactNo">コンタクト番号</param>
        public ContactOutputTerminalDataObj(int nContactNo)
            : base(nContactNo)
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        protected ContactOutputTerminalDataObj(ContactOutputTerminalDataObj org)
            : base(org)
        {
        }
        #endregion

        #region プロパティ
        public override bool IsOutput
        {
            get { return true; }
        }

        public override string ParameterText
        {
            get
            {
                switch (Function)
                {
                    case ContactFunction.OF_STLineSourceSelect:
                        // Parameter indexes the line source table directly, and a value outside
                        // the table throws.
                        return ContactDataObj.tbLineSourceText[Parameter];
                    case ContactFunction.OF_PresetMemoryLoad:
                    case ContactFunction.OF_ContactThroughOut:
                        return Parameter.ToString();
                    case ContactFunction.OF_RemoteSwitchedOut:
                        // Parameter is 0-based but shown 1-based. For example, Parameter 2 is
                        // shown as "3".
                        return (Parameter + 1).ToString();
                    default:
                        return string.Empty;
                }
            }
        }

        public override string PositionText
        {
            get
            {
                switch (Function)
                {
                    case ContactFunction.OF_ChannelOnOff:
                    case ContactFunction.OF_FaderTally:
                        return ContactDataObj.GetPositionRelatedChKind(Position).ToStringExt();
                    default:
                        return string.Empty;
                }
            }
        }
        #endregion

        #region オーバーライド
        protected override void InitializeData()
        {
            switch (Function)
            {
                case ContactFunction.OF_PresetMemoryLoad:
                case ContactFunction.OF_ContactThroughOut:
                    // 既定は端子と同じ番号
                    Parameter = ContactNo;
                    break;
                case ContactFunction.OF_RemoteSwitchedOut:
                    // Stored 0-based, so the default is shown as the contact's own number. For
                    // example, contact 3 stores 2.
                    Parameter = ContactNo - 1;
                    break;
                default:
                    Parameter = 0;
                    break;
            }
            // Fields not used by the function are zeroed, so RecalcFUNC packs no stale bytes.
            Control = 0;
            Position = 0;
            Selection = 0;
        }

        /// <summary>
        /// 入力端子と同じ詰め方 : 機能 bit0-7、以降の各バイトに機能ごとの値
        /// </summary>
        protected override void RecalcFUNC()
        {
            // Layout is function in bits 0-7, then one byte each at bits 8, 16 and 24. Each field
            // must fit in 0-255, because ApplyFUNC reads back only one byte per field. For
            // example, OF_STLineSourceSelect with Selection 1 and Parameter 2 packs the function
            // byte | 0x100 | 0x20000.
            uint uFUNC = Convert.ToUInt32(Function);
            uint uParameter = Convert.ToUInt32(Parameter);
            uint uFuncCtrl = Convert.ToUInt32(Control);
            uint uFuncPos = Convert.ToUInt32(Position);
            uint uFuncSel = Convert.ToUInt32(Selection);

            // Functions not listed pack only the function byte.
            switch (Function)
            {
                case ContactFunction.OF_Break:
                case ContactFunction.OF_Make:
                    uFUNC |= uFuncCtrl << 24;
                    break;
                case ContactFunction.OF_ChannelOnOff:
                case ContactFunction.OF_FaderTally:
                    uFUNC |= (uFuncPos << 8) | (uFuncSel << 16);
                    break;
                case ContactFunction.OF_STLineSourceSelect:
                    uFUNC |= (uFuncSel << 8) | (uParameter << 16);
                    break;
                case ContactFunction.OF_PresetMemoryLoad:
                    uFUNC |= uParameter << 8;
                    break;
                case ContactFunction.OF_ContactThroughOut:
                case ContactFunction.OF_RemoteSwitchedOut:
                    uFUNC |= uParameter << 16;
                    break;
            }
            _FUNC = uFUNC;
        }

        protected override void ApplyFUNC()
        {
            _Function = (ContactFunction)(int)(_FUNC & 0xff);
            // Everything is cleared first, so fields the decoded function does not use read as 0.
            _Parameter = 0;
            _Control = 0;
            _Position = 0;
            _Selection = 0;

            switch (_Function)
            {
                case ContactFunction.OF_Break:
                case ContactFunction.OF_Make:
                    _Control = Convert.ToInt32((_FUNC >> 24) & 0xff);
                    break;
                case ContactFunction.OF_ChannelOnOff:
                case ContactFunction.OF_FaderTally:
                    _Position = Convert.ToInt32((_FUNC >> 8) & 0xff);
                    _Selection = Convert.ToInt32((_FUNC >> 16) & 0xff);
                    break;
                case ContactFunction.OF_STLineSourceSelect:
                    _Selection = Convert.ToInt32((_FUNC >> 8) & 0xff);
                    _Parameter = Convert.ToInt32((_FUNC >> 16) & 0xff);
                    break;
                case ContactFunction.OF_PresetMemoryLoad:
                    _Parameter = Convert.ToInt32((_FUNC >> 8) & 0xff);
                    break;
                case ContactFunction.OF_ContactThroughOut:
                case ContactFunction.OF_RemoteSwitchedOut:
                    _Parameter = Convert.ToInt32((_FUNC >> 16) & 0xff);
                    break;
            }

            // Every field may change on decode, so all values and their texts are notified.
            OnNotifyPropertyChanged("Function");
            OnNotifyPropertyChanged("FunctionText");
            OnNotifyPropertyChanged("Parameter");
            OnNotifyPropertyChanged("ParameterText");
            OnNotifyPropertyChanged("Control");
            OnNotifyPropertyChanged("ControlText");
            OnNotifyPropertyChanged("Position");
            OnNotifyPropertyChanged("PositionText");
            OnNotifyPropertyChanged("Selection");
            OnNotifyPropertyChanged("SelectionText");
        }
        #endregion

        public override object Clone()
        {
            return new ContactOutputTerminalDataObj(this);
        }
    }
}
