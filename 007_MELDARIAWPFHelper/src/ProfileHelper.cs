/*
 * Helpers for application settings and file locations. They find files and directories next to the
 * running executable or one level above it. They read and write values under a per-application
 * registry path in HKEY_CURRENT_USER, and INI file entries through the kernel32 profile functions.
 * They also handle appSettings entries and user-level sections in .NET configuration files. Each
 * read returns the caller's default when the value is missing.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace MELDARIA.WPFHelper
{
	public static class ProfileHelper
	{
		#region Fields
		private const string g_szEntryLastOpenedFile = "LastOpenedFile";
		#endregion

		#region Properties
		public const string CompanyName = "MELDARIA Corporation";
		#endregion

		#region Directory/File methods
		/// <summary>
		/// Returns the file path of the entry assembly's first module, which is the running
		/// executable's file; the directory helpers below start from its folder.
		/// </summary>
		public static string GetAppPath()
		{
			Module[] aryMod = Assembly.GetEntryAssembly().GetModules();
			return aryMod[0].FullyQualifiedName;
		}

		public static string GetPersonalDirectory()
		{
			return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		}

		public static string GetProgramDataDirectory()
		{
			return System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
		}

		/// <summary>
		/// Tries four places in order and returns the first file that exists, or null. With the
		/// executable in C:\App\bin and sSubDir DATA, it checks C:\App\bin\f, C:\App\bin\DATA\f,
		/// C:\App\f and then C:\App\DATA\f. A null or empty sSubDir skips the two subfolder checks.
		/// </summary>
		public static string SearchFile(string sFileName, string sSubDir)
		{
			string sBaseDir = Path.GetDirectoryName(GetAppPath());
			string sPath = Path.Combine(sBaseDir, sFileName);
			if (File.Exists(sPath))
			{
				return sPath;
			}
			if (sSubDir != null && sSubDir.Length > 0)
			{
				sPath = Path.Combine(Path.Combine(sBaseDir, sSubDir), sFileName);
				if (File.Exists(sPath))
				{
					return sPath;
				}
			}

			// Wrapping the directory path in a FileInfo makes its Directory the parent folder,
			// which gives the one-level-up fallback.
			FileInfo fi = new FileInfo(sBaseDir);
			DirectoryInfo di = fi.Directory;
			string sParentDir = di.FullName;
			sPath = Path.Combine(sParentDir, sFileName);
			if (File.Exists(sPath))
			{
				return sPath;
			}
			if (sSubDir != null && sSubDir.Length > 0)
			{
				sPath = Path.Combine(Path.Combine(sParentDir, sSubDir), sFileName);
				if (File.Exists(sPath))
				{
					return sPath;
				}
			}

			return null;
		}

		public static string SearchFile(string sFileName)
		{
			return SearchFile(sFileName, "DATA");
		}

		/// <summary>
		/// Checks for sSubDir beside the executable first and then in the parent folder, and
		/// returns null when neither exists.
		/// </summary>
		public static string SearchDir(string sSubDir)
		{
			string sBaseDir = Path.GetDirectoryName(GetAppPath());
			string sPath = Path.Combine(sBaseDir, sSubDir);
			if (Directory.Exists(sPath))
			{
				return sPath;
			}
			
			FileInfo fi = new FileInfo(sBaseDir);
			DirectoryInfo di = fi.Directory;
			string sParentDir = di.FullName;
			sPath = Path.Combine(sParentDir, sSubDir);
			if (Directory.Exists(sPath))
			{
				return sPath;
			}
			
			return null;
		}

		public static string SearchDir()
		{
			return SearchDir("DATA");
		}
		#endregion

		#region GetProfileString/GetProfileInt
		public static string GetProfileString(string sAppName, string sKeyName, string sValueName, string sDefault)
		{
			// Registry.CurrentUser formats as "HKEY_CURRENT_USER", giving a full key path under
			// Software\MELDARIA Corporation.
			string sKey = string.Format(@"{0}\Software\{1}\{2}\{3}", Registry.CurrentUser, CompanyName, sAppName, sKeyName);
			// Registry.GetValue returns null when the key itself does not exist, and the as-cast
			// turns values that are not strings, such as DWORDs, into null too, so both cases fall
			// back to sDefault.
			string sRet = Registry.GetValue(sKey, sValueName, sDefault) as string;
			if (sRet == null)
				return sDefault;
			return sRet;
		}

		public static int GetProfileInt(string sAppName, string sKeyName, string sValueName, int nDefault)
		{
			string sKey = string.Format(@"{0}\Software\{1}\{2}\{3}", Registry.CurrentUser, CompanyName, sAppName, sKeyName);
			object obj = Registry.GetValue(sKey, sValueName, nDefault);
			if (obj == null)
				return nDefault;
			// A DWORD value converts directly; a string value is parsed as decimal, and text that
			// is not a number makes Convert throw.
			return System.Convert.ToInt32(obj);
		}

		public static uint GetProfileUInt(string sAppName, string sKeyName, string sValueName, uint nDefault)
		{ 
			// The value is read through GetProfileString, so only string values are used, and a
			// DWORD stored under the name yields nDefault.
			string s = GetProfileString(sAppName, sKeyName, sValueName, string.Empty);
			if (s.Length > 0)
			{
				try
				{
					return System.Convert.ToUInt32(s);
				}
				catch (Exception ex)
				{
					// Text that is not numeric, or that is outside the uint range, is logged and
					// falls through to nDefault.
					LoggingHelper.ErrorLog(ex);
				}
			}
			return nDefault;
		}
		
		public static void WriteProfileString(string sAppName, string sKeyName, string sValueName, string sString)
		{
			string sKey = string.Format(@"{0}\Software\{1}\{2}\{3}", Registry.CurrentUser, CompanyName, sAppName, sKeyName);
			// Registry.SetValue creates any missing keys on the path before it writes the value.
			Registry.SetValue(sKey, sValueName, sString, RegistryValueKind.String);
		}

		public static void WriteProfileInt(string sAppName, string sKeyName, string sValueName, int nValue)
		{
			string sKey = string.Format(@"{0}\Software\{1}\{2}\{3}", Registry.CurrentUser, CompanyName, sAppName, sKeyName);
			Registry.SetValue(sKey, sValueName, nValue, RegistryValueKind.DWord);
		}
		#endregion

		#region Ini file methods
		public static string GetPrivateProfileString(string sAppName, string sKeyName, string sDefault, string sFileName)
		{
			StringBuilder sbReturnedString = new StringBuilder(1024);
			// The buffer holds 1024 characters, so longer values come back truncated by the API.
			uint nReturnedSize = IniFileHandler.GetPrivateProfileString(sAppName, sKeyName, sDefault, sbReturnedString, 1024u, sFileName);
			// A zero length, as for a key present with an empty value, returns sDefault rather
			// than an empty string.
			if (nReturnedSize > 0)
			{
				return sbReturnedString.ToString();
			}
			return sDefault;
		}

		public static uint GetPrivateProfileInt(string sAppName, string sKeyName, uint nDefault, string sFileName)
		{
			// The unchecked cast passes the uint default bit for bit as the int the API takes, so
			// 4294967295 goes through as -1.
			uint nVal = IniFileHandler.GetPrivateProfileInt(sAppName, sKeyName, unchecked((int)nDefault), sFileName);
			return nVal;
		}

		public static bool WritePrivateProfileString(string sAppName, string sKeyName, string sString, string sFileName)
		{
			// A nonzero return from the API means the write succeeded.
			uint nReturnedSize = IniFileHandler.WritePrivateProfileString(sAppName, sKeyName, sString, sFileName);
			if (nReturnedSize > 0)
			{
				return true;
			}
			return false;
		}
		#endregion

		#region User.config file methods
		/// <summary>
		/// Reads the section named sKeyName from the per-user local configuration, and returns
		/// sDefault unless that section exists as a UserSettings.
		/// </summary>
		public static string GetUserProfileString(string sKeyName, string sDefault)
		{
			Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
			if (config != null)
			{
				ConfigurationSectionCollection sections = config.Sections;
				if (sections != null)
				{
					UserSettings userSettings = sections[sKeyName] as UserSettings;
					if (userSettings != null)
					{
						return userSettings.Value;
					}
				}
			}
			return sDefault;
		}

		public static string GetAppProfileString(string sKeyName, string sDefault)
		{
			return ProfileHelper.GetAppProfileString(sKeyName, sDefault, null);
		}

		/// <summary>
		/// A null path opens the running executable's own configuration; otherwise it opens the
		/// configuration belonging to the executable at sConfigFilePath. The value comes from its
		/// appSettings.
		/// </summary>
		public static string GetAppProfileString(string sKeyName, string sDefault, string sConfigFilePath)
		{
			Configuration config;
			if (sConfigFilePath == null)
			{
				config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			}
			else
			{
				config = ConfigurationManager.OpenExeConfiguration(sConfigFilePath);
			}
			if (config != null)
			{
				AppSettingsSection appSettingsSection = config.AppSettings;
				if (appSettingsSection != null)
				{
					KeyValueConfigurationCollection collection = appSettingsSection.Settings;
					if (collection != null)
					{
						KeyValueConfigurationElement kvce = collection[sKeyName];
						if (kvce != null)
						{
							return kvce.Value;
						}
					}
				}
			}
			return sDefault;
		}

		/// <summary>
		/// Creates the section when it is missing, sets its value and saves, returning false only
		/// if the configuration or its section list is null.
		/// </summary>
		public static bool WriteUserProfileString(string sKeyName, string sString)
		{
			Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
			if (config != null)
			{
				ConfigurationSectionCollection sections = config.Sections;
				if (sections != null)
				{
					UserSettings userSettings = sections[sKeyName] as UserSettings;
					if (userSettings == null)
					{
						userSettings = new UserSettings();
						// A user-level configuration file accepts a custom section only if its
						// definition allows it there, so the new section is marked as definable
						// down to the local user.
						userSettings.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
						sections.Add(sKeyName, userSettings);
					}
					userSettings.Value = sString;
					config.Save();
					return true;
				}
			}
			return false;
		}

		public static bool WriteAppProfileString(string sKeyName, string sString)
		{
			return ProfileHelper.WriteAppProfileString(sKeyName, sString, null);
		}

		public static bool WriteAppProfileString(string sKeyName, string sString, string sConfigFilePath)
		{
			Configuration config;
			if (sConfigFilePath == null)
			{
				config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			}
			else
			{
				config = ConfigurationManager.OpenExeConfiguration(sConfigFilePath);
			}
			if (config != null)
			{
				AppSettingsSection appSettingsSection = config.AppSettings;
				if (appSettingsSection != null)
				{
					KeyValueConfigurationCollection collection = appSettingsSection.Settings;
					if (collection != null)
					{
						// An existing key is overwritten and a missing one is added before the
						// file is saved.
						KeyValueConfigurationElement kvce = collection[sKeyName];
						if (kvce != null)
						{
							kvce.Value = sString;
						}
						else
						{
							collection.Add(sKeyName, sString);
						}
						config.Save();
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A configuration section holding one string property named value, with an empty-string
		/// default. Its property collection is built once in the constructor and returned by the
		/// Properties override.
		/// </summary>
		private class UserSettings : ConfigurationSection
		{
			private ConfigurationPropertyCollection m_properties;
			private ConfigurationProperty m_value;

			public UserSettings()
			{
				m_properties = new ConfigurationPropertyCollection();
				m_value = new ConfigurationProperty(
					"value",
					typeof(string),
					"");
				m_properties.Add(m_value);
			}

			protected override ConfigurationPropertyCollection Properties
			{
				get
				{
					return m_properties;
				}
			}

			public string Value
			{
				get
				{
					return this["value"] as string;
				}
				set
				{
					this["value"] = value;
				}
			}
		}
		#endregion

		#region IniFileHandler
		/// <summary>
		/// Binds the kernel32 INI functions. Without a CharSet, strings marshal as ANSI, so the A
		/// variants of the functions are used.
		/// </summary>
		private class IniFileHandler
		{
			[DllImport("KERNEL32.DLL")]
			public static extern uint GetPrivateProfileString(string sAppName, string sKeyName, string sDefault, StringBuilder sbReturnedString, uint nSize, string sFileName);

			[DllImport("KERNEL32.DLL")]
			public static extern uint GetPrivateProfileInt(string sAppName, string sKeyName, int nDefault, string sFileName);

			[DllImport("KERNEL32.DLL")]
			public static extern uint WritePrivateProfileString(string sAppName, string sKeyName, string sValue, string sFileName);
		}
		#endregion
	}
}
