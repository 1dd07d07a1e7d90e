using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data.Properties;

namespace MELDARIA.M864D.Data
{
    //------------------
    /// <summary>
    /// コンタクト端子データオブジェクト基底クラス
    /// 端子1つ分の機能設定を32bitのFUNC値として保持する
    /// </summary>
    public abstract class ContactTerminalDataObjBase : DataModelBase, IConfigDialogData, ICloneable
    {
        #region 変数定義
        /// <summary>
        /// _FUNC is the value that gets stored and copied. The separate fields are decoded from it
        /// by ApplyFUNC.
        /// </summary>
        protected uint _FUNC;
        protected ContactFunction _Function;
        protected int _Parameter;
        protected int _Control;
        protected int _Position;
        protected int _Selection;
        #endregion

        #region 構築/破棄
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nContactNo">コンタクト番号</param>
        protected ContactTerminalDataObjBase(int nContactNo)
        {
            ContactNo = nContactNo;
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="org">元オブジェクト</param>
        protected ContactTerminalDataObjBase(ContactTerminalDataObjBase org)
        {
            ContactNo = org.ContactNo;
            // The copy goes through the FUNC value, so the new object decodes exactly the same
            // fields as the original.
            SetData(org.GetData());
        }
        #endregion

        #region プロパティ
        /// <summary>コンタクト番号(1起算)</summary>
        public int ContactNo { get; private set; }

        /// <summary>端子種別が出力かどうか</summary>
        public abstract bool IsOutput { get; }

        /// <summary>機能。変更時は他の値を機能の初期値にする</summary>
        public ContactFunction Function
        {
            get { return _Function; }
            set
            {
                // Order matters. InitializeData sets defaults through the property setters, which
                // already pack with the new function. RecalcFUNC then builds the final value, and
                // ApplyFUNC decodes it back and notifies every property.
                _Function = value;
                InitializeData();
                RecalcFUNC();
                ApplyFUNC();
            }
        }

        public int Parameter
        {
            get { return _Parameter; }
            // No range check is done here. RecalcFUNC runs at once, so GetData always reflects the
            // latest set.
            set { _Parameter = value; RecalcFUNC(); OnNotifyPropertyChanged("Parameter"); OnNotifyPropertyChanged("ParameterText"); }
        }

        public int Control
        {
            get { return _Control; }
            set { _Control = value; RecalcFUNC(); OnNotifyPropertyChanged("Control"); OnNotifyPropertyChanged("ControlText"); }
        }

        public int Position
        {
            get { return _Position; }
            set
            {
                _Position = value; RecalcFUNC();
                // SelectionText depends on the channel kind derived from Position, so it is
                // notified here too.
                OnNotifyPropertyChanged("Position"); OnNotifyPropertyChanged("PositionText"); OnNotifyPropertyChanged("SelectionText");
            }
        }

        public int Selection
        {
            get { return _Selection; }
            set { _Selection = value; RecalcFUNC(); OnNotifyPropertyChanged("Selection"); OnNotifyPropertyChanged("SelectionText"); }
        }

        /// <summary>FUNC文字列</summary>
        public virtual string FunctionText
        {
            get { return Function.ToStringExt(); }
        }

        /// <summary>PARAMETER文字列</summary>
        public abstract string ParameterText { get; }

        /// <summary>POSITION文字列</summary>
        public abstract string PositionText { get; }

        /// <summary>CONTROL文字列</summary>
        public virtual string ControlText
        {
            get
            {
                switch (Function)
                {
                    case ContactFunction.IF_ChannelOnOff:
                        // Control indexes these tables directly, and an out-of-range value throws.
                        return ContactDataObj.tbMomentaryLatch[Control];
                    case ContactFunction.OF_Break:
                    case ContactFunction.OF_Make:
                        return ContactDataObj.tbMakePulse[Control];
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>SELECTION文字列</summary>
        public virtual string SelectionText
        {
            get
            {
                switch (Function)
                {
                    case ContactFunction.IF_ChannelOnOff:
                    case ContactFunction.IF_EXTVolumeUpDown:
                    case ContactFunction.OF_ChannelOnOff:
                    case ContactFunction.OF_FaderTally:
                        switch (ContactDataObj.GetPositionRelatedChKind(Position))
                        {
                            case ChKind.StereoInput:
                                // Selection is 0-based. For example, Selection 0 on a stereo input
                                // is shown as "ST 1".
                                return "ST " + (Selection + 1).ToString();
                            case ChKind.RecOutput:
                                return ContactDataObj.tbRecOutChNoText[Selection];
                            default:
                                return (Selection + 1).ToString();
                        }
                    case ContactFunction.IF_STLineSourceSelect:
                    case ContactFunction.OF_STLineSourceSelect:
                        return "ST " + (Selection + 1).ToString();
                    default:
                        return string.Empty;
                }
            }
        }
        #endregion

        #region FUNC値
        public uint GetData()
        {
            return _FUNC;
        }

        public void SetData(uint uFUNC)
        {
            // All fields are rebuilt from the raw value without calling RecalcFUNC, so _FUNC keeps
            // exactly the value given.
            _FUNC = uFUNC;
            ApplyFUNC();
        }
        #endregion

        #region 継承先で実装
        /// <summary>機能の初期値でデータ作成</summary>
        protected abstract void InitializeData();
        /// <summary>パラメータから_FUNCを再計算</summary>
        protected abstract void RecalcFUNC();
        /// <summary>_FUNCからパラメータへ適用</summary>
        protected abstract void ApplyFUNC();
        #endregion

        #region IConfigDialogData / ICloneable
        public virtual void PasteAllParameters(IConfigDialogData objConfigData)
        {
            ContactTerminalDataObjBase objData = objConfigData as ContactTerminalDataObjBase;
            // Pasting from an object that is not a contact terminal does nothing. Otherwise the
            // raw FUNC value is copied whole.
            if (objData != null)
            {
                SetData(objData.GetData());
            }
        }

        public abstract object Clone();
        #endregion

        /// <summary>機能メニュー項目文字列(アクセスキー付き)</summary>
        public static string GetContactFunctionItemString(ContactFunction nFunction)
        {
            switch (nFunction)
            {
                // These resources carry the menu access key. A function without a case falls back
                // to its plain display string.
                case ContactFunction.None: return Resources.CF_None_;
                case ContactFunction.IF_ChannelOnOff:
                case ContactFunction.OF_ChannelOnOff: return Resources.CF_ChannelOnOff_;
                case ContactFunction.IF_EXTVolumeUpDown: return Resources.CF_EXTVolumeUpDown_;
                case ContactFunction.IF_STLineSourceSelect:
                case ContactFunction.OF_STLineSourceSelect: return Resources.CF_STLineSourceSelect_;
                case ContactFunction.IF_PresetMemoryLoad:
                case ContactFunction.OF_PresetMemoryLoad: return Resources.CF_PresetMemoryLoad_;
                case ContactFunction.IF_RemoteCommand: return Resources.CF_RemoteCommand_;
                case ContactFunction.OF_Break: return Resources.CF_Break_;
                case ContactFunction.OF_Make: return Resources.CF_Make_;
                case ContactFunction.OF_ContactThroughOut: return Resources.CF_ContactThroughOut_;
                case ContactFunction.OF_RemoteSwitchedOut: return Resources.CF_RemoteSwitchedOut_;
                case ContactFunction.OF_FaderTally: return Resources.CF_FaderTally_;
                default: return nFunction.ToStringExt();
            }
        }
    }
}
