using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Threading;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Network.Models;

namespace MELDARIA.WPFHelper.Models
{
    //-----------------------------------------------------------------------
    // <summary>
    // UDPによるユニットのIP設定（検索、設定書込、リセット）
    // </summary>
    // フレーム：ヘッダ7バイト＋データ。応答のデータ部はTOAIPCFG、TOAIPWRIACK、TOAIPCTRLACKが
    // 7バイト目から解析し、要求のデータ部はTOAIPCFG.CreateWritePacket、
    // TOAIPCTRLACK.CreateCtrlPacketが作る。ヘッダの中身、コマンド値、UDPポートは資料に無いため、
    // ヘッダは先頭1バイトのコマンドのみ（残り0）、応答も同じコマンドを先頭に持つものとする。
    // 要求はブロードキャストで送り、応答は送信元ポートへ返る。
    //-----------------------------------------------------------------------
    public static class IPConfig
    {
        /// <summary>IP設定用のUDPポート番号（資料に無いため仮の値）</summary>
        public const int UDP_PORT_IPCONFIG = 31865;

        /// <summary>
        /// Data always starts at offset 7. Offsets 1–6 of a request stay zero.
        /// </summary>
        internal const int HEADER_SIZE = 7;
        internal const byte CMD_SEARCH = 0x01;
        internal const byte CMD_WRITE = 0x02;
        internal const byte CMD_CTRL = 0x03;

        const int SEARCH_TIME = 3000;       // 検索応答の待ち時間(ms)
        const int REPLY_TIMEOUT = 3000;     // 書込/制御応答の待ち時間(ms)

        static readonly ObservableCollection<TOAIPCFG> _unitList = new ObservableCollection<TOAIPCFG>();

        //--------------------------------------------------------------------
        // <summary>
        // 検索されたユニット一覧
        // </summary>
        //--------------------------------------------------------------------
        public static ObservableCollection<TOAIPCFG> UnitList
        {
            get { return _unitList; }
        }

        //--------------------------------------------------------------------
        // <summary>
        // ローカル端末のIPv4アドレス（Ethernet、無線LAN）を列挙
        // </summary>
        //--------------------------------------------------------------------
        public static IEnumerable<IPAddress> EnumLocalAddress()
        {
            // ToList runs the enumeration here. Interfaces are not filtered by operational status.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(ni => ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet || ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                .SelectMany(ni => ni.GetIPProperties().UnicastAddresses)
                .Where(addr => addr.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(addr => addr.Address)
                .ToList();
        }

        //--------------------------------------------------------------------
        // <summary>
        // ドット区切り4項目のIPv4アドレス文字列を変換（不正ならnull）
        // </summary>
        //--------------------------------------------------------------------
        public static IPAddress ParseIPv4(string sAddress)
        {
            IPAddress ipa;
            // The four-part check rejects short forms that TryParse accepts. For example, "10.1"
            // would otherwise become 10.0.0.1.
            if (sAddress == null || sAddress.Split('.').Length != 4 || !IPAddress.TryParse(sAddress.Trim(), out ipa) || ipa.AddressFamily != AddressFamily.InterNetwork)
            {
                return null;
            }
            return ipa;
        }

        //--------------------------------------------------------------------
        // <summary>
        // ユニットに設定できるアドレスか確認
        // </summary>
        // 0.0.0.0、255.255.255.255、ループバック、マルチキャスト以上は不可。
        // サブネットマスク指定時は連続したマスクで、ホスト部が全0(ネットワーク)、
        // 全1(ブロードキャスト)でないこと。
        //--------------------------------------------------------------------
        public static bool CheckIPAddress(IPAddress ipaHost, IPAddress ipaSubnetMask)
        {
            if (ipaHost == null || ipaHost.AddressFamily != AddressFamily.InterNetwork)
                return false;

            uint host = ToUInt32(ipaHost);
            uint top = host >> 24;
            // top >= 224 covers multicast (224–239) and 240–255, which includes 255.255.255.255.
            if (host == 0 || top == 127 || top >= 224)
                return false;

            if (ipaSubnetMask == null)
                return true;

            uint mask = ToUInt32(ipaSubnetMask);
            uint hostMask = ~mask;
            // マスクの1が上位から連続しているか
            if (mask == 0 || hostMask == 0 || (hostMask & (hostMask + 1)) != 0)
                return false;

            uint hostPart = host & hostMask;
            return (hostPart != 0) && (hostPart != hostMask);
        }

        //--------------------------------------------------------------------
        // <summary>
        // ユニット検索
        // </summary>
        // ローカルアドレスから検索要求をブロードキャストし、応答したユニットごとに
        // UnitListを更新してonFoundを呼ぶ。待ち時間が過ぎたらnullで呼ぶ。
        // onFoundは呼び出したスレッド（UI）で実行される。
        //--------------------------------------------------------------------
        public static void Search(IPAddress ipaLocal, Action<TOAIPCFG> onFound)
        {
            // The dispatcher is captured on the calling thread so the callbacks run there.
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            // Port 0 lets the OS pick the source port that the replies come back to.
            UdpClient client = new UdpClient(new IPEndPoint(ipaLocal, 0));
            try
            {
                client.EnableBroadcast = true;
                Send(client, CreateFrame(CMD_SEARCH, new byte[0]));
            }
            catch
            {
                // The worker that would close the client is never queued here, so it is closed
                // before rethrowing.
                client.Close();
                throw;
            }

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    // Each reply is parsed separately, so one bad reply is logged and the rest are
                    // still handled.
                    foreach (byte[] reply in Receive(client, CMD_SEARCH, SEARCH_TIME))
                    {
                        try
                        {
                            TOAIPCFG cfg = new TOAIPCFG(ipaLocal, reply);
                            // UnitList is changed only on the dispatcher thread.
                            dispatcher.BeginInvoke(new Action(() =>
                            {
                                UpdateUnitList(cfg);
                                onFound(cfg);
                            }));
                        }
                        catch (Exception ex)
                        {
                            LoggingHelper.ErrorLog(ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
                finally
                {
                    client.Close();
                    // This is queued after every found callback, so null always marks the end,
                    // even after a receive error.
                    dispatcher.BeginInvoke(new Action(() => onFound(null)));
                }
            });
        }

        //--------------------------------------------------------------------
        // <summary>
        // 変更されたユニット（IsUpdated）へIP設定を書き込み、リセットで再起動させる
        // </summary>
        // 結果は再検索で確認する（呼び出し元がMACアドレスで待つ）
        //--------------------------------------------------------------------
        public static void ChangeIp()
        {
            // ToList takes a snapshot. Each changed unit gets its own worker and socket.
            foreach (TOAIPCFG unit in _unitList.Where(item => item.IsUpdated).ToList())
            {
                TOAIPCFG target = unit;
                // Frames are built on the calling thread before the worker is queued.
                byte[] writeFrame = CreateFrame(CMD_WRITE, target.CreateWritePacket());
                byte[] resetFrame = CreateFrame(CMD_CTRL, new TOAIPCTRLACK(CTRLCMD.CC_RESET, target.MACAddress).CreateCtrlPacket());

                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        using (UdpClient client = new UdpClient(new IPEndPoint(target.LocalAddress, 0)))
                        {
                            client.EnableBroadcast = true;

                            // 設定書込
                            Send(client, writeFrame);
                            TOAIPWRIACK writeAck = Receive(client, CMD_WRITE, REPLY_TIMEOUT)
                                .Select(reply => new TOAIPWRIACK(reply))
                                .FirstOrDefault(ack => ack.nMACAddress == target.MACAddress);
                            // A missing or failed acknowledgement throws before the reset, so the
                            // unit is not restarted.
                            if (writeAck == null || writeAck.GetStatus() != WRITESTATUS.WSOK)
                            {
                                throw new ApplicationException(string.Format("IP設定書込失敗 {0}", target.HostAddress));
                            }

                            // リセット
                            Send(client, resetFrame);
                            TOAIPCTRLACK ctrlAck = Receive(client, CMD_CTRL, REPLY_TIMEOUT)
                                .Select(reply => new TOAIPCTRLACK(reply))
                                .FirstOrDefault(ack => ack.nMACAddress == target.MACAddress || ack.nMACAddress == 0);
                            if (ctrlAck == null || ctrlAck.GetStatus() != CTRLSTATUS.CSOK)
                            {
                                throw new ApplicationException(string.Format("リセット失敗 {0}", target.HostAddress));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are only logged. The caller learns the result by searching
                        // again.
                        LoggingHelper.ErrorLog(ex);
                    }
                });
            }
        }

        //--------------------------------------------------------------------
        // <summary>
        // 送信フレーム作成
        // </summary>
        //--------------------------------------------------------------------
        internal static byte[] CreateFrame(byte nCommand, byte[] aryData)
        {
            byte[] aryFrame = new byte[HEADER_SIZE + aryData.Length];
            aryFrame[0] = nCommand;
            Array.Copy(aryData, 0, aryFrame, HEADER_SIZE, aryData.Length);
            return aryFrame;
        }

        //--------------------------------------------------------------------
        // <summary>
        // 指定コマンドへの応答か
        // </summary>
        //--------------------------------------------------------------------
        internal static bool IsReplyOf(byte[] aryFrame, byte nCommand)
        {
            // A frame must be longer than the header, so a header-only reply is rejected.
            return aryFrame.Length > HEADER_SIZE && aryFrame[0] == nCommand;
        }

        static void Send(UdpClient client, byte[] aryFrame)
        {
            // Requests always go to the limited broadcast address on the fixed port.
            client.Send(aryFrame, aryFrame.Length, new IPEndPoint(IPAddress.Broadcast, UDP_PORT_IPCONFIG));
        }

        static IEnumerable<byte[]> Receive(UdpClient client, byte nCommand, int nTimeout)
        {
            // The deadline is fixed once, and the remaining time is recomputed each pass.
            // Non-matching packets therefore never extend the total wait.
            DateTime limit = DateTime.Now.AddMilliseconds(nTimeout);
            IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            for (TimeSpan rest = limit - DateTime.Now; rest > TimeSpan.Zero; rest = limit - DateTime.Now)
            {
                // Poll takes microseconds, so 3000 ms becomes 3,000,000.
                if (!client.Client.Poll((int)rest.TotalMilliseconds * 1000, SelectMode.SelectRead))
                {
                    // Poll returns false when no data arrived in time, which ends the sequence.
                    break;
                }
                byte[] reply = client.Receive(ref remote);
                if (IsReplyOf(reply, nCommand))
                {
                    // The iterator is lazy. The socket is read only while the caller enumerates,
                    // and FirstOrDefault stops at the first match.
                    yield return reply;
                }
            }
        }

        static void UpdateUnitList(TOAIPCFG cfg)
        {
            // 同じMACアドレスのユニットは新しい応答で置き換える
            TOAIPCFG old = _unitList.FirstOrDefault(item => item.MACAddress == cfg.MACAddress);
            if (old != null)
            {
                // Replacing at the same index keeps the list order.
                _unitList[_unitList.IndexOf(old)] = cfg;
            }
            else
            {
                _unitList.Add(cfg);
            }
        }

        static uint ToUInt32(IPAddress ipa)
        {
            byte[] b = ipa.GetAddressBytes();
            return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
        }
    }
}
