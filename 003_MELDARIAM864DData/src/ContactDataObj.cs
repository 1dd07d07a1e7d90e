/*
 * Holds the function settings of eight contact terminals, which are either all inputs or all
 * outputs. Each terminal has a raw 32-bit value, and a matching terminal object that the UI edits.
 * SetData pushes the raw values into the terminal objects, and ApplyData or Write pulls them back.
 * Each path that changes the raw values (Read, InitializeData, PasteAllParameters,
 * ApplyEditDataArray and cloning) therefore reloads the terminals afterwards. The raw values are
 * what get saved to a binary stream and packed into six-byte edit messages, and static string
 * tables supply combo box labels and access-key texts.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Collections.Generic;

using System.Xml.Serialization;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    #region ContactDataObj

    // Contactデータの設定 ####################################################
    public class ContactDataObj : DataModelBase, IStaticData, IConfigDialogData, ICloneable
    {   
        /// <summary>
        /// Raw function value of contact 1; _FUNC2 to _FUNC8 hold contacts 2 to 8. These are
        /// model-side copies: the terminal objects keep their own state, and the two agree only
        /// after SetData, ApplyData or Write. Zero is the value InitializeData restores.
        /// </summary>
        private uint _FUNC1 = 0;
        private uint _FUNC2 = 0;
        private uint _FUNC3 = 0;
        private uint _FUNC4 = 0;
        private uint _FUNC5 = 0;
        private uint _FUNC6 = 0;
        private uint _FUNC7 = 0;
        private uint _FUNC8 = 0;

        // MakePulse設定用のComboboxのインデックス指定用文字
        public static readonly string[] tbMakePulse = 
        { 
            M864D.Data.Properties.Resources.C_Make,
            M864D.Data.Properties.Resources.C_Pulse 
        };

        // MomentaryLatch設定用のComboboxのインデックス指定用文字
        public static readonly string[] tbMomentaryLatch = 
        { 
            M864D.Data.Properties.Resources.C_Momentary,
            M864D.Data.Properties.Resources.C_Latch 
        };

        // Contact設定用のLine Source
        public static readonly string[] tbLineSourceText = { "A", "B", "C"};

        // Contact設定用のControl_Targetインデックス指定用文字
        public static readonly string[] tbControlTargetText = {"A", "B", "C", "D"};

        // Contact設定用のChKindインデックス指定用文字
        public static readonly string[] tbChKindText =
                        {    ChKindEnumExtension.ToStringExt(ChKind.MonoInput),
                             ChKindEnumExtension.ToStringExt(ChKind.StereoInput),
                             ChKindEnumExtension.ToStringExt(ChKind.MonoOutput),
                             ChKindEnumExtension.ToStringExt(ChKind.RecOutput) };

        // 録音出力用のチャンネル指定用文字
        public static readonly string[] tbRecOutChNoText = { "L", "R" };

        // ST選択用のチャンネル指定用文字
        public static readonly string[] tbSTChNoAccessText = { "ST _1", "ST _2" };

        // ST選択以外のチャンネル指定用文字
        public static readonly string[] tbStereoChNoAccessText = { "_1", "_2" };

        // 入出力選択用の指定用文字(デバイス設定に合わせて入力/出力)
        public static readonly string[] tbChKindAccessText =
                        {    ChKindEnumExtension.ToStringExtWithAccessKey(ChKind.MonoInput),
                             ChKindEnumExtension.ToStringExtWithAccessKey(ChKind.StereoInput),
                             ChKindEnumExtension.ToStringExtWithAccessKey(ChKind.MonoOutput),
                             ChKindEnumExtension.ToStringExtWithAccessKey(ChKind.RecOutput) };

        // MakePulse設定用のComboboxのアクセスキー指定用文字
        public static readonly string[] tbMakePulseAccessText = 
        { 
            M864D.Data.Properties.Resources.C_Make_,
            M864D.Data.Properties.Resources.C_Pulse_ 
        };

        // MomentaryLatch設定用のComboboxのアクセスキー指定用文字
        public static readonly string[] tbMomentaryLatchAccessText = 
        { 
            M864D.Data.Properties.Resources.C_Momentary_,
            M864D.Data.Properties.Resources.C_Latch_ 
        };

        // Contact設定用のLine Sourceのアクセスキー指定用文字
        public static readonly string[] tbLineSourceAccessText = { "_A", "_B", "_C"};

        // Contact設定用のControl_Targetのアクセスキー指定用文字
        public static readonly string[] tbRemoteAccessText = {"_A", "_B", "_C", "_D"};

        // 録音出力用のチャンネルのアクセスキー指定用文字
        public static readonly string[] tbRecOutChNoAccessText = { "_L", "_R" };

        // Contact番号ごとの端子データ
        private Dictionary<int, ContactTerminalDataObjBase> _ContactDataObjBaseDictionary = new Dictionary<int, ContactTerminalDataObjBase>();

        /// <summary>
        /// bOutput decides whether input or output terminals are created. The raw values start at
        /// zero and reach the terminals only when SetData runs through Read, InitializeData, a
        /// paste or a clone; ApplyEditDataArray updates only the contact it names.
        /// </summary>
        public ContactDataObj(bool bOutput)
        {
            try
            {
                this.IsOutput = bOutput;
                CreateTerminalDataObjects();
            }
            catch (Exception e)
            {
                // Failures are logged before being passed on, so the caller still receives the
                // exception.
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// True for output contacts; sent as byte 0 of each edit message (1 output, 0 input) and
        /// copied by paste and clone.
        /// </summary>
        public bool IsOutput { get; private set; }

        /// <summary>
        /// Fills the dictionary with one terminal per number yielded by DataConst.NoEnumeration(8).
        /// SetData, ApplyData, Write and ApplyEditDataArray index keys 1 to 8 directly, so those
        /// keys must exist or those calls throw KeyNotFoundException.
        /// </summary>
        private void CreateTerminalDataObjects()
        {
            // Input terminals get a callback into IsVolumeDownFunctionTerminal, because whether a
            // terminal is the down half of a volume up/down pair depends on the other contacts'
            // functions. Output terminals get no callback.
            if (!IsOutput)
            {
                // ボリューム連動かどうかの判定デリゲート
                Func<int, bool> fIsVolumeDownFunctionTerminal = 
                    new Func<int, bool>((nContactNo) => 
                                        { 
                                            // The lambda captures this object, so each call sees
                                            // the dictionary as it is at that moment. While
                                            // construction is still filling the dictionary,
                                            // missing numbers simply give false.
                                            return IsVolumeDownFunctionTerminal(nContactNo);
                                        });

                // InputContact
                foreach (var nNo in DataConst.NoEnumeration(8))
                {
                    var obj = new ContactInputTerminalDataObj(nNo, fIsVolumeDownFunctionTerminal);
                    // Dictionary.Add throws on a repeated key, so the enumeration must yield
                    // distinct numbers.
                    _ContactDataObjBaseDictionary.Add(nNo, obj);
                }
            }
            else
            {
                // OutputContact
                foreach (var nNo in DataConst.NoEnumeration(8))
                {
                    var obj = new ContactOutputTerminalDataObj(nNo);
                    _ContactDataObjBaseDictionary.Add(nNo, obj);
                }
            }
        }

        /// <summary>
        /// Returns null instead of throwing for a number with no terminal, for example 0 or 9.
        /// </summary>
        public ContactTerminalDataObjBase GetTerminalDataObj(int nContactNo)
        {
            if (_ContactDataObjBaseDictionary.ContainsKey(nContactNo))
            {
                return _ContactDataObjBaseDictionary[nContactNo];
            }
            return null;
        }
        
        // ChKind切り替えコンボボックスのインデックスからChKindを得る
        public static ChKind GetPositionRelatedChKind(int nPosition)
        {
            // Any position outside 0 to 3, such as -1 from a combo box with no selection, yields
            // ChKind.None.
            ChKind stereokind = ChKind.None;

            switch (nPosition)
            {
                // The cases follow the order of tbChKindText and tbChKindAccessText, so position 2
                // means MonoOutput here and in both label arrays.
                case 0:
                    stereokind = ChKind.MonoInput;
                    break;
                case 1:
                    stereokind = ChKind.StereoInput;
                    break;
                case 2:
                    stereokind = ChKind.MonoOutput;
                    break;
                case 3:
                    stereokind = ChKind.RecOutput;
                    break;
            }
            return stereokind;
        }

        // デバイス設定を読み込む
        private void SetData()
        {
            // Contact n receives _FUNCn. This runs after every bulk change to the raw values so
            // the UI shows them.
            _ContactDataObjBaseDictionary[1].SetData(_FUNC1);
            _ContactDataObjBaseDictionary[2].SetData(_FUNC2);
            _ContactDataObjBaseDictionary[3].SetData(_FUNC3);
            _ContactDataObjBaseDictionary[4].SetData(_FUNC4);
            _ContactDataObjBaseDictionary[5].SetData(_FUNC5);
            _ContactDataObjBaseDictionary[6].SetData(_FUNC6);
            _ContactDataObjBaseDictionary[7].SetData(_FUNC7);
            _ContactDataObjBaseDictionary[8].SetData(_FUNC8);
        }

        // 現在のUIの情報をModelに更新
        public void ApplyData()
        {
            // CreateSendEditDataArray reads only the raw fields. This copy-back must therefore run
            // before building a message if edits made in the terminals are to be sent.
            _FUNC1 = _ContactDataObjBaseDictionary[1].GetData();
            _FUNC2 = _ContactDataObjBaseDictionary[2].GetData();
            _FUNC3 = _ContactDataObjBaseDictionary[3].GetData();
            _FUNC4 = _ContactDataObjBaseDictionary[4].GetData();
            _FUNC5 = _ContactDataObjBaseDictionary[5].GetData();
            _FUNC6 = _ContactDataObjBaseDictionary[6].GetData();
            _FUNC7 = _ContactDataObjBaseDictionary[7].GetData();
            _FUNC8 = _ContactDataObjBaseDictionary[8].GetData();
        }

        /// <summary>
        /// True only for a contact whose function is volume up/down and which is the 2nd, 4th, 6th
        /// or 8th such contact in the dictionary's enumeration order. Example with ascending order
        /// and contacts 2, 5 and 7 set to volume up/down: contact 2 counts 1 and gives false, 5
        /// counts 2 and gives true, 7 counts 3 and gives false.
        /// </summary>
        public bool IsVolumeDownFunctionTerminal(int nContactNo)
        {
            if (_ContactDataObjBaseDictionary.ContainsKey(nContactNo))
            {
                // Volume up/down Connectkind取得
                var contactObj = _ContactDataObjBaseDictionary[nContactNo];
                if (contactObj != null && contactObj.Function == ContactFunction.IF_EXTVolumeUpDown)
                {
                    int nCount = 0;
                    // The count covers only volume up/down contacts met before and at the queried
                    // one. Reaching the queried contact on an odd count lets the loop run on and
                    // end with false.
                    foreach (var obj in _ContactDataObjBaseDictionary.Values)
                    {
                        if (obj.Function == ContactFunction.IF_EXTVolumeUpDown)
                        {
                            // ボリューム連動Contactの上から数えた番号チェック
                            nCount++;

                            // ボリューム連動Contactの上から数えた番号が偶数のものだけ有効
                            if (obj.ContactNo == nContactNo && nCount % 2 == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        
        // 送信用データリスト(編集用)の作成
        public List<Byte[]> CreateSendEditData(int CHNO)
        {
            // The channel number must fit in a byte, or Convert.ToByte throws OverflowException.
            return new List<byte[]>() { CreateSendEditDataArray(CHNO)};
        }

        // 送信用データ(編集用)の作成
        public byte[] CreateSendEditDataArray(int CHNO)
        {
            // Byte 0 is the direction, byte 1 the contact number and bytes 2 to 5 the raw function
            // value. A contact number outside 1 to 8 still yields a message, carrying value 0 from
            // GetTargetFUNCValue.
            var aryData = new Byte[6];
            aryData[0] = Convert.ToByte(IsOutput ? 1 : 0); // INPUT/OUTPUT
            aryData[1] = Convert.ToByte(CHNO);             // Contact No
            uint udata = GetTargetFUNCValue(CHNO);                  // Contactファンクション値
            byte[] aryFilterData = BitConverter.GetBytes(EndianHelper.Change(udata));       // littleEndian→bigEndianに変換
            Array.Copy(aryFilterData, 0, aryData, 2, aryFilterData.Length);                 // 4byte
            return aryData;
        }

        // 編集応答の受信データを反映(指定ContactNoのみ)
        public void ApplyEditDataArray(Byte[] aryData)
        {
            // Reads the layout CreateSendEditDataArray writes. The array needs at least six bytes,
            // or ToUInt32 throws.
            int nRealTime = aryData[0];
            int CHNO = aryData[1];
            uint udata = EndianHelper.Change(BitConverter.ToUInt32(aryData, 2));
            // Only contacts 1 to 8 are updated; any other number in byte 1 leaves every field and
            // terminal unchanged.
            switch (CHNO)
            {
                // Both the raw field and that one contact's terminal change, so the stored value
                // and the UI agree without touching the other seven contacts.
                case 1: _FUNC1 = udata; _ContactDataObjBaseDictionary[CHNO].SetData(_FUNC1); break;
                case 2: _FUNC2 = udata; _ContactDataObjBaseDictionary[CHNO].SetData(_FUNC2); break;
                case 3: _FUNC3 = udata; _ContactDataObjBaseDictionary[CHNO].SetData(_FUNC3); break;
                case 4: _FUNC4 = udata; _ContactDataObjBaseDictionary[CHNO].SetData(_FUNC4); break;
                case 5: _FUNC5 = udata; _ContactDataObjBaseDictionary[CHNO].SetData(_FUNC5); break;
                case 6: _FUNC6 = udata; _ContactDataObjBaseDictionary[CHNO].SetData(_FUNC6); break;
                case 7: _FUNC7 = udata; _ContactDataObjBaseDictionary[CHNO].SetData(_FUNC7); break;
                case 8: _FUNC8 = udata; _ContactDataObjBaseDictionary[CHNO].SetData(_FUNC8); break;
            }

        }

        // 指定されたContactの指定されたファンクション値を返す
        private uint GetTargetFUNCValue(int nCHNO)
        {
            // Unknown numbers yield 0 instead of throwing.
            switch (nCHNO)
            {
                case 1: return _FUNC1;
                case 2: return _FUNC2;
                case 3: return _FUNC3;
                case 4: return _FUNC4;
                case 5: return _FUNC5;
                case 6: return _FUNC6;
                case 7: return _FUNC7;
                case 8: return _FUNC8;
            }
            return 0;
        }

        #region IStaticData メンバ
        // デバイス設定の読み込み
        public void Read(Stream ms, uint nFileVersion)
        {
            // Consumes 32 bytes: eight unsigned 32-bit values, contact 1 first, which BinaryReader
            // reads little-endian. The reader is not disposed, so the caller's stream stays open
            // and positioned after these bytes.
            var brFile = new BinaryReader(ms);
            _FUNC1 = brFile.ReadUInt32();
            _FUNC2 = brFile.ReadUInt32();
            _FUNC3 = brFile.ReadUInt32();
            _FUNC4 = brFile.ReadUInt32();
            _FUNC5 = brFile.ReadUInt32();
            _FUNC6 = brFile.ReadUInt32();
            _FUNC7 = brFile.ReadUInt32();
            _FUNC8 = brFile.ReadUInt32();
            // Pushes the loaded values into the terminals so the UI shows the file's settings.
            SetData();
        }

        // デバイス設定の書き出し
        public void Write(Stream ms)
        {
            // The writer is not disposed, which keeps the caller's stream open for whatever is
            // written next.
            var bwFile = new BinaryWriter(ms);

            // IO設定をModelに反映
            _FUNC1 = _ContactDataObjBaseDictionary[1].GetData();
            _FUNC2 = _ContactDataObjBaseDictionary[2].GetData();
            _FUNC3 = _ContactDataObjBaseDictionary[3].GetData();
            _FUNC4 = _ContactDataObjBaseDictionary[4].GetData();
            _FUNC5 = _ContactDataObjBaseDictionary[5].GetData();
            _FUNC6 = _ContactDataObjBaseDictionary[6].GetData();
            _FUNC7 = _ContactDataObjBaseDictionary[7].GetData();
            _FUNC8 = _ContactDataObjBaseDictionary[8].GetData();
            
            // Writes the same 32-byte order that Read consumes, so a file written here reads back
            // into identical values.
            bwFile.Write(_FUNC1);
            bwFile.Write(_FUNC2);
            bwFile.Write(_FUNC3);
            bwFile.Write(_FUNC4);
            bwFile.Write(_FUNC5);
            bwFile.Write(_FUNC6);
            bwFile.Write(_FUNC7);
            bwFile.Write(_FUNC8);
        }
        #endregion

        #region IStaticData メンバ
        /// <summary>
        /// Resets all eight contacts to raw value 0 and refreshes the terminals to match.
        /// </summary>
        public void InitializeData()
        {
            _FUNC1 = 0;
            _FUNC2 = 0;
            _FUNC3 = 0;
            _FUNC4 = 0;
            _FUNC5 = 0;
            _FUNC6 = 0;
            _FUNC7 = 0;
            _FUNC8 = 0;

            SetData();
        }
        #endregion

        #region IConfigDialogData メンバ

        /// <summary>
        /// Only another ContactDataObj is accepted; any other implementation is ignored. Direction
        /// and raw values are copied, then SetData reloads this object's existing terminals. Edits
        /// still pending in the source's terminals are not copied, since only its raw fields are
        /// read.
        /// </summary>
        public void PasteAllParameters(IConfigDialogData objConfigData)
        {
            if (objConfigData is ContactDataObj)
            {
                this.IsOutput = (objConfigData as ContactDataObj).IsOutput;
                this._FUNC1 = (objConfigData as ContactDataObj)._FUNC1 ;
                this._FUNC2 = (objConfigData as ContactDataObj)._FUNC2 ;
                this._FUNC3 = (objConfigData as ContactDataObj)._FUNC3 ;
                this._FUNC4 = (objConfigData as ContactDataObj)._FUNC4 ;
                this._FUNC5 = (objConfigData as ContactDataObj)._FUNC5 ;
                this._FUNC6 = (objConfigData as ContactDataObj)._FUNC6 ;
                this._FUNC7 = (objConfigData as ContactDataObj)._FUNC7 ;
                this._FUNC8 = (objConfigData as ContactDataObj)._FUNC8 ;
                SetData();
            }
        }

        #endregion

        #region ICloneable メンバ

        /// <summary>
        /// Private copy constructor used by Clone. It copies direction and raw values, then builds
        /// and loads a fresh set of terminals, so the copy shares no terminal objects with the
        /// original. Terminal edits not yet applied with ApplyData are not carried over.
        /// </summary>
        private ContactDataObj(ContactDataObj org)
        {
            try
            {
                this.IsOutput = org.IsOutput;
                this._FUNC1 = org._FUNC1;
                this._FUNC2 = org._FUNC2;
                this._FUNC3 = org._FUNC3;
                this._FUNC4 = org._FUNC4;
                this._FUNC5 = org._FUNC5;
                this._FUNC6 = org._FUNC6;
                this._FUNC7 = org._FUNC7;
                this._FUNC8 = org._FUNC8;
                // The terminals must exist before SetData, which indexes contacts 1 to 8.
                CreateTerminalDataObjects();
                SetData();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        public object Clone()
        {
            return new ContactDataObj(this);
        }

        #endregion
    }
    #endregion ContactDataObj
}
