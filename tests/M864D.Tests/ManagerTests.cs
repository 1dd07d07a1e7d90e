using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.Manager;
using Xunit;

namespace M864D.Tests
{
    // 011: the unit's messages read from a FIFOQueue by the three parsers, and the edit port's
    // replies applied through DataEditManager.NotifyOnReceive (what the socket receive calls).
    // Box data objects (and so M864DUnit, BackupDataTemp and copy/paste) need PresentationCore
    // and are not reachable under Mono.
    public class ManagerTests
    {
        // 'D', command, 16-bit big-endian contents length, then a count byte and the records
        private static byte[] Frame(byte nCommand, params byte[][] aryRecords)
        {
            List<byte> lstBody = new List<byte> { (byte)aryRecords.Length };
            foreach (byte[] aryRecord in aryRecords)
            {
                lstBody.AddRange(aryRecord);
            }
            List<byte> lstFrame = new List<byte> { (byte)'D', nCommand, (byte)(lstBody.Count >> 8), (byte)lstBody.Count };
            lstFrame.AddRange(lstBody);
            return lstFrame.ToArray();
        }

        private static void Receive(DataEditManager manager, byte[] aryFrame)
        {
            FIFOQueue fq = new FIFOQueue(4096);
            fq.Write(aryFrame);
            typeof(DataCommManagerBase).GetMethod("NotifyOnReceive", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(manager, new object[] { fq });
            Assert.Equal(0, fq.GetCount());
        }

        [Fact]
        public void StatusParserWaitsForTheContentsAndSplitsThemByCommand()
        {
            byte[] aryFrame = Frame((byte)DataStatusCommand.ChangeVolume, new byte[] { 1, 2, 3 }, new byte[] { 4, 5, 6 });
            FIFOQueue fq = new FIFOQueue(16);
            DataStatusMessageParser parser = new DataStatusMessageParser();

            fq.Write(aryFrame.Take(6).ToArray());
            Assert.False(parser.Parsing(fq));
            fq.Write(aryFrame.Skip(6).ToArray());
            Assert.True(parser.Parsing(fq));

            Assert.Equal(DataStatusCommand.ChangeVolume, parser.Command);
            Assert.Equal(2, parser.DataNum);
            Assert.Equal(new byte[] { 4, 5, 6 }, parser.Data[1]);
            Assert.Equal(0, fq.GetCount());

            // the same parser reads the next frame from a new header
            fq.Write(Frame((byte)DataStatusCommand.ChangePresetNo, new byte[] { 7 }));
            Assert.True(parser.Parsing(fq));
            Assert.Equal(DataStatusCommand.ChangePresetNo, parser.Command);
            Assert.Equal(new byte[] { 7 }, parser.Data.Single());
        }

        [Fact]
        public void StatusParserRejectsAFrameNotFromTheUnit()
        {
            FIFOQueue fq = new FIFOQueue(16);
            fq.Write(new byte[] { (byte)'X', 1, 0, 2, 1, 9 });

            Assert.Throws<Exception>(() => new DataStatusMessageParser().Parsing(fq));
            Assert.Equal(0, fq.GetCount());
        }

        [Fact]
        public void EditParserReadsGainRecordsOfTwelveBytes()
        {
            byte[] aryRecord = Enumerable.Range(1, 12).Select(n => (byte)n).ToArray();
            FIFOQueue fq = new FIFOQueue(64);
            fq.Write(Frame((byte)DataEditCommand.QueryGain, aryRecord, aryRecord));
            fq.Write(Frame((byte)DataEditCommand.QueryGain, aryRecord));

            DataEditMessageParser parser = new DataEditMessageParser();
            Assert.True(parser.Parsing(fq));
            Assert.Equal(DataEditCommand.QueryGain, parser.Command);
            Assert.Equal(2, parser.Data.Count);
            Assert.Equal(aryRecord, parser.Data[0]);

            // the same parser reads the next frame's header
            Assert.True(parser.Parsing(fq));
            Assert.Single(parser.Data);
            Assert.Equal(0, fq.GetCount());
        }

        [Fact]
        public void FirmUpdateReplyIsReadFromHexText()
        {
            FirmUpdateMessageParser parser = new FirmUpdateMessageParser(Encoding.ASCII.GetBytes("U30A0AFF\r\n"));

            Assert.Equal('U', parser.Direction);
            Assert.Equal(FirmUpdateCommand.QueryCheckStatus, parser.Command);
            Assert.Equal('A', parser.AckNak);
            Assert.Equal(new byte[] { 0x0A, 0xFF }, parser.Data);
            Assert.Equal(Encoding.ASCII.GetBytes("D30\r\n"), FirmUpdateMessageParser.CreateMessage('D', FirmUpdateCommand.QueryCheckStatus, null));
        }

        [Fact]
        public void SyncCheckRepliesMarkTheChangedPresetDifferent()
        {
            TcpNetworkManager tnm = TcpNetworkManager.GetInstance();
            DataEditManager manager = tnm.EditCommProc;
            List<int> lstResults = new List<int>();
            EventHandler<NotifyTransactionEventArgs> handler = (s, e) => lstResults.Add(e.ResultCode);
            tnm.NotifyCheckSyncComplete += handler;
            try
            {
                manager.CheckSync();
                Receive(manager, Frame((byte)DataEditCommand.QueryEditStatus, new byte[] { 1 }));
                Receive(manager, Frame((byte)DataEditCommand.QueryPresetNo, new byte[] { 5 }));
                // 24 items, each: item number, 8-byte time stamp, 4-byte counter; only Preset3
                // has a stamp other than the PC's
                long lLocal = DataStatic.TimeStampData.GetTimeStamp(3);
                byte[][] aryRecords = Enumerable.Range(1, 24).Select(nItem =>
                {
                    byte[] aryRecord = new byte[13];
                    aryRecord[0] = (byte)nItem;
                    long lStamp = (nItem == 3) ? lLocal + 1 : DataStatic.TimeStampData.GetTimeStamp(nItem);
                    Enumerable.Reverse(BitConverter.GetBytes(lStamp)).ToArray().CopyTo(aryRecord, 1);
                    Enumerable.Reverse(BitConverter.GetBytes(DataStatic.TimeStampData.GetCounter(nItem))).ToArray().CopyTo(aryRecord, 9);
                    return aryRecord;
                }).ToArray();
                Receive(manager, Frame((byte)DataEditCommand.QueryStoreDataFinalUpdateTime, aryRecords));
            }
            finally
            {
                tnm.NotifyCheckSyncComplete -= handler;
            }

            Assert.Equal(new[] { 0 }, lstResults);
            Assert.True(DataDynamic.EditStatusData.GetEditStatus());
            Assert.Equal(5, DataDynamic.PresetNoData.GetPresetNo());
            Dictionary<SyncItem, CONNECTSTATUS> dicStatus = DataDynamic.Instance.SyncDataList.ToDictionary(item => item.SynItem, item => item.Status);
            Assert.Equal(CONNECTSTATUS.Different, dicStatus[SyncItem.Preset3]);
            Assert.Equal(CONNECTSTATUS.OK, dicStatus[SyncItem.Preset4]);
            Assert.Equal(CONNECTSTATUS.OK, dicStatus[SyncItem.Static8]);
            // the unit's own entry sums up the check
            Assert.Equal(CONNECTSTATUS.Different, dicStatus[SyncItem.MainUnit]);
        }

        [Fact]
        public void StaticDataReplyIsStoredAndReported()
        {
            TcpNetworkManager tnm = TcpNetworkManager.GetInstance();
            List<StaticKindENUM> lstKinds = new List<StaticKindENUM>();
            EventHandler<NotifyStaticEventArgs> handler = (s, e) => lstKinds.Add(e.StaticKind);
            tnm.NotifyDownloadStaticComplete += handler;
            try
            {
                Receive(tnm.EditCommProc, Frame((byte)DataEditCommand.QueryPrimaryReference, new byte[] { 2 }));
            }
            finally
            {
                tnm.NotifyDownloadStaticComplete -= handler;
            }

            Assert.Equal(StaticKindENUM.PrimaryReference, Assert.Single(lstKinds));
            Assert.Equal(new byte[] { 2 }, DataStatic.UnitBaseData.GetUNITBASE(UNITBASE.PRIMARY_REFERENCE).Single());
        }

        [Fact]
        public void ControlPortReplyOfTwoBytesIsApplied()
        {
            // the unit answers the port number in 2 big-endian bytes, as the PC sends it
            Receive(TcpNetworkManager.GetInstance().EditCommProc, Frame((byte)DataEditCommand.QueryControlPortNo, new byte[] { 0x1F, 0x90 }));

            Assert.Equal(8080, DataStatic.Instance.GetPortDataObj().PortNo);
        }
    }
}
