/*
 * Represents a control command (reset, test start or test stop) addressed to a device by MAC
 * address, and the device's reply to it. One constructor prepares an outgoing command, which
 * CreateCtrlPacket turns into a 7-byte packet. The other parses a reply buffer into command,
 * status and MAC fields. GetStatus exposes the parsed status.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Livet;
using Livet.Commands;
using Livet.Messaging;
using Livet.EventListeners;
using Livet.Messaging.IO;
using Livet.Messaging.Windows;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Network.Properties;
using MELDARIA.M864D.Network.ViewModels;
using MELDARIA.M864D.Manager;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper.Models;

namespace MELDARIA.M864D.Network.Models
{
    //-----------------------------------------------------------------------
    // <summary>
    // 制御応答情報を定義するクラス
    // </summary>
    //-----------------------------------------------------------------------
    internal class TOAIPCTRLACK
    {
        //--------------------------------------------------------------------
        // <summary>
        // コマンドコード
        // </summary>
        //--------------------------------------------------------------------
        public CTRLCMD nCommand;

        //--------------------------------------------------------------------
        // <summary>
        // 成否
        // </summary>
        //--------------------------------------------------------------------
        public CTRLSTATUS nStatus;

        //--------------------------------------------------------------------
        // <summary>
        // MACアドレス
        // </summary>
        //--------------------------------------------------------------------
        public UInt64 nMACAddress;

        #region コンストラクタ

        //--------------------------------------------------------------------
        // <summary>
        // プロパティ構築
        // </summary>
        // <param name="nCmnd"></param>
        // <param name="nMACAdrs"></param>
        //--------------------------------------------------------------------
        public TOAIPCTRLACK(CTRLCMD nCmnd, UInt64 nMACAdrs)
        {
            nCommand = nCmnd;
            nMACAddress = nMACAdrs;
            // An outgoing command starts with CSFORBIDDEN as its status; only a parsed reply can
            // set CSOK.
            nStatus = CTRLSTATUS.CSFORBIDDEN;
        }

        //--------------------------------------------------------------------
        // <summary>
        // プロパティ構築
        // </summary>
        // <param name="aryBuffer"></param>
        //--------------------------------------------------------------------
        public TOAIPCTRLACK(byte[] aryBuffer)
        {
            try
            {
                // The command code is read from byte 7; any value other than the three known
                // commands is recorded as CC_RESET.
                switch ((CTRLCMD)(aryBuffer[7]))
                {
                    case CTRLCMD.CC_RESET:
                        nCommand = CTRLCMD.CC_RESET;
                        break;
                    case CTRLCMD.CC_TEST_START:
                        nCommand = CTRLCMD.CC_TEST_START;
                        break;
                    case CTRLCMD.CC_TEST_STOP:
                        nCommand = CTRLCMD.CC_TEST_STOP;
                        break;
                    default:
                        nCommand = CTRLCMD.CC_RESET;
                        break;
                }
                //ステータス設定
                if (aryBuffer.Length > 8)
                {
                    switch ((CTRLSTATUS)(aryBuffer[8]))
                    {
                        case CTRLSTATUS.CSOK:
                            nStatus = CTRLSTATUS.CSOK;
                            break;
                        case CTRLSTATUS.CSFORBIDDEN:
                            nStatus = CTRLSTATUS.CSFORBIDDEN;
                            break;
                        // Unknown status bytes are treated as forbidden.
                        default:
                            nStatus = CTRLSTATUS.CSFORBIDDEN;
                            break;
                    }

                    // MAC Address
                    Byte[] macAddr = new Byte[8];
                    // Bytes 9 to 14 give the MAC, most significant first, read the same way as in
                    // TOAIPCFG.
                    Array.Copy(aryBuffer, 9, macAddr, 2, 6);
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(macAddr);
                    }
                    nMACAddress = BitConverter.ToUInt64(macAddr, 0);
                }
                else
                {
                    // A reply of exactly 8 bytes counts as success, and nMACAddress keeps its
                    // default of 0.
                    nStatus = CTRLSTATUS.CSOK;
                }
            }
            catch (Exception error)
            {
                LoggingHelper.ErrorLog(error);
                // A null buffer or one shorter than 8 bytes also lands here and is reported as
                // incorrect received data.
                throw new Exception(MELDARIA.WPFHelper.Properties.Resources.MES_RECEIVEDDATA_INCORRECT + "\n");
            }
        }
        #endregion

        #region メソッド

        //--------------------------------------------------------------------
        // <summary>
        // コマンド送信用バッファ作成
        // </summary>
        // <returns></returns>
        //--------------------------------------------------------------------
        public Byte[] CreateCtrlPacket()
        {
            // Packet layout: command byte at 0, then the MAC's low six bytes big-endian at 1 to 6.
            Byte[] aryBuffer = new Byte[7];

            // コマンドセット
            aryBuffer[0] = Convert.ToByte(nCommand);
            // MAC Address
            Byte[] macAddr = BitConverter.GetBytes(nMACAddress);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(macAddr);
            }
            // For MAC 0x001122334455, GetBytes gives 55 44 33 22 11 00 00 00, reversal gives 00 00
            // 00 11 22 33 44 55, and copying from index 2 writes 00 11 22 33 44 55.
            Array.Copy(macAddr, 2, aryBuffer, 1, 6);

            return aryBuffer;
        }
        //--------------------------------------------------------------------
        // <summary>
        // 処理に関するデータ部の処理結果
        // </summary>
        // <returns></returns>
        //--------------------------------------------------------------------
        public CTRLSTATUS GetStatus()
        {
            // Returns the status as parsed, or CSFORBIDDEN for an object built as an outgoing
            // command.
            return nStatus;
        }
        #endregion
    }
}
