/*
 * Reassembles binary data-edit messages from bytes queued in a FIFOQueue, one message per Parsing
 * call that returns true. A message is a 4-byte header (ASCII direction, command code, 16-bit
 * contents length) followed by that many contents bytes. The contents are a record-count byte
 * followed by fixed-size records. Header and contents may arrive in separate chunks, so the parser
 * keeps a waiting flag and the header fields between calls, and one instance must be fed one
 * stream in order. The static table gives each command's record size, and results are read from
 * the properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public class DataEditMessageParser
    {
        /// <summary>
        /// True after a header with nonzero contents length has been consumed and before its
        /// contents are read; while set, Parsing skips header reading and reuses Command and
        /// ContentsLength from the earlier call.
        /// </summary>
        private bool _IsWaitContents;
        /// <summary>
        /// Record size in bytes per command, shared by all instances and filled once by the static
        /// constructor; a command missing from it makes the lookup in Parsing throw
        /// KeyNotFoundException.
        /// </summary>
        private static Dictionary<DataEditCommand, int> _CommandLengthDictionary;

        public DataEditMessageParser()
        {
            _IsWaitContents = false;
        }

        /// <summary>
        /// Commands mapped to 0 carry zero-byte records, so any records they report come out as
        /// empty arrays.
        /// </summary>
        static DataEditMessageParser()
        {
            _CommandLengthDictionary = new Dictionary<DataEditCommand, int>();
            _CommandLengthDictionary[DataEditCommand.QueryPCConnection] = 1;
            _CommandLengthDictionary[DataEditCommand.QueryVersionNo] = 8;
            _CommandLengthDictionary[DataEditCommand.QueryEditStatus] = 1;
            _CommandLengthDictionary[DataEditCommand.QueryPresetNo] = 1;
            _CommandLengthDictionary[DataEditCommand.QueryChannelOnOff] = 4;
            _CommandLengthDictionary[DataEditCommand.QueryFBSExecStatus] = 4;
            _CommandLengthDictionary[DataEditCommand.QueryARCExecStatus] = 5;
            _CommandLengthDictionary[DataEditCommand.QueryFrontPanelDetachStatus] = 1;
            _CommandLengthDictionary[DataEditCommand.QueryFrontPanelLockStatus] = 1;
            _CommandLengthDictionary[DataEditCommand.QueryAutomuteStatus] = 11;
            _CommandLengthDictionary[DataEditCommand.QueryContactClosureStatus] = 16;
            _CommandLengthDictionary[DataEditCommand.QueryZMConnectStatus] = 16;
            _CommandLengthDictionary[DataEditCommand.QueryZMSwitchStatus] = 9;
            _CommandLengthDictionary[DataEditCommand.QueryZMLEDStatus] = 16;
            _CommandLengthDictionary[DataEditCommand.QueryFanStatus] = 1;
            _CommandLengthDictionary[DataEditCommand.UpdatePCConnection] = 0;
            _CommandLengthDictionary[DataEditCommand.ExecuteStaticStore] = 0;
            _CommandLengthDictionary[DataEditCommand.ExecuteStore] = 1;
            _CommandLengthDictionary[DataEditCommand.UpdatePresetNo] = 1;
            _CommandLengthDictionary[DataEditCommand.ExecuteChannelOnOff] = 3;
            _CommandLengthDictionary[DataEditCommand.ExecuteFBSClear] = 3;
            _CommandLengthDictionary[DataEditCommand.ExecuteARC] = 3;
            _CommandLengthDictionary[DataEditCommand.ExecuteFrontPanelDetach] = 0;
            _CommandLengthDictionary[DataEditCommand.ExecuteFrontPanelLock] = 0;
            _CommandLengthDictionary[DataEditCommand.DisableEdit] = 0;
            _CommandLengthDictionary[DataEditCommand.QueryGain] = 12;
            _CommandLengthDictionary[DataEditCommand.QueryTrim] = 13;
            _CommandLengthDictionary[DataEditCommand.QueryVolume] = 11;
            _CommandLengthDictionary[DataEditCommand.QueryFilter] = 15;
            _CommandLengthDictionary[DataEditCommand.QueryFBS] = 15;
            _CommandLengthDictionary[DataEditCommand.QueryARCMode] = 12;
            _CommandLengthDictionary[DataEditCommand.QueryMatrixMono] = 9;
            _CommandLengthDictionary[DataEditCommand.QueryMatrixStereo] = 10;
            _CommandLengthDictionary[DataEditCommand.QueryAutomuteMono] = 6;
            _CommandLengthDictionary[DataEditCommand.QueryAutomuteStereo] = 17;
            _CommandLengthDictionary[DataEditCommand.QueryRecOut] = 9;
            _CommandLengthDictionary[DataEditCommand.QueryAtt] = 8;
            _CommandLengthDictionary[DataEditCommand.QueryARCFilter] = 23;
            _CommandLengthDictionary[DataEditCommand.UpdateGain] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateTrim] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateVolume] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateFilter] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateFBS] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateARCMode] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateMatrixMono] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateMatrixStereo] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateAutomuteMono] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateAutomuteStereo] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateRecOut] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateAtt] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateARCFilter] = 0;
            _CommandLengthDictionary[DataEditCommand.QueryUnitName] = 40;
            _CommandLengthDictionary[DataEditCommand.QueryControlPortNo] = 2;
            _CommandLengthDictionary[DataEditCommand.QueryPrimaryReference] = 1;
            _CommandLengthDictionary[DataEditCommand.QueryChannelName] = 41;
            _CommandLengthDictionary[DataEditCommand.QueryPresetInfo] = 42;
            _CommandLengthDictionary[DataEditCommand.QueryContactClosureSetting] = 6;
            _CommandLengthDictionary[DataEditCommand.QuerySwitchingSourceHost] = 4;
            _CommandLengthDictionary[DataEditCommand.QueryFaderBypassPattern] = 3;
            _CommandLengthDictionary[DataEditCommand.QueryLockPattern] = 2;
            _CommandLengthDictionary[DataEditCommand.QueryUseSecurity] = 33;
            _CommandLengthDictionary[DataEditCommand.UpdateUnitName] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateControlPortNo] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdatePrimaryReference] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateChannelName] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdatePresetInfo] = 0;
            _CommandLengthDictionary[DataEditCommand.UpdateContactClosure] = 0;
            _CommandLengthDictionary[DataEditCommand.QueryStoreDataFinalUpdateTime] = 13;
            _CommandLengthDictionary[DataEditCommand.QueryStoreDataReadyForRecieve] = 13;
            _CommandLengthDictionary[DataEditCommand.NotifyStoreDataRecieveComplete] = 1;
            _CommandLengthDictionary[DataEditCommand.NotifyStoreDataSendComplete] = 0;
            _CommandLengthDictionary[DataEditCommand.NotifyStoreDataSaveComplete] = 0;
            _CommandLengthDictionary[DataEditCommand.QueryLogFileDataReadyForRecieve] = 0;
            _CommandLengthDictionary[DataEditCommand.NotifyLogFileDataRecieveComplete] = 0;
        }

        public char Direction { get; private set; }
        public DataEditCommand Command { get; private set; }
        public char AckNak { get; private set; }
        public int ContentsLength { get; private set; }
        /// <summary>
        /// Count taken from the first contents byte, so it lies between 0 and 255.
        /// </summary>
        public int DataNum { get; private set; }
        /// <summary>
        /// One array per record, sized by the table entry for Command; it is replaced only when
        /// contents are parsed, so a header-only message leaves the previous list in place.
        /// </summary>
        public List<byte[]> Data { get; private set; }

        /// <summary>
        /// Returns true once a whole message has been taken from the queue. Returns false when more
        /// bytes are needed, keeping any partial state for the next call.
        /// </summary>
        public bool Parsing(FIFOQueue fq)
        {
            bool blnComplete = false;
            // A header is read only when none is pending and all 4 of its bytes are queued;
            // otherwise nothing is consumed here.
            if (!_IsWaitContents && fq.GetCount() >= 4)
            {
                byte[] byteTemp = fq.Read(4);
                string strDir = System.Text.Encoding.ASCII.GetString(byteTemp, 0, 1);
                this.Direction = strDir[0];
                // The 4 header bytes are already removed from the queue when this throws, so a
                // later call on the same queue starts reading after them.
                if (this.Direction != 'D')
                {
                    throw new Exception("Format Error");
                }
                this.Command = (DataEditCommand)byteTemp[1];
                // Bytes 2 and 3 are read as a signed Int16 and passed through EndianHelper.Change;
                // a result of zero or below is treated as a header-only message.
                this.ContentsLength = EndianHelper.Change(BitConverter.ToInt16(byteTemp, 2));
                if (this.ContentsLength < 1)
                {
                    // A header-only message completes at once, with Data and DataNum left as they
                    // were.
                    blnComplete = true;
                }
                else
                {
                    // The header is kept and this same call goes on to the contents check, so a
                    // message whose contents are already queued completes in one call.
                    this._IsWaitContents = true;
                }
            }
            // With fewer than ContentsLength bytes queued, nothing is read and false is returned;
            // the check is retried on a later call.
            if (_IsWaitContents && fq.GetCount() >= this.ContentsLength)
            {
                // Automute status contents are a count followed by that many 11-byte records, the
                // size the table gives for this command.
                if (this.Command == DataEditCommand.QueryAutomuteStatus)
                {
                    byte[] byteTemp = fq.Read(this.ContentsLength);
                    BinaryReader br = new BinaryReader(new MemoryStream(byteTemp));
                    this.Data = new List<byte[]>();
                    // Example: for QueryChannelOnOff (4 bytes per record) with ContentsLength 9
                    // and contents 02 followed by eight bytes, cnt is 2 and Data gets two 4-byte
                    // arrays.
                    int cnt = br.ReadByte();
                    int length = _CommandLengthDictionary[this.Command];
                    for (int i = 0; i < cnt; i++)
                    {
                        // BinaryReader.ReadBytes returns a shorter array rather than throwing when
                        // the buffer runs out, so a count larger than the contents allow gives
                        // short or empty records.
                        this.Data.Add(br.ReadBytes(length));
                    }

                    DataNum = cnt;
                }
                else
                {
                    byte[] byteTemp = fq.Read(this.ContentsLength);
                    BinaryReader br = new BinaryReader(new MemoryStream(byteTemp));
                    this.Data = new List<byte[]>();
                    int cnt = br.ReadByte();
                    int length = _CommandLengthDictionary[this.Command];
                    for (int i = 0; i < cnt; i++)
                    {
                        this.Data.Add(br.ReadBytes(length));
                    }

                    DataNum = cnt;
                }

                // The wait flag is cleared here, so the next call on the same instance reads a new
                // header.
                this._IsWaitContents = false;
                blnComplete = true;
            }
            return blnComplete;
        }
    }
}
