/*
 * Turns a maintenance log entry's event kind and raw content bytes into a display string. Parsing
 * selects the byte layout by event kind. It hands target bytes to ToTARGETString, front panel
 * details to ToDETAILString and ZM fields to ToZMAddressString and ToSWString, while system events
 * go through the ToStringExt extension. All helpers are static and keep no state. Event kinds not
 * listed in Parsing, and functions not listed in ToDETAILString, produce an empty string.
 */
using System;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// MaintenanceLog イベント区分を、文字列化するクラス
    /// </summary>
    public class MaintenanceLogContentsParser
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MaintenanceLogContentsParser()
        { }

        /// <summary>
        /// イベント区分から、内容を解析する
        /// </summary>
        public static string Parsing(LogEventKind nEventKind, byte[] aryContents)
        {
            string strRet = string.Empty;

            switch (nEventKind)
            {
                case LogEventKind.FrontPanelOperation:  // Front Panel Operation
                    // Byte 0 is the function and bytes 1 to 18 are its detail, so the contents
                    // must hold at least 19 bytes or Array.Copy throws.
                    LogFunction nFunc = (LogFunction)aryContents[0];
                    string strFunc = nFunc.ToString();
                    byte[] aryDetail = new byte[18];	// function分、引く
                    Array.Copy(aryContents, 1, aryDetail, 0, aryDetail.Length);
                    string strDetail = ToDETAILString(nFunc, aryDetail);

                    strRet = strFunc + " " + strDetail;
                    break;

                case LogEventKind.ContactInput:  // Contact Input
                    // The contact index is stored zero-based and shown one-based, so bytes 2 and 1
                    // give "3 ON". Any nonzero state byte means ON.
                    strRet = (aryContents[0] + 1).ToString() + " " + (Convert.ToBoolean(aryContents[1]) == false ? "OFF" : "ON");
                    break;

                case LogEventKind.ZMOperation:  // ZM Operation
                    int nZMAddr = aryContents[0];
                    int nZMSw = aryContents[1];
                    strRet = string.Format("ADDRESS : {0}   SW : {1}", ToZMAddressString(nZMAddr), ToSWString(nZMSw));
                    // SW 8 shows the LED byte as a raw number, while every other SW value shows it
                    // as OFF for 0 and ON otherwise.
                    switch (nZMSw)
                    {
                        case 8:
                            strRet += string.Format("   LED : {0}", aryContents[2]);
                            break;
                        default:
                            strRet += string.Format("   LED : {0}", aryContents[2] == 0 ? "OFF" : "ON");
                            break;
                    }
                    break;

                case LogEventKind.ExtControlProtocol:  // External Control Protocol
                    uint nLenExtProtocol = aryContents[0];
                    // The length byte is checked so the copy from index 1 never goes past index
                    // 18. A longer length leaves the result empty.
                    if (nLenExtProtocol <= 18)
                    {
                        byte[] aryDataBytes = new byte[nLenExtProtocol];
                        Array.Copy(aryContents, 1, aryDataBytes, 0, aryDataBytes.Length);
                        strRet = MELDARIA.UsabilityHelper.BinaryEditor.BytesToHexString(aryDataBytes);
                    }
                    break;

                case LogEventKind.ExtControlCommand:  // External Control Command
                    string strDirection = aryContents[0] == 0 ? "SEND : " : "RECV : ";
                    uint nLenExtCmd = aryContents[1];
                    // Byte 0 gives the direction and byte 1 the length. The limit of 17 keeps the
                    // copy from index 2 within index 18 as well.
                    if (nLenExtCmd <= 17)
                    {
                        byte[] aryDataBytes = new byte[nLenExtCmd];
                        Array.Copy(aryContents, 2, aryDataBytes, 0, aryDataBytes.Length);
                        strRet = strDirection + MELDARIA.UsabilityHelper.BinaryEditor.BytesToHexString(aryDataBytes);
                    }
                    break;


                case LogEventKind.AutomuteWorking:  // Automute Working
                    strRet = ToTARGETString(aryContents[0]);

                    break;

                case LogEventKind.System:  // System Event
                    // Event numbers without a case in ToStringExt still print, falling back to
                    // Enum.ToString.
                    LogSystemEvent nEvent = (LogSystemEvent)aryContents[0];
                    strRet = nEvent.ToStringExt();
                    break;

            }

            return strRet;
        }

        /// <summary>
        /// DETAIL の TARGET を、文字列化する
        /// Front Panel Operationの文字列化に使用
        /// </summary>
        /// <param name="nFunction"></param>
        /// <param name="aryDetail"></param>
        /// <returns></returns>
        public static string ToDETAILString(LogFunction nFunction, byte[] aryDetail)
        {
            string strRet = string.Empty;
            string strTarget = string.Empty;
            string strConv = string.Empty;
            string strAssign = string.Empty;

            switch (nFunction)
            {
                // These functions read a target byte and an on/off byte, giving the target text
                // followed by " ON" or " OFF".
                case LogFunction.LOWCUT:
                case LogFunction.FBS:
                case LogFunction.MONO:
                    strTarget = ToTARGETString((int)aryDetail[0]);
                    strConv = Convert.ToBoolean(aryDetail[1]) == false ? "OFF" : "ON";
                    strRet = strTarget + " " + strConv;

                    break;

                case LogFunction.TONE:
                case LogFunction.GAIN:
                case LogFunction.TRIM:
                case LogFunction.RECOUT:
                    strTarget = ToTARGETString((int)aryDetail[0]);
                    strRet = strTarget + " " + "Changed";

                    break;

                case LogFunction.ARC:
                    strTarget = ToTARGETString((int)aryDetail[0]);
                    strConv = Convert.ToBoolean(aryDetail[1]) == false ? "DISABLED" : "ENABLED";
                    strRet = strTarget + " " + strConv;
                    break;
                case LogFunction.ASSIGN:
                    strTarget = ToTARGETString((int)aryDetail[0]);
                    strConv = Convert.ToBoolean(aryDetail[1]) == false ? "OFF" : "ON";
                    strAssign = ToTARGETString((int)aryDetail[2]);
                    // Reads three bytes, the source target, the on/off flag and the destination
                    // target at index 2, and produces "source to destination" followed by two
                    // spaces and the state.
                    strRet = strTarget + " to" + " " + strAssign + "  " + strConv;
                    break;
                case LogFunction.FADER:
                    strTarget = ToTARGETString((int)aryDetail[0]);
                    // The state text starts with a space and is joined after another space, so the
                    // result has two spaces before the parenthesis.
                    strConv = Convert.ToBoolean(aryDetail[1]) == false ? " (-60dB under)" : " (-60dB over)";
                    strRet = strTarget + " " + strConv;
                    break;
                case LogFunction.PRESET:
                    // The preset number is shown one-based, so bytes 4 and 1 give "5 STORE".
                    strRet = (aryDetail[0] + 1).ToString() +
                        (Convert.ToBoolean(aryDetail[1]) == false ? " LOAD" : " STORE");
                    break;
                case LogFunction.LOCK:
                    strRet = Convert.ToBoolean(aryDetail[0]) == false ? "OFF" : "ON";
                    break;

            }
            return strRet;
        }

        /// <summary>
        /// TARGETを、文字列化する
        ///  aryContents、aryDetail中のTARGETの文字列化に使用
        /// </summary>
        /// <param name="nTARGET"></param>
        /// <returns></returns>
        public static string ToTARGETString(int nTARGET)
        {
            string strTARGET = string.Empty;

            // Values below 16, including negative ones, are channel targets, and 16 to 21 are line
            // sources. Values of 22 and above give an empty string.
            if (nTARGET < 16) // MONOINPUT、STEREOINPUT、MONOOUTPUT、RECOUTPUT
            {
                ChannelInfo ch = ChannelInfo.GetChannelInfo(nTARGET);
                string str1 = ch.ChKind.ToStringExtShort();
                // For rec outputs, the replacement text table is indexed by ch.Channel, not by
                // ch.ChNo.
                string str2 = ch.ChNo.ToString();

                // Rec Outputのみは、1～4の数値ではなく、A～Dを返すようにする
                if (ch.ChKind == ChKind.RecOutput)
                    str2 = ContactDataObj.tbRecOutChNoText[ch.Channel];

                strTARGET = str1 + " " + str2;
            }
            else if (nTARGET < 22)     // LineSource ST1 IN、ST2 IN
            {
                LineSourceInfo ls = LineSourceInfo.GetLineSourceInfo(nTARGET);
                string str1 = ChKind.StereoInput.ToStringExtShort();
                // The line source records only whether it belongs to ST1, so anything else is
                // labelled 2.
                string str2 = ls.IsST1 ? "1" : "2";
                string str3 = ContactDataObj.tbLineSourceText[(int)ls.Source];
                strTARGET = str1 + " " + str2 + " " + str3;
            }
            
            return strTARGET;
        }

        /// <summary>
        /// ZM Operation の ADDRESS を、文字列化する
        /// </summary>
        /// <param name="nAddress"></param>
        /// <returns></returns>
        public static string ToZMAddressString(int nAddress)
        {
            // Uses uppercase hexadecimal with no padding, so 10 gives "A" and 255 gives "FF".
            return nAddress.ToString("X");
        }

        /// <summary>
        /// ZM Operation の SW を、文字列化する
        /// </summary>
        /// <param name="nSW"></param>
        /// <returns></returns>
        public static string ToSWString(int nSW)
        {
            // Switches 0 to 7 print as buttons 1 to 8, and every value from 8 up prints as "Vol.".
            if (nSW < 8)
                return "Btn " + (nSW + 1).ToString();

            return "Vol.";
        }
    }

    /// <summary>
    /// LogSystemEvent 列挙型を操作するExtensionクラス
    /// </summary>
    public static class LogSystemEventEnumExtension
    {
        /// <summary>
        /// 定義文字列で返す
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static string ToStringExt(this LogSystemEvent e)
        {
            // Only these six events get spaced text. Any other value falls back to Enum.ToString.
            switch (e)
            {
                case LogSystemEvent.System_Startup: return("System Startup");
                case LogSystemEvent.System_Reset: return("System Reset");
                case LogSystemEvent.PC_Connected: return("PC Connected");
                case LogSystemEvent.PC_Disconnected: return("PC Disconnected");
                case LogSystemEvent.LOCAL_ON: return("LOCAL ON");
                case LogSystemEvent.LOCAL_OFF: return("LOCAL OFF");
            }
            return e.ToString();
        }
    }
}
