using System;
using System.IO;
using MELDARIA.WPFHelper;
using Xunit;

namespace M864D.Tests
{
    public class WPFHelperTests
    {
        [Fact]
        public void EndianHelper_SwapsUnitByteOrderBothWays()
        {
            Assert.Equal((ushort)0x3412, EndianHelper.Change((ushort)0x1234));
            Assert.Equal(0x44332211u, EndianHelper.Change(0x11223344u));
            Assert.Equal((short)0x3412, EndianHelper.Change((short)0x1234));
            // Swapping twice gives back the starting value.
            Assert.Equal(0x11223344u, EndianHelper.Change(EndianHelper.Change(0x11223344u)));
        }

        [Fact]
        public void ProfileHelper_RemembersLastFolderAndFallsBackOnBadNumber()
        {
            // A fresh app name per run means nothing is stored yet, so the first read returns the
            // default.
            string sApp = "M864DTests" + Guid.NewGuid().ToString("N");
            Assert.Equal("dflt", ProfileHelper.GetProfileString(sApp, "DocumentSettings", "LastSelectedFolderName", "dflt"));
            ProfileHelper.WriteProfileString(sApp, "DocumentSettings", "LastSelectedFolderName", "/tmp/docs");
            Assert.Equal("/tmp/docs", ProfileHelper.GetProfileString(sApp, "DocumentSettings", "LastSelectedFolderName", "dflt"));

            ProfileHelper.WriteProfileString(sApp, "DEBUG", "CSVCMD", "yes");
            // "yes" is not a number, so the default 7 comes back.
            Assert.Equal(7u, ProfileHelper.GetProfileUInt(sApp, "DEBUG", "CSVCMD", 7));
            ProfileHelper.WriteProfileString(sApp, "DEBUG", "CSVCMD", "1");
            Assert.Equal(1u, ProfileHelper.GetProfileUInt(sApp, "DEBUG", "CSVCMD", 7));
        }

        [Fact]
        public void ProfileHelper_AppSettingWrittenThenReadFromConfigFile()
        {
            string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            string sExe = Path.Combine(sDir, "app.exe");
            // An empty file is enough to serve as the executable path the settings are keyed to.
            File.WriteAllBytes(sExe, new byte[0]);
            try
            {
                Assert.Equal("none", ProfileHelper.GetAppProfileString("Key", "none", sExe));
                Assert.True(ProfileHelper.WriteAppProfileString("Key", "first", sExe));
                // A second write to the same key replaces the first value.
                Assert.True(ProfileHelper.WriteAppProfileString("Key", "second", sExe));
                Assert.Equal("second", ProfileHelper.GetAppProfileString("Key", "none", sExe));
            }
            finally
            {
                // Recursive delete also removes any settings file written beside the executable.
                Directory.Delete(sDir, true);
            }
        }

        [Fact]
        public void LoggingHelper_ErrorLogIsSavedToChosenFolder()
        {
            string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            try
            {
                // A unique message lets the assertion find this entry among anything else logged.
                string sMark = Guid.NewGuid().ToString("N");
                LoggingHelper.ErrorLog(new InvalidOperationException(sMark));
                LoggingHelper.SaveLog(sDir);
                Assert.Contains(sMark, File.ReadAllText(Path.Combine(sDir, "ErrorLog.txt")));
            }
            finally
            {
                Directory.Delete(sDir, true);
            }
        }
    }
}
