/*
 * Parses a device's reply to a configuration write: a status byte at offset 7 and a six-byte
 * big-endian MAC at offsets 8 to 13, read into fields that GetStatus and callers use.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System.Net.Sockets;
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
    // 書込応答情報を定義するクラス
    // </summary>
    //-----------------------------------------------------------------------
    internal class TOAIPWRIACK
    {
        //--------------------------------------------------------------------
        // <summary>
        // 書込要求に対するAckデータ部の意味
        // </summary>
        //--------------------------------------------------------------------
        public WRITESTATUS nStatus;

        //--------------------------------------------------------------------
        // <summary>
        // MACアドレス
        // </summary>
        //--------------------------------------------------------------------
        public UInt64 nMACAddress;

        //--------------------------------------------------------------------
        // <summary>
        // プロパティ構築
        // </summary>
        // <param name="aryBuffer"></param>
        //--------------------------------------------------------------------
        public TOAIPWRIACK(byte[] aryBuffer)
        {
            try
            {
                // WSOK and WSDISABLED are kept as received; WSNG and any unknown value both become
                // WSNG.
                switch ((WRITESTATUS)(aryBuffer[7]))
                {
                    case WRITESTATUS.WSOK:
                        nStatus = WRITESTATUS.WSOK;
                        break;
                    case WRITESTATUS.WSDISABLED:
                        nStatus = WRITESTATUS.WSDISABLED;
                        break;
                    case WRITESTATUS.WSNG:
                        nStatus = WRITESTATUS.WSNG;
                        break;
                    default:
                        nStatus = WRITESTATUS.WSNG;
                        break;
                }

                // MAC Address
                Byte[] macAddr = new Byte[8];
                // The MAC bytes fill positions 2 to 7, so wire bytes 00 11 22 33 44 55 become
                // 0x001122334455 once reversed on little-endian hosts.
                Array.Copy(aryBuffer, 8, macAddr, 2, 6);
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(macAddr);
                }
                nMACAddress = BitConverter.ToUInt64(macAddr, 0);
            }
            catch (Exception error)
            {
                // A buffer shorter than 14 bytes, or null, ends here and is rethrown as the
                // received-data-incorrect error.
                LoggingHelper.ErrorLog(error);
                throw new Exception(MELDARIA.WPFHelper.Properties.Resources.MES_RECEIVEDDATA_INCORRECT + "\n");
            }
        }

        #region メソッド

        //--------------------------------------------------------------------
        // <summary>
        // Ackデータ返却
        // </summary>
        // <returns>書込要求に対するAck</returns>
        //--------------------------------------------------------------------
        public WRITESTATUS GetStatus()
        {
            return nStatus;
        }
        #endregion

    }
}
