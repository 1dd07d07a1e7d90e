/*
 * Models one button's function setting on a ZM remote as a single 32-bit word. The low byte holds
 * the ZMFunction, and the upper bits hold up to two parameters, packed as bytes or, for the matrix
 * functions, as 6-bit fields. Changing Function resets the parameters through InitParameters. The
 * Parameter1 and Parameter2 setters each rebuild the whole word, so setting Parameter1 clears
 * Parameter2, and the two must be set in that order. Through its parent ZMDataObj, UpDownBtnCare
 * and LinkedItemCare read and change neighbouring buttons by index to keep paired up and down
 * buttons consistent.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
namespace MELDARIA.M864D.Data
{
    [Serializable()]
    public class ZMFuncDataObj : DataModelBase, IConfigDialogData, ICloneable
    {
        /// <summary>
        /// Bits 0-7 hold the function. Byte-style functions use bits 8-15 and 16-23; matrix
        /// functions use input at bits 8-13, output at 14-19 and mix at 20-25.
        /// </summary>
        private uint _FuncInfo;
        private ZMDataObj _ParentDataObj;
        public ZMFuncDataObj(int nFuncIndex, ZMDataObj objParentData)
        {
            try
            {
                // _FuncInfo starts at 0, so Function reads as the enum value 0 until it is set.
                FuncIndex = nFuncIndex;
                _ParentDataObj = objParentData;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Used by Clone: takes the index and raw word from org but attaches the given parent, so a
        /// copy can belong to a different ZMDataObj.
        /// </summary>
        private ZMFuncDataObj(ZMFuncDataObj org, ZMDataObj objParentData)
        {
            try
            {
                FuncIndex = org.FuncIndex;
                SetData(org.GetData());
                _ParentDataObj = objParentData;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        public int FuncIndex { get; private set; }

        public bool IsVolume
        {
            // Button index 8 is treated as the volume position; IsDownFunctionButton and the two
            // select functions in Parameter2 handle it specially.
            get { return FuncIndex == 8 ? true : false; }
        }

        public bool IsZM9014
        {
            get { return _ParentDataObj.RMType == ZMType.ZM9014 ? true : false; }
        }

        public ZMFunction Function
        {
            get
            {
                int n = Convert.ToInt32(_FuncInfo & 0x000000FF);
                return (ZMFunction)n;
            }
            set
            {
                // InitParameters returns early when the function is unchanged, so reassigning the
                // same function keeps the parameters.
                InitParameters(value);
                OnNotifyPropertyChanged("Function");
            }
        }

        public uint Parameter1
        {
            get
            {
                uint u = 0;
                // Functions not listed here read as 0.
                switch (Function)
                {
                    case ZMFunction.ChannelOnOff:
                    case ZMFunction.EXTVolumeUpDown:
                    case ZMFunction.STLineSourceSelect:
                    case ZMFunction.RemoteCommand:
                    case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                        //Function(Byte)
                        //Parameter1(Byte)
                        //Parameter2(Byte)
                        u = (_FuncInfo & 0x0000FF00) >> 8;
                        break;
                    case ZMFunction.MatrixAssign:
                    case ZMFunction.MatrixGain:
                    case ZMFunction.MatrixGain_CrosspointSelect:
                        //Function(Byte)
                        //Parameter1(Input)(6bits)
                        //Parameter1(Output)(6bits)
                        //Parameter2(Mix)(6bits)
                        uint num1 = (_FuncInfo >> 8) & 0x0000003F;
                        // Joins the two fields as input * 8 + output; for example, input field 2
                        // and output field 3 give 19.
                        uint num2 = (_FuncInfo >> 14) & 0x0000003F;
                        u = num1 * 8 + num2;
                        break;
                    case ZMFunction.PresetMemoryLoad:
                    case ZMFunction.ContactClosureOutput:
                        //Function(Byte)
                        //Parameter1(Byte)
                        //Parameter2(Byte)
                        u = (_FuncInfo & 0x0000FF00) >> 8;
                        break;
                }
                return u;
            }
            set
            {
                uint u = value;
                uint FuncInfo = 0;
                // The word is rebuilt from the current function byte and the new value only, so
                // any Parameter2 bits are dropped. The Parameter2 setter and InitParameters depend
                // on Parameter1 being set first.
                uint iBit = Convert.ToUInt32(Function);
                FuncInfo |= iBit;
                switch (Function)
                {
                    case ZMFunction.ChannelOnOff:
                    case ZMFunction.EXTVolumeUpDown:
                    case ZMFunction.STLineSourceSelect:
                    case ZMFunction.RemoteCommand:
                    case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                        //Function(Byte)
                        //Parameter1(Byte)
                        //Parameter2(Byte)
                        FuncInfo |= u << 8;
                        break;
                    case ZMFunction.MatrixAssign:
                    case ZMFunction.MatrixGain:
                    case ZMFunction.MatrixGain_CrosspointSelect:
                        //Function(Byte)
                        //Parameter1(Input)(6bits)
                        //Parameter1(Output)(6bits)
                        //Parameter2(Mix)(6bits)
                        uint iBit1 = u / 8 << 8; //Parameter1(Input)
                        // For example, 19 splits into input 19 / 8 = 2 at bit 8 and output 19 % 8
                        // = 3 at bit 14, which the getter joins back to 19. The output part is
                        // always below 8.
                        uint iBit2 = u % 8 << 14; //Parameter1(Output)
                        FuncInfo |= iBit1 | iBit2;
                        break;
                    case ZMFunction.PresetMemoryLoad:
                    case ZMFunction.ContactClosureOutput:
                        //Function(Byte)
                        //Parameter1(Byte)
                        //Parameter2(Byte)
                        FuncInfo |= u << 8;
                        break;
                    // Other functions keep only the function byte.
                    default:
                        break;
                }
                _FuncInfo = FuncInfo;
                OnNotifyPropertyChanged("Parameter1");
            }
        }

        public uint Parameter2
        {
            get
            {
                uint u = 0;
                // PresetMemoryLoad and ContactClosureOutput have no second parameter here and,
                // like unlisted functions, read 0.
                switch (Function)
                {
                    case ZMFunction.ChannelOnOff:
                    case ZMFunction.EXTVolumeUpDown:
                    case ZMFunction.STLineSourceSelect:
                    case ZMFunction.RemoteCommand:
                    case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                        //Function(Byte)
                        //Parameter1(Byte)
                        //Parameter2(Byte)
                        u = (_FuncInfo & 0x00FF0000) >> 16;
                        break;
                    case ZMFunction.MatrixAssign:
                    case ZMFunction.MatrixGain:
                    case ZMFunction.MatrixGain_CrosspointSelect:
                        //Function(Byte)
                        //Parameter1(Input)(6bits)
                        //Parameter1(Output)(6bits)
                        //Parameter2(Mix)(6bits)
                        uint iBit = (_FuncInfo >> 20) & 0x0000003F;
                        u = iBit;
                        break;
                }
                return u;
            }
            set
            {
                uint u = value;
                // Parameter1 is read before the word is rebuilt, so it can be written back beside
                // the new value.
                uint uParameter1 = Parameter1;
                uint FuncInfo = 0;
                uint iBit = Convert.ToUInt32(Function);
                // The function byte is written only inside the listed cases, so for any other
                // function the word becomes 0 and Function then reads as the enum value 0.
                switch (Function)
                {
                    case ZMFunction.ChannelOnOff:
                    case ZMFunction.EXTVolumeUpDown:
                    case ZMFunction.STLineSourceSelect:
                    case ZMFunction.RemoteCommand:
                        //Function(Byte)
                        //Parameter1(Byte)
                        //Parameter2(Byte)
                        FuncInfo |= iBit;
                        FuncInfo |= uParameter1 << 8;
                        FuncInfo |= u << 16;
                        break;
                    case ZMFunction.MatrixAssign:
                    case ZMFunction.MatrixGain:
                        //Function(Byte)
                        //Parameter1(Input)(6bits)
                        //Parameter1(Output)(6bits)
                        //Parameter2(Mix)(6bits)
                        uint iBit1 = uParameter1 / 8 << 8; //Parameter1(Input)
                        uint iBit2 = uParameter1 % 8 << 14; //Parameter1(Output)
                        uint iBit3 = u << 20;  //Parameter2(Mix)
                        // The mix value is written at bits 20-25, where the getter reads it back.
                        // A mix above 63 spills into the bits above 25.

                        FuncInfo |= iBit |  iBit1 | iBit2 | iBit3;
                        break;
                    case ZMFunction.PresetMemoryLoad:
                    case ZMFunction.ContactClosureOutput:
                        //Function(Byte)
                        //Parameter1(Byte)
                        //Parameter2(Byte)
                        FuncInfo |= iBit;
                        // These two functions keep only Parameter1; the value passed in is
                        // discarded.
                        FuncInfo |= uParameter1 << 8;
                        break;
                    case ZMFunction.EXTVolumeUpDown_ChannelSelect:
                        // At the volume index, both select functions keep only the function byte,
                        // which clears both parameters.
                        if (IsVolume)
                        {
                            FuncInfo |= iBit;
                        }
                        else
                        {
                            //Function(Byte)
                            //Parameter1(Byte)
                            //Parameter2(Byte)
                            FuncInfo |= iBit;
                            FuncInfo |= uParameter1 << 8;
                            FuncInfo |= u << 16;
                        }
                        break;
                    case ZMFunction.MatrixGain_CrosspointSelect:
                        if (IsVolume)
                        {
                            FuncInfo |= iBit;
                        }
                        else
                        {
                            //Function(Byte)
                            //Parameter1(Input)(6bits)
                            //Parameter1(Output)(6bits)
                            //Parameter2(Mix)(6bits)
                            uint iBit1a = uParameter1 / 8 << 8; //Parameter1(Input)
                            uint iBit2a = uParameter1 % 8 << 14; //Parameter1(Output)
                            uint iBit3a = u << 20;  //Parameter2(Mix)

                            FuncInfo |= iBit | iBit1a | iBit2a | iBit3a;
                        }
                        break;
                    default:
                        break;
                }
                _FuncInfo = FuncInfo;
                OnNotifyPropertyChanged("Parameter2");
            }
        }

        private void InitParameters(ZMFunction nNewFunction)
        {
            //ファンクションの値は、Byte値なので、UINT32にキャストしてしまって構いません。
            uint uNewFunc = Convert.ToUInt32(nNewFunction);
            // For example, switching the button at index 3 to PresetMemoryLoad gives Parameter1 4
            // and Parameter2 0. Switching to the function it already has returns early and keeps
            // the parameters.
            uint uBeforeFunc = _FuncInfo & 0x000000FF;
            //ファンクションが同じもの場合は、初期化せずに変えさせる
            if (uNewFunc == uBeforeFunc) return;

            // The new function byte is stored first because both Parameter setters read Function
            // to choose the layout.
            _FuncInfo = 0;
            _FuncInfo |= uNewFunc;

            switch (nNewFunction)
            {
                case ZMFunction.PresetMemoryLoad:
                    // Parameter1 is assigned before Parameter2 because its setter clears the
                    // second field.
                    Parameter1 = Convert.ToUInt32(FuncIndex) + 1; //Preset Index+1
                    Parameter2 = 0;
                    break;

                case ZMFunction.ContactClosureOutput:
                    Parameter1 = Convert.ToUInt32(FuncIndex); //Contact Closure Index
                    Parameter2 = 0;
                    break;

                case ZMFunction.RemoteCommand:
                    Parameter1 = 0;
                    Parameter2 = Convert.ToUInt32(FuncIndex); //Command No
                    break;

                default:
                    Parameter1 = 0;
                    Parameter2 = 0;
                    break;
            }

        }

        public uint GetData()
        {
            return _FuncInfo;
        }

        /// <summary>
        /// Replaces the whole word as given and raises change notifications for all three derived
        /// properties.
        /// </summary>
        public void SetData(uint unFuncInfo)
        {
            _FuncInfo = unFuncInfo;
            OnNotifyPropertyChanged("Function");
            OnNotifyPropertyChanged("Parameter1");
            OnNotifyPropertyChanged("Parameter2");
        }

        /// <summary>
        /// 【内容】下ボタン機能の設定かどうかの判定
        /// </summary>
        /// <param name="nTargetFunction"></param>
        /// <returns></returns>
        public bool IsDownFunctionButton(ZMFunction nTargetFunction)
        {
            //　擬似ボタンの場合は対象外なのでfalse返す。
            if (IsVolume) return false;

            //　設定されている対象機能かつ、下ボタンの設定であれば、trueを返す。
            if (Function == nTargetFunction
                && _ParentDataObj is ZMDataObj
                && _ParentDataObj.IsDownFunctionTerminal(FuncIndex, nTargetFunction))
            {
                // Reached only when the function matches, a parent is set (the is test fails for
                // null), and the parent reports this index as a down terminal for that function.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 【内容】設定内容の変化時に、UPペアボタンかDownペアボタンの機能違い状態にしない
        ///                                                                為のケアを行います。
        /// </summary>
        /// <param name="nFuncIndex"></param>
        /// <param name="nBeforeFunction"></param>
        public void UpDownBtnCare(int nFuncIndex, ZMFunction nBeforeFunction)
        {
            // bIsDownBtn is true when the button's previous function was one of the pair
            // functions, EXTVolumeUpDown or MatrixGain.
            bool bIsDownBtn = false;
            if (nBeforeFunction == ZMFunction.EXTVolumeUpDown
                || nBeforeFunction == ZMFunction.MatrixGain)
            {
                bIsDownBtn = true;
            }

            // Takes the button at nFuncIndex and the two after it, and checks each for null before
            // use.
            ZMFuncDataObj objTargetFunc = _ParentDataObj.GetFuncData(nFuncIndex);
            ZMFuncDataObj objPairUpFunc = _ParentDataObj.GetFuncData(nFuncIndex + 1);
            ZMFuncDataObj objPairDownFunc = _ParentDataObj.GetFuncData(nFuncIndex + 2);

            if (objTargetFunc != null)
            {
                //　指定インデックスのボタンがUP a button機能の場合、対象のペアボタンかキャンセルする
                if (objTargetFunc.Function == ZMFunction.EXTVolumeUpDown
                    || objTargetFunc.Function == ZMFunction.MatrixGain)
                {
                    // The next button is then given the target's function through the Function
                    // setter, so its parameters are reset unless it already had that function.
                    if (objPairUpFunc != null)
                    {
                        //下ボタン機能への変化ではない場合
                        if (objPairDownFunc != null && bIsDownBtn == false)
                        {
                            //　か、下ボタン機能の場合
                            if (objPairUpFunc.Function == ZMFunction.EXTVolumeUpDown
                                || objPairUpFunc.Function == ZMFunction.MatrixGain)
                            {
                                // For example, if buttons 3 and 4 hold MatrixGain and button 2
                                // changes from None to MatrixGain, button 4 becomes None and
                                // button 3 keeps MatrixGain.
                                if (objPairDownFunc.Function == ZMFunction.EXTVolumeUpDown
                                    || objPairDownFunc.Function == ZMFunction.MatrixGain)
                                {
                                    //下ボタンキャンセル
                                    objPairDownFunc.Function = ZMFunction.None;
                                }
                            }
                        }
                        //　上ボタン機能で設定し直す
                        objPairUpFunc.Function = objTargetFunc.Function;
                    }
                }
                else
                {
                    //　下ボタン機能への変化の場合は、次のボタンのキャンセルチェック
                    if (bIsDownBtn)
                    {
                        // When a pair function is removed, the next button loses it too, unless
                        // the parent reports that button as a down button of its own.
                        if (objPairUpFunc != null
                            && objPairUpFunc.Function == nBeforeFunction
                            && objPairUpFunc.IsDownFunctionButton(nBeforeFunction) == false)
                        {
                            objPairUpFunc.Function = ZMFunction.None;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 前のボタンのファンクションの値に連動して設定するパラメータ
        /// をケアします。
        /// </summary>
        public void LinkedItemCare(int nFuncIndex)
        {
            ZMFuncDataObj objBeforeFunc = _ParentDataObj.GetFuncData(nFuncIndex);
            ZMFuncDataObj objTargetFunc = _ParentDataObj.GetFuncData(nFuncIndex + 1);

            if (objBeforeFunc != null && objTargetFunc != null)
            {
                //　前のボタンのファンクションがUPボタンの場合は
                //　対象のボタンのConfig内容を前のにならわせる。
                if (objBeforeFunc.Function == ZMFunction.EXTVolumeUpDown
                    || objBeforeFunc.Function == ZMFunction.MatrixGain)
                {
                    // The next button follows only when the button at nFuncIndex holds a pair
                    // function. Parameter1 is copied before Parameter2 because the Parameter1
                    // setter clears the second field.
                    objTargetFunc.Parameter1 = objBeforeFunc.Parameter1;
                    objTargetFunc.Parameter2 = objBeforeFunc.Parameter2;
                }
            }
        }

        /// <summary>
        /// 指定インデックスのFuncが最終ボタンのFuncかどうか。
        /// </summary>
        /// <param name="nBtnIndex"></param>
        /// <returns></returns>
        public bool IsLastButton(int nBtnIndex)
        {
            // nBtnIndex is zero-based against the count, so with a count of 8, index 7 is the last
            // button.
            int nBtnNum = DataConst.GetZMButtonNum(_ParentDataObj.RMType);
            if (nBtnNum == nBtnIndex + 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void PasteAllParameters(IConfigDialogData objConfigData)
        {
            // Objects of any other type are ignored.
            if (objConfigData is ZMFuncDataObj)
            {
                // FuncIndex is kept, so this object stays at its own button position.
                SetData((objConfigData as ZMFuncDataObj).GetData());
            }
        }

        public object Clone()
        {
            // Keeps the same parent; the overload below attaches the copy to another ZMDataObj.
            return Clone(_ParentDataObj);
        }

        public object Clone(ZMDataObj objParentData)
        {
            return new ZMFuncDataObj(this, objParentData);
        }

        //Line Source Text
        private static readonly string[] tbLineSourceText = { "A", "B", "C" };
    }
}
