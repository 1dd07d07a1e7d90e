/*
 * Models one contact input terminal: the function it performs plus that function's parameter,
 * control, position and selection values, packed into and unpacked from the inherited _FUNC word.
 * RecalcFUNC packs the current values using a byte layout that depends on the function, and
 * ApplyFUNC decodes _FUNC back into the backing fields, then announces every value together with
 * its display text. The text properties turn function, parameter and position into display
 * strings. A delegate supplied by the owner decides whether an external volume up/down terminal is
 * shown as a volume-down function; the copy constructor, Clone and PasteAllParameters all carry
 * this delegate along.
 */
using System;

using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data.Properties;

namespace MELDARIA.M864D.Data
{
    //------------------
    /// <summary>
    /// コンタクトインプットデータオブジェクト
    /// </summary>
    public class ContactInputTerminalDataObj : ContactTerminalDataObjBase
    {
        #region 変数定義

        /// <summary>
        /// Supplied by the owner and called with the contact number; it may be null, in which case
        /// no terminal counts as a volume-down terminal.
        /// </summary>
        private Func<int, bool> _dlgIsVolumeDownFunctionTerminal;

        #endregion

        #region 構築/破棄

        //-----------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nContactNo">コンタクト番号</param>
        /// <param name="dlgIsVolumeDownFunctionTerminal">ボリュームダウンの機能になっているか判定するデリゲート</param>
        public ContactInputTerminalDataObj(int nContactNo, Func<int, bool> dlgIsVolumeDownFunctionTerminal)
            :base(nContactNo)
        {
            try
            {
                _dlgIsVolumeDownFunctionTerminal = dlgIsVolumeDownFunctionTerminal;
            }
            catch (Exception e)
            {
                //ログ記録
                LoggingHelper.ErrorLog(e);

                throw e;
            }
        }

        //-----------
        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="org">元オブジェクト</param>
        protected ContactInputTerminalDataObj(ContactInputTerminalDataObj org)
            :base(org)
        {
            try
            {
                // The delegate reference is shared with the source, so both objects ask the same
                // owner.
                _dlgIsVolumeDownFunctionTerminal = org._dlgIsVolumeDownFunctionTerminal;
            }
            catch (Exception e)
            {
                //ログ記録
                LoggingHelper.ErrorLog(e);

                throw e;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 端子種別が出力かどうか
        /// </summary>
        public override bool IsOutput
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// FUNC文字列
        /// </summary>
        public override string FunctionText
        {
            get
            {
                // A volume up/down terminal that the owner marks as volume-down shows a dedicated
                // text instead of the generic function name.
                if (IsVolumeDownFunctionTerminal())
                {
                    return Resources.CF_EXTVolumeDown;
                }

                return Function.ToStringExt();
            }
        }

        /// <summary>
        /// PARAMETER文字列
        /// </summary>
        public override string ParameterText
        {
            get
            {
                switch (Function)
                {
                    case ContactFunction.IF_STLineSourceSelect:
                        // For line source select the parameter is used as an index into the lookup
                        // table, so it must lie within that table's range.
                        return ContactDataObj.tbLineSourceText[Parameter];
                    case ContactFunction.IF_PresetMemoryLoad:
                        return Parameter.ToString();
                    case ContactFunction.IF_RemoteCommand:
                        // Remote command numbers are stored zero-based and shown one-based: a
                        // stored 0 is displayed as 1.
                        return (Parameter + 1).ToString();
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// POSITION文字列
        /// </summary>
        public override string PositionText
        {
            get
            {
                switch (Function)
                {
                    case ContactFunction.IF_ChannelOnOff:
                    case ContactFunction.IF_EXTVolumeUpDown:
                        // Only channel on/off and external volume up/down use a position; it is
                        // shown as the channel kind it maps to.
                        ChKind nKind = ContactDataObj.GetPositionRelatedChKind(Position);
                        return nKind.ToStringExt();
                    default:
                        return string.Empty;
                }
            }
        }

        #endregion

        #region オーバーライド

        //-----------
        /// <summary>
        /// 初期値でデータ作成オーバーライド（継承先で必ず初期化処理を実装するべき）
        /// </summary>
        protected override void InitializeData()
        {
            // Defaults depend on the function. Preset memory load takes the contact number as its
            // parameter, and remote command takes the contact number minus one, so contact 3
            // stores 2, which is shown as 3. Every other function gets parameter 0, and control,
            // position and selection are 0 in every case.
            switch (Function)
            {
                case ContactFunction.IF_PresetMemoryLoad:
                    Parameter = ContactNo;
                    Control = 0;
                    Position = 0;
                    Selection = 0;
                    break;
                case ContactFunction.IF_EXTVolumeUpDown:
                case ContactFunction.OF_FaderTally:
                    Parameter = 0;
                    Control = 0;
                    Position = 0;
                    Selection = 0;
                    break;
                case ContactFunction.IF_RemoteCommand:
                    Parameter = ContactNo-1;
                    Control = 0;
                    Position = 0;
                    Selection = 0;
                    break;
                default:
                    Parameter = 0;
                    Control = 0;
                    Position = 0;
                    Selection = 0;
                    break;
            }

        }

        //-----------
        /// <summary>
        /// パラメータから_FUNCを再計算する処理
        /// </summary>
        protected override void RecalcFUNC()
        {
            UInt32 uFUNC = 0;

            // Convert.ToUInt32 throws OverflowException on a negative value, so all five values
            // must be zero or more when this runs.
            uint uFunction = Convert.ToUInt32(Function);
            uint uParameter = Convert.ToUInt32(Parameter);
            uint uFuncCtrl = Convert.ToUInt32(Control);
            uint uFuncPos = Convert.ToUInt32(Position);
            uint uFuncSel = Convert.ToUInt32(Selection);

            // FUNCTION

            uFUNC |= uFunction;

            // Byte 0 always holds the function code. Channel on/off puts position, selection and
            // control in bytes 1, 2 and 3; volume up/down puts position and selection in bytes 1
            // and 2; line source select puts selection in byte 1 and parameter in byte 2; preset
            // memory load puts parameter in byte 1; remote command puts position in byte 1 and
            // parameter in byte 2. Nothing masks the values before shifting, so a value above 255
            // would run into the next byte.
            switch (Function)
            {
                case ContactFunction.IF_ChannelOnOff:

                    uFuncPos <<= 8;
                    uFuncSel  <<= 16;
                    uFuncCtrl <<= 24;
                    uFUNC |= uFuncPos | uFuncSel | uFuncCtrl;

                    break;
                case ContactFunction.IF_EXTVolumeUpDown:

                    uFuncPos <<= 8;
                    uFuncSel <<= 16;

                    uFUNC |= uFuncPos | uFuncSel;

                    break;
                case ContactFunction.IF_STLineSourceSelect:

                    uFuncSel <<= 8;
                    uParameter <<= 16;

                    uFUNC |= uFuncSel | uParameter;

                    break;
                case ContactFunction.IF_PresetMemoryLoad:
                   
                    // Example: preset memory load with parameter 5 packs to 0x0500 ORed with the
                    // function code.
                    uParameter <<= 8;
                    uFUNC |= uParameter;

                    break;
                case ContactFunction.IF_RemoteCommand:

                    uFuncPos <<= 8;
                    uParameter <<= 16;
                    
                    uFUNC |= uFuncPos | uParameter;

                    break;
            }

            // Only the packed word changes here; the properties are not touched and no
            // notification is raised.
            _FUNC = uFUNC;
        }

        //-----------
        /// <summary>
        /// パラメータへ再計算結果を適用する処理
        /// </summary>
        protected override void ApplyFUNC()
        {
            // The low byte selects the function, and the other bytes are decoded with the same
            // per-function layout that RecalcFUNC writes; any value the layout does not carry is
            // reset to zero.
            uint uFunction = _FUNC & 0xff;

            _Function = (ContactFunction)(int)uFunction;

            // A function code with no case below keeps the previous parameter, control, position
            // and selection, although the notifications after the switch still fire.
            switch (_Function)
            {
                case ContactFunction.None:

                    _Parameter = 0;
                    _Control = 0;
                    _Position = 0;
                    _Selection = 0;
                    break;
                case ContactFunction.IF_ChannelOnOff:

                    _Parameter = 0;
                    // For channel on/off, a word of 0x030201xx decodes to position 1, selection 2
                    // and control 3.
                    _Control = Convert.ToInt32((_FUNC >> 24) & 0xff);
                    _Position = Convert.ToInt32((_FUNC >> 8) & 0xff);
                    _Selection = Convert.ToInt32((_FUNC >> 16) & 0xff);
                    break;
                case ContactFunction.IF_EXTVolumeUpDown:

                    _Parameter = 0;
                    _Control = 0;
                    _Position = Convert.ToInt32((_FUNC >> 8) & 0xff);
                    _Selection = Convert.ToInt32((_FUNC >> 16) & 0xff);
                    break;
                case ContactFunction.IF_STLineSourceSelect:

                    _Parameter = Convert.ToInt32((_FUNC >> 16) & 0xff);

                    _Control = 0;
                    _Position = 0;
                    _Selection = Convert.ToInt32((_FUNC >> 8) & 0xff);
                    break;
                case ContactFunction.IF_PresetMemoryLoad:

                    _Parameter = Convert.ToInt32((_FUNC >> 8) & 0xff);
                    _Control = 0;
                    _Position = 0;
                    _Selection = 0;
                    break;
                case ContactFunction.IF_RemoteCommand :

                    _Parameter = Convert.ToInt32((_FUNC >> 16) & 0xff);
                    _Control = 0;
                    _Position = Convert.ToInt32((_FUNC >> 8) & 0xff);
                    _Selection = 0;
                    break;
            }

            // Backing fields were written without their setters, so every value and its text
            // counterpart is announced here, since any of them may have changed with the new word.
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
        //-----------
        /// <summary>
        /// 機能ボリュームダウンの端子かどうかを取得する
        /// </summary>
        /// <returns>ボリュームダウンボックスの機能</returns>
        public bool IsVolumeDownFunctionTerminal()
        {
            // All three conditions must hold; because of short-circuiting, the delegate is called
            // only for volume up/down terminals and only when one was supplied.
            if(Function == ContactFunction.IF_EXTVolumeUpDown &&
               _dlgIsVolumeDownFunctionTerminal != null &&
               _dlgIsVolumeDownFunctionTerminal(ContactNo))
            {
                return true;
            }

            return false;
        }

        #region ICopyPasteData メンバ(障害フラグ･機能ボリュームダウン判定引継ぎアリ)

        //-----------
        /// <summary>
        /// パラメータのペースト(障害フラグ･機能ボリュームダウン判定引継ぎアリ)
        /// </summary>
        /// <param name="objConfigData">ペーストソース</param>
        public override void PasteAllParameters(IConfigDialogData objConfigData)
        {
            // A source of any other type is ignored entirely; a matching source also hands over
            // its volume-down delegate after the base copy.
            if (objConfigData is ContactInputTerminalDataObj)
            {
                base.PasteAllParameters(objConfigData);
                _dlgIsVolumeDownFunctionTerminal = (objConfigData as ContactInputTerminalDataObj)._dlgIsVolumeDownFunctionTerminal;
            }
        }
        #endregion

        #region ICloneable メンバ(障害フラグ･機能ボリュームダウン判定引継ぎアリ)

        //-----------
        /// <summary>
        /// クローン(障害フラグ･機能ボリュームダウン判定引継ぎアリ)
        /// </summary>
        /// <returns>クローンされたオブジェクト</returns>
        public override object Clone()
        {
            // The copy constructor carries the delegate over, so the clone classifies volume-down
            // terminals in the same way.
            return new ContactInputTerminalDataObj(this);
        }
        #endregion
    }
}
