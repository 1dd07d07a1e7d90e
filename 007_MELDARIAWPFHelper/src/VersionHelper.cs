/*
 * Returns the file version resource of whichever assembly calls GetFileVersion, read from that
 * assembly's file on disk.
 */
using System.Diagnostics;
using System.Reflection;

namespace MELDARIA.WPFHelper
{
    public class VersionHelper
    {
        #region メソッド

        /// <summary>
        /// 呼出し側アセンブリのファイルバージョン情報を取得する
        /// </summary>
        /// <returns>ファイルバージョン情報</returns>
        public static FileVersionInfo GetFileVersion( )
        {
            //呼び出し側のアセンブリを取得
            Assembly asm = Assembly.GetCallingAssembly();

            //バージョン情報を取得する
            return FileVersionInfo.GetVersionInfo(asm.Location);
        }
        
        #endregion
    }
}
