/*
 * Decodes and builds ASCII firmware-update messages. The constructor reads a received frame: the
 * direction character, a two-hex-digit command, an ack/nak character, then hex pairs up to the
 * last two bytes. Any decoding error is logged and rethrown. CreateMessage writes the direction,
 * the command and the data as uppercase hex, then CR LF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public class FirmUpdateMessageParser
    {
        public FirmUpdateMessageParser(byte[] aryReceiveData)
        {
            try
            {
                string strDir = System.Text.Encoding.ASCII.GetString(aryReceiveData, 0, 1);
                this.Direction = strDir[0];
                string strCmd = System.Text.Encoding.ASCII.GetString(aryReceiveData, 1, 2);
                this.Command = (FirmUpdateCommand)Convert.ToInt32(strCmd, 16);
                string strAckNak = System.Text.Encoding.ASCII.GetString(aryReceiveData, 3, 1);
                this.AckNak = strAckNak[0];
                List<byte> lstData = new List<byte>();
                // The loop stops two bytes short of the end, leaving out the trailing line ending.
                // Example: "D1FA0A0B\r\n" has length 10, giving Data [10, 11]. An odd number of
                // data characters pulls '\r' into the last pair, and Convert.ToByte throws.
                for (int i = 4; i < aryReceiveData.Length - 2; i += 2)
                {
                    string strData = System.Text.Encoding.ASCII.GetString(aryReceiveData, i, 2);
                    lstData.Add(Convert.ToByte(strData, 16));
                }
                this.Data = lstData.ToArray();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex; // rethrow
            }
        }
        public char Direction { get; private set; }
        public FirmUpdateCommand Command { get; private set; }
        public char AckNak { get; private set; }
        public byte[] Data { get; private set; }

        public static byte[] CreateMessage(char cDirection, FirmUpdateCommand nCommand, byte[] aryData)
        {
            StringBuilder sbMessage = new StringBuilder(1024);
            // Unlike the received layout read by the constructor, no ack/nak character follows the
            // command here.
            sbMessage.Append(string.Format("{0}{1:X2}", cDirection, Convert.ToByte(nCommand)));
            if (aryData != null)
            {
                foreach (var Byte in aryData)
                {
                    sbMessage.Append(string.Format("{0:X2}", Byte));
                }
            }
            sbMessage.Append("\r\n");
            return System.Text.Encoding.ASCII.GetBytes(sbMessage.ToString());
        }


    }
}
