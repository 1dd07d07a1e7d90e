/*
 * Classifies a unit's 32-bit version against DataConst.SupportedVersionOfM864D. It first compares
 * the top three bytes to find older units, then the top two bytes to find newer ones. The lowest
 * byte never affects the result.
 */
using System;
using MELDARIA.M864D.Network.ViewModels;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Network.Models
{
    public static class VersionCheckHelper
    {
        /// <summary>
        /// Given a supported value of 0x01020300: 0x01020200 is Older; 0x01020500 is newer only in
        /// the third byte and still counts as Supported; 0x01030000 is Newer.
        /// </summary>
        public static VersionComparison CheckVersion(UInt32 unTargetUnitVersion)
        {
            // リリースバージョンを確認する。上位24ビットを比較
            if (CompareToReleaseVersion(unTargetUnitVersion, DataConst.SupportedVersionOfM864D) == VersionComparison.Older)
            {
                return VersionComparison.Older;
            }
            // 上位16ビットで比較する
            if (CompareToMinorVersion(unTargetUnitVersion, DataConst.SupportedVersionOfM864D) == VersionComparison.Newer)
            {
                return VersionComparison.Newer;
            }

            return VersionComparison.Supported;
        }

        //--------------------------------------------------------------------
        // <summary>
        // マイナーバージョンを比較をする
        // </summary>
        //--------------------------------------------------------------------
        private static VersionComparison CompareToMinorVersion(UInt32 unTargetVersion, UInt32 unSupportedVersion)
        {
            // This mask keeps only the top two bytes.
            UInt32 unCompareVersion = 0xFFFF0000;

            return CompareVersion(unTargetVersion, unSupportedVersion, unCompareVersion);
        }

        //--------------------------------------------------------------------
        // <summary>
        // リリースバージョンを比較をする
        // </summary>
        //--------------------------------------------------------------------
        private static VersionComparison CompareToReleaseVersion(UInt32 unTargetVersion, UInt32 unSupportedVersion)
        {
            // This mask keeps the top three bytes and drops the lowest one.
            UInt32 unCompareVersion = 0xFFFFFF00;

            return CompareVersion(unTargetVersion, unSupportedVersion, unCompareVersion);
        }

        private static VersionComparison CompareVersion(UInt32 unTargetVersion, UInt32 unSupportedVersion, UInt32 unCompareKey)
        {

            unTargetVersion = unTargetVersion & unCompareKey;
            unSupportedVersion = unSupportedVersion & unCompareKey;

            // Both values are compared after masking, so versions differing only in masked-off
            // bytes count as equal.
            if (unTargetVersion < unSupportedVersion)
            {
                return VersionComparison.Older;
            }

            if (unTargetVersion > unSupportedVersion)
            {
                return VersionComparison.Newer;
            }

            return VersionComparison.Supported;
        }
    }
}
