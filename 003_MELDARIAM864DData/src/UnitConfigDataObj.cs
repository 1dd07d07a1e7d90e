/*
 * Holds a unit's configuration block and moves it between three forms: a fixed binary file layout
 * through Read and Write, per-item edit packets exchanged as lists of byte arrays through
 * GetUNITBASE and SetUNITBASE, and per-fader objects used by editors. Fader bypass is stored
 * twice: as three packed bit words for fader, PC and external volume, and as IsConfigBypass on one
 * FaderConfigDataObj per channel and fader kind. Whenever a bit word is replaced,
 * AttachFaderBypassData copies its bits into the objects, and SetFaderConfigDataObj writes an
 * object's flag back into its bit. The constructor builds every fader entry before InitializeData,
 * so those copies have targets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    public class UnitConfigDataObj : DataModelBase, IStaticData, IStaticUNITBASE
    {
        //Unit Name
        private NameDataObj _UnitNameObj;
        //Control Port No
        private PortDataObj _PortDataObj;
        //Unit Primary Preset No
        private PrimaryPresetReferenceDataObj _PrimaryPresetDataObj;
        //Unit Switching Source
        private SwitchingSourceHostDataObj _HostDataObj;
        //Config Cross Bypass
        private Dictionary<FaderInfo, FaderConfigDataObj> _dicFaderConfigObj
            = new Dictionary<FaderInfo, FaderConfigDataObj>();

        /// <summary>
        /// Bypass bit words with one bit per channel position, as given by GetShiftBitCount; a set
        /// bit means IsConfigBypass is true. RECOUT_VOL faders share _FADER_BYPASS with FADER
        /// faders.
        /// </summary>
        private uint _FADER_BYPASS;
        private uint _PC_BYPASS;
        private uint _EXT_BYPASS;

        //Lock
        private LockConfigDataObj _LockDataObj;
        //UserLevel On
        private uint _USERLEVELON;
        //Passcode
        private byte[] _PASSCODE = new byte[16];
        //Security Target
        private byte[] _SECURITYTARGET = new byte[4];
        //PresetLEDOldMode
        private byte _PRESETLED_OLDMODE;

        //Reserved
        private byte[] _RESERVED = new byte[27];

        public UnitConfigDataObj()
        {
            try
            {
                _UnitNameObj = new NameDataObj();
                _PortDataObj = new PortDataObj();
                _PrimaryPresetDataObj = new PrimaryPresetReferenceDataObj();
            
                _HostDataObj = new SwitchingSourceHostDataObj();

                //フェーダーコンフィグは使わなくても、全て生成しておく
                foreach (ChKind kind in DataConst.FlowChKindEnumeration())
                {
                    // Keys are added only here, one per flow channel kind, channel and fader kind,
                    // so later lookups miss only for combinations outside these enumerations.
                    foreach (int nCh in DataConst.MaxChannelEnumeration(kind))
                    {
                        ChannelInfo ci = ChannelInfo.GetChannelInfo(kind, nCh);
                        foreach (FaderKind faderKind in FaderInfo.FaderKindEnumeration(kind))
                        {
                            FaderInfo fi = FaderInfo.GetFaderInfo(ci, faderKind);
                            _dicFaderConfigObj[fi] = new FaderConfigDataObj(fi, true);
                        }
                    }
                }

                _LockDataObj = new LockConfigDataObj();
                // InitializeData must run after the dictionary is filled, because its
                // AttachFaderBypassData call updates only entries that already exist.
                InitializeData();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        public NameDataObj UnitNameObj
        {
            get { return _UnitNameObj; }
            set 
            { 
                _UnitNameObj = value; 
                OnNotifyPropertyChanged("UnitNameObj");
            }
        }

        public PortDataObj PortObj
        {
            get { return _PortDataObj; }
        }

        public PrimaryPresetReferenceDataObj PrimaryPresetDataObj
        {
            get { return _PrimaryPresetDataObj; }
            set { _PrimaryPresetDataObj = value; }
        }

        public SwitchingSourceHostDataObj HostDataObj
        {
            get { return _HostDataObj; }
            set { _HostDataObj = value; }
        }

        public LockConfigDataObj LockDataObj
        {
            get { return _LockDataObj; }
            set { _LockDataObj = value; }
        }

        /// <summary>
        /// TRUE:On
        /// </summary>
        public bool IsUserLevelOn
        {
            // Any non-zero stored word reads as true, while the setter stores only 1 or 0.
            get { return Convert.ToBoolean(_USERLEVELON); }
            set { _USERLEVELON = Convert.ToUInt32(value);
            OnNotifyPropertyChanged("IsUserLevelOn");
            }
        }

        /// <summary>
        /// 16byte
        /// </summary>
        public byte[] Passcode
        {
            get {
                // Returns a fresh 16-byte copy, so changing the returned array does not alter the
                // stored passcode.
                byte[] cAry = new byte[16];
                for (int i = 0; i < cAry.Length; i++ ) 
                {
                    cAry[i] = _PASSCODE[i];
                }
                return cAry; }
            set {
                // Copies value byte by byte into the stored array. A shorter array leaves the
                // remaining stored bytes unchanged, and value may hold at most 16 bytes.
                for (int i = 0; i < value.Length; i++)
                {
                    _PASSCODE[i] = value[i];
                }
                OnNotifyPropertyChanged("Passcode");
            }
        }

        public byte PresetLEDOldMode
        {
            get { return _PRESETLED_OLDMODE; }
            set { _PRESETLED_OLDMODE = value; }
        }

        public FaderConfigDataObj GetFaderConfigDataObjClone(ChannelInfo nChInfo, FaderKind nFaderKind)
        {
            // Hands out a clone of the stored entry rather than the entry itself; edits come back
            // through SetFaderConfigDataObj. Returns null for a channel and fader kind that have
            // no entry.
            FaderInfo fInfo = FaderInfo.GetFaderInfo(nChInfo, nFaderKind);
            if (_dicFaderConfigObj.ContainsKey(fInfo))
            {
                return _dicFaderConfigObj[fInfo].Clone() as FaderConfigDataObj;
            }
            return null;
        }

        public void SetFaderConfigDataObj(FaderConfigDataObj objData)
        {
            if (objData != null)
            {
                FaderInfo fInfo = objData.FaderInfo;
                if (_dicFaderConfigObj.ContainsKey(fInfo))
                {
                    // Parameters are pasted into the stored object rather than replacing it, so
                    // other references to that object see the change. The bypass flag is then
                    // mirrored into its bit word; null and unknown faders are ignored.
                    _dicFaderConfigObj[fInfo].PasteAllParameters(objData);
                    SetFaderConfigEnable(fInfo.ChInfo, fInfo.FaderKind, objData.IsConfigBypass);
                }
            }
        }


        private bool GetFaderConfigEnable(ChannelInfo nChInfo, FaderKind nKind)
        {
            // Tests the channel's bit in the word for this fader kind; for example, MonoOutput
            // with channel value 2 gives shift 12 and mask 0x1000, and the result is true when
            // that bit is set.
            int nShift = GetShiftBitCount(nChInfo);

            uint Bit = (uint)(1 << nShift);
            uint bBit = GetFaderBypassData(nKind);
            
            uint PassInfo = Convert.ToUInt32(bBit & Bit);
            return Convert.ToBoolean(PassInfo);
        }

        /// <summary>
        /// Sets the channel's bit when bEnable is true and clears it otherwise, in the same word
        /// that GetFaderBypassData selects; other fader kinds change nothing.
        /// </summary>
        private void SetFaderConfigEnable(ChannelInfo nChInfo, FaderKind nKind, bool bEnable)
        {
            int nShift = GetShiftBitCount(nChInfo);
            uint Bit = (uint)(1 << nShift);

            if (bEnable)
            {
                switch (nKind)
                {
                    case FaderKind.FADER: _FADER_BYPASS |= Bit; break;
                    case FaderKind.PC_VOL: _PC_BYPASS |= Bit; break;
                    case FaderKind.EXT_VOL: _EXT_BYPASS |= Bit; break;
                    case FaderKind.RECOUT_VOL: _FADER_BYPASS |= Bit; break;
                    default: break;
                }
            }
            else
            {
                switch (nKind)
                {
                    case FaderKind.FADER:  _FADER_BYPASS &= ~Bit; break;
                    case FaderKind.PC_VOL: _PC_BYPASS &= ~Bit; break;
                    case FaderKind.EXT_VOL: _EXT_BYPASS &= ~Bit; break;
                    case FaderKind.RECOUT_VOL: _FADER_BYPASS &= ~Bit; break;
                    default: break;
                }
            }


        }

        /// <summary>
        /// Maps a channel to its bit position: mono inputs start at bit 0, stereo inputs at 8, mono
        /// outputs at 10 and rec outputs at 14, each offset by the channel value, so stereo input
        /// channel 1 gives 9. Any other kind maps to bit 0.
        /// </summary>
        private int GetShiftBitCount(ChannelInfo ci)
        {
            switch (ci.ChKind)
            {
                case ChKind.MonoInput:
                    return Convert.ToInt32(ci.Channel);
                case ChKind.StereoInput://3000Mark2'14 Added
                    return Convert.ToInt32(8 + ci.Channel);
                case ChKind.MonoOutput:
                    return Convert.ToInt32(10 + ci.Channel);
                case ChKind.RecOutput://3000Mark2'14 Added
                    return Convert.ToInt32(14 + ci.Channel);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Fader kinds without a word read as 0, so GetFaderConfigEnable reports them as not
        /// bypassed.
        /// </summary>
        private uint GetFaderBypassData(FaderKind nKind)
        {
            switch (nKind)
            {
                case FaderKind.FADER: return _FADER_BYPASS;
                case FaderKind.PC_VOL: return _PC_BYPASS;
                case FaderKind.EXT_VOL: return _EXT_BYPASS;
                case FaderKind.RECOUT_VOL: return _FADER_BYPASS;
                default: return 0;
            }
        }

        /// <summary>
        /// _dicFaderConfigObjに、FLASHの情報をセット
        /// </summary>
        private void AttachFaderBypassData()
        {
            // Walks the same enumerations as the constructor, so each stored entry receives the
            // current bit from its word.
            foreach (ChKind kind in DataConst.FlowChKindEnumeration())
            {
                foreach (int nCh in DataConst.MaxChannelEnumeration(kind))
                {
                    ChannelInfo ci = ChannelInfo.GetChannelInfo(kind, nCh);
                    foreach (FaderKind faderKind in FaderInfo.FaderKindEnumeration(kind))
                    {
                        bool bBypass = GetFaderConfigEnable(ci, faderKind);

                        FaderInfo fi = FaderInfo.GetFaderInfo(ci, faderKind);
                        if (_dicFaderConfigObj.ContainsKey(fi))
                        {
                            _dicFaderConfigObj[fi].IsConfigBypass = bBypass;
                        }
                    }
                }
            }
        }

        public ProtectionLevel GetSecurityTarget(SecurityTarget nTarget)
        {
            // SecurityTarget values at or past the array length read as None, so only the first
            // four targets are stored.
            if ((int)nTarget < _SECURITYTARGET.Length)
            {
                return (ProtectionLevel)_SECURITYTARGET[(int)nTarget];   
            }
            return ProtectionLevel.None;
        }

        public void SetSecurityTarget(SecurityTarget nTarget, ProtectionLevel nProtectedLevel)
        {
            // Out-of-range targets are ignored on write, matching the read side.
            if ((int)nTarget < _SECURITYTARGET.Length)
            {
                _SECURITYTARGET[(int)nTarget] = (byte)nProtectedLevel;
            }
        }

        public void SetOldFileVersionSecurityTarget(byte[] aryProtectionLevel)
        {
            // Copies only the non-zero bytes, packed from slot 0 in their original order; for
            // example, {0, 2, 0, 1} sets slot 0 to 2 and slot 1 to 1. Slots past the copied count
            // keep their previous values.
            int nTarget = 0;
            foreach (byte target in aryProtectionLevel)
            {
                if (target != 0)//Fileの0番目のインデックスだけ使われている
                {
                    _SECURITYTARGET[nTarget] = target;
                    nTarget++;
                }
            }
        }

        /// <summary>
        /// Reads fields in the same order Write emits them: the name block, then eight 32-bit words
        /// (port, primary preset, host, three bypass words, lock, user level), then 48 bytes (16
        /// passcode, 4 security target, 1 LED mode, 27 reserved). The version is passed only to the
        /// name reader.
        /// </summary>
        public void Read(Stream ms, uint nFileVersion)
        {
            //ファイルを読み込んで設定
            BinaryReader br = new BinaryReader(ms);
            // The name block is read from ms itself, and br then continues from the same stream
            // position. Disposing a BinaryReader would also close ms, and br is not disposed.
            _UnitNameObj.Read(ms, nFileVersion);
            //Port From Port To統合前は、FROMを格納される。
            _PortDataObj.SetData(br.ReadUInt32(), true);
            _PrimaryPresetDataObj.SetData(br.ReadUInt32());
            _HostDataObj.SetData(br.ReadUInt32());
            _FADER_BYPASS = br.ReadUInt32();
            _PC_BYPASS = br.ReadUInt32();
            _EXT_BYPASS = br.ReadUInt32();
            // Bypass words are copied into the fader objects right after loading, so
            // IsConfigBypass matches the file.
            AttachFaderBypassData();
            _LockDataObj.SetData(br.ReadUInt32());
            _USERLEVELON = br.ReadUInt32();
            OnNotifyPropertyChanged("IsUserLevelOn");

            for (int i = 0; i < _PASSCODE.Length; i++)
            {
                _PASSCODE[i] = br.ReadByte();
            }

            for (int i = 0; i < _SECURITYTARGET.Length; i++)
            {
                _SECURITYTARGET[i] = br.ReadByte();
            }

            _PRESETLED_OLDMODE = br.ReadByte();

            for (int i = 0; i < _RESERVED.Length; i++)
            {
                _RESERVED[i] = br.ReadByte(); 
            }
        }

        /// <summary>
        /// Writes the layout that Read expects, with BinaryWriter storing each uint as four
        /// little-endian bytes. The writer is not disposed, and disposing it would close ms.
        /// </summary>
        public void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);
            _UnitNameObj.Write(ms);
            bw.Write(_PortDataObj.GetData());
            bw.Write(_PrimaryPresetDataObj.GetData());
            bw.Write(_HostDataObj.GetData());
            bw.Write(_FADER_BYPASS);
            bw.Write(_PC_BYPASS);
            bw.Write(_EXT_BYPASS);
            bw.Write(_LockDataObj.GetData());
            bw.Write(_USERLEVELON);

            foreach (byte item in _PASSCODE)
            {
                bw.Write(item);
            }

            foreach (byte item in _SECURITYTARGET)
            {
                bw.Write(item);
            }

            bw.Write(_PRESETLED_OLDMODE);

            foreach (byte item in _RESERVED)
            {
                bw.Write(item);
            }
        }

        /// <summary>
        /// Restores defaults: port 3000, zero for preset, host, lock, user level, passcode,
        /// security targets, LED mode and reserved bytes, and bits 0 to 15 set in all three bypass
        /// words, which AttachFaderBypassData then copies into the fader entries.
        /// </summary>
        public void InitializeData()
        {
            _UnitNameObj.InitializeData();
            _PortDataObj.SetData(3000, true);
            _PrimaryPresetDataObj.SetData(0);
            _HostDataObj.SetData(0);
            _FADER_BYPASS = 0xFFFF;
            _PC_BYPASS = 0xFFFF;
            _EXT_BYPASS = 0xFFFF;
            AttachFaderBypassData();
            _LockDataObj.SetData(0);
            _USERLEVELON = 0;

            for (int i = 0; i < _PASSCODE.Length; i++)
            {
                _PASSCODE[i] = 0;
            }

            for (int i = 0; i < _SECURITYTARGET.Length; i++)
            {
                _SECURITYTARGET[i] = 0;
            }

            _PRESETLED_OLDMODE = 0;

            for (int i = 0; i < _RESERVED.Length; i++)
            {
                _RESERVED[i] = 0;
            }
        }



        /// <summary>
        /// Applies one received edit item. All three bypass items go to the same handler because
        /// each packet carries its own type byte, and unlisted items are ignored.
        /// </summary>
        public void SetUNITBASE(List<byte[]> data, UNITBASE nUnitBase)
        {
            switch (nUnitBase)
            {
                case UNITBASE.UNITNAME:
                    _UnitNameObj.Name = StaticDataParser.ParseNAME(data);
                    break;
                case UNITBASE.CTRLPORTNO:
                    _PortDataObj.ApplyEditData(data);
                    break;
                case UNITBASE.PRIMARY_REFERENCE:
                    _PrimaryPresetDataObj.ApplyEditData(data);
                    break;
                case UNITBASE.SWITCHING_SOURCEHOST:
                    _HostDataObj.ApplyEditData(data);
                    break;
                case UNITBASE.FADER_BYPASS: 
                case UNITBASE.PC_BYPASS:    
                case UNITBASE.EXT_BYPASS:   
                    ApplyEditFaderBypassPatternData(data);
                    break;
                case UNITBASE.LOCK:
                    _LockDataObj.ApplyEditData(data);
                    break;
                case UNITBASE.USERSECURITY:
                    ApplyEditUserSecurityData(data);
                    break;
                default: break;
            }      
        }

        /// <summary>
        /// Builds the outgoing packet list for one item. The bypass items are told apart by type
        /// byte 0, 1 or 2, and unlisted items return null.
        /// </summary>
        public List<byte[]> GetUNITBASE(UNITBASE nUnitBase)
        {
            switch (nUnitBase)
            {
                case UNITBASE.UNITNAME: 
                    return _UnitNameObj.CreateSendEditData();
                case UNITBASE.CTRLPORTNO: 
                    return _PortDataObj.CreateSendEditData();
                case UNITBASE.PRIMARY_REFERENCE: 
                    return _PrimaryPresetDataObj.CreateSendEditData();
                case UNITBASE.SWITCHING_SOURCEHOST: 
                    return _HostDataObj.CreateSendEditData();
                case UNITBASE.FADER_BYPASS: 
                    return CreateSendEditFaderBypassPatternData(0);
                case UNITBASE.PC_BYPASS:    
                    return CreateSendEditFaderBypassPatternData(1);
                case UNITBASE.EXT_BYPASS:   
                    return CreateSendEditFaderBypassPatternData(2);
                case UNITBASE.LOCK:
                    return _LockDataObj.CreateSendEditData();
                case UNITBASE.USERSECURITY:
                    return CreateSendEditUserSecurityData();
                default: return null;
            }
        }

        /// <summary>
        /// Packs one 21-byte array: the user level in byte 0, the 16 passcode bytes at positions 1
        /// to 16, and the four security target bytes at 17 to 20.
        /// </summary>
        private List<byte[]> CreateSendEditUserSecurityData()
        {
            List<byte[]> aryByte = new List<byte[]>();
            byte[] cAry = new byte[1 + _PASSCODE.Length + _SECURITYTARGET.Length];
            cAry[0] = Convert.ToByte(_USERLEVELON);

            Array.Copy(_PASSCODE, 0, cAry, 1, _PASSCODE.Length);
            Array.Copy(_SECURITYTARGET, 0, cAry, 1 + _PASSCODE.Length, _SECURITYTARGET.Length);

            aryByte.Add(cAry);
            return aryByte;
        }

        private void ApplyEditUserSecurityData(List<byte[]> data)
        {
        }

        /// <summary>
        /// Builds a 3-byte packet: the type byte, then the low 16 bits of the selected word with
        /// the high byte first. For example, type 1 with _PC_BYPASS 0x0102 on a little-endian host
        /// gives 01 01 02.
        /// </summary>
        private List<byte[]> CreateSendEditFaderBypassPatternData(int TYPE)
        {
            List<byte[]> aryByte = new List<byte[]>();
            byte[] cAry = new byte[3];
            cAry[0] = Convert.ToByte(TYPE);
            // An int argument selects the integer overload below, not the FaderKind one.
            byte[] cByte = ParsePATTERN(GetFaderBypassData(TYPE));
            Array.Copy(cByte, 0, cAry, 1, cByte.Length);
            aryByte.Add(cAry);
            return aryByte;
        }

        /// <summary>
        /// Each array holds a type byte followed by two pattern bytes, which pass through
        /// EndianHelper.Change; types other than 0, 1 and 2 are skipped. A matching word is
        /// replaced by the 16-bit pattern, so its bits above 15 become 0. The fader objects are
        /// refreshed once, after the whole list.
        /// </summary>
        private void ApplyEditFaderBypassPatternData(List<byte[]> data)
        {
            foreach (byte[] aryData in data)
            {
                int TYPE = (int)aryData[0];
                UInt16 pattern = (UInt16)EndianHelper.Change(BitConverter.ToUInt16(aryData, 1));
                switch (TYPE)
                {
                    case 0://FADER
                        _FADER_BYPASS = pattern;
                        break;
                    case 1://PC
                        _PC_BYPASS = pattern;
                        break;
                    case 2://EXT
                        _EXT_BYPASS = pattern;
                        break;
                }
            }
            AttachFaderBypassData();
        }

        /// <summary>
        /// Returns the two lowest bytes from BitConverter in swapped order. On a little-endian host
        /// that is the low 16 bits in big-endian order, and bits above 15 are dropped.
        /// </summary>
        private static byte[] ParsePATTERN(uint unData)
        {
            byte[] cAry = BitConverter.GetBytes(unData);
            return new byte[]{
                cAry[1],
                cAry[0]
            };
        }

        /// <summary>
        /// Used for packets: 0, 1 and 2 select the fader, PC and external words, and any other
        /// value reads as 0.
        /// </summary>
        private uint GetFaderBypassData(int nTYPE)
        {
            switch (nTYPE)
            {
                case 0:
                    return _FADER_BYPASS;
                case 1:
                    return _PC_BYPASS;
                case 2:
                    return _EXT_BYPASS;
                default:
                    return 0;
            }
        }
    }            
}
