using System;

namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// バイト列の表示用編集
    /// </summary>
    public static class BinaryEditor
    {
        /// <summary>
        /// 表示用の16進文字列(バイトごとに空白区切り、例 "0A 1B FF")
        /// </summary>
        public static string BytesToHexString(byte[] aryData)
        {
            return BitConverter.ToString(aryData).Replace("-", " ");
        }

        /// <summary>
        /// BytesToHexString の逆変換 (空白区切りは有っても無くてもよい)
        /// </summary>
        public static byte[] HexStringToBytes(string sHex)
        {
            return BinaryHelper.FromHexString(sHex.Replace(" ", string.Empty));
        }
    }
}
