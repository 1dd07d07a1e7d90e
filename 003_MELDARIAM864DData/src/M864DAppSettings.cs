/*
 * Keeps one process-wide settings object holding frequency and gain increment and lock flags, a Q
 * display mode, per-window view-state and bounds lists, a matrix-level flag and a local address.
 * GetInstance creates it with defaults on first call. Load replaces it with the XML file from the
 * per-user application data folder when that file exists, and Save writes the current object back.
 * XmlSerializer persists the public read/write properties, so those properties define the file
 * contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// アプリケーションの設定情報です。
    /// </summary>
    public class M864DAppSettings
    {
        /// *************
        /// 固定の設定項目
        /// *************
        public const string CompanyName = "MELDARIA Corporation";
        public const string ProductName = "M-864D";
        /// <summary>
        /// File name inside the folder returned by GetM864DAppSettingsDataFolderPath; Load and Save
        /// both use it.
        /// </summary>
        public const string AppSettingFileName = "M864D_User.cfg";

        /// <summary>
        /// 連携製品名
        /// </summary>
        public const string PertnerProductName = "DP-SP3";
        /// <summary>
        /// Shared instance; null until GetInstance or a Load that finds the file sets it.
        /// </summary>
        private static M864DAppSettings _appSettings = null;

        private bool _bFineFreqIncrements;
        private bool _bFineGainIncrements;
        private int _nQDispMode;
        private bool _bFreqLock;
        private bool _bGainLock;
        private List<ViewStateDataObj> _ViewStateList;
        private List<ViewRectBoundsDataObj> _ViewRectList;
        private bool _IsMatrixLevelMode;
        /// <summary>
        /// XmlSerializer creates the object through the parameterless constructor, so this
        /// initializer supplies the value when a loaded file lacks it.
        /// </summary>
        private string _LocalAddress = "192.168.14.100";

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private M864DAppSettings()
        {
        }

        /// <summary>
        /// アプリケーション設定のインスタンスを返します。無い場合は既定値で作ります。
        /// </summary>
        public static M864DAppSettings GetInstance()
        {
            // Defaults are applied only when no instance exists yet; after Load, this returns the
            // loaded object unchanged.
            if (_appSettings == null)
            {
                _appSettings = new M864DAppSettings();
                _appSettings._bFineFreqIncrements = false;
                _appSettings._bFineGainIncrements = false;
                _appSettings._nQDispMode = 0;
                _appSettings._bFreqLock = false;
                _appSettings._bGainLock = false;
                _appSettings._ViewStateList = new List<ViewStateDataObj>();
                // Four view-state entries but only three bounds entries, since PopupSub has no
                // bounds entry. Load checks these same counts to upgrade older files.
                _appSettings._ViewStateList.Add(new ViewStateDataObj(ManagedViewKind.MainWindow));
                _appSettings._ViewStateList.Add(new ViewStateDataObj(ManagedViewKind.Contents));
                _appSettings._ViewStateList.Add(new ViewStateDataObj(ManagedViewKind.PopupSub));
                _appSettings._ViewStateList.Add(new ViewStateDataObj(ManagedViewKind.MaintenanceWindow));

                _appSettings._ViewRectList = new List<ViewRectBoundsDataObj>();
                _appSettings._ViewRectList.Add(new ViewRectBoundsDataObj(ManagedViewKind.MainWindow));
                _appSettings._ViewRectList.Add(new ViewRectBoundsDataObj(ManagedViewKind.Contents));
                _appSettings._ViewRectList.Add(new ViewRectBoundsDataObj(ManagedViewKind.MaintenanceWindow));
                _appSettings._IsMatrixLevelMode = false;
                _appSettings._LocalAddress = "192.168.14.100";                
            }
            return _appSettings;
        }


        /// <summary>
        /// 微調整設定あり
        /// </summary>
        public bool IsFineFreq
        {
            get { return _bFineFreqIncrements; }
            set { _bFineFreqIncrements = value; }
        }

        /// <summary>
        /// 微調整設定あり
        /// </summary>
        public bool IsFineGain
        {
            get { return _bFineGainIncrements; }
            set { _bFineGainIncrements = value; }
        }


        public int QDispMode
        {
            get { return _nQDispMode; }
            set { _nQDispMode = value; }
        }


        public bool IsFreqLock
        {
            get { return _bFreqLock; }
            set { _bFreqLock = value; }
        }
        public bool IsGainLock
        {
            get { return _bGainLock; }
            set { _bGainLock = value; }
        }

        public List<ViewStateDataObj> ViewStateList
        {
            get { return _ViewStateList; }
            set { _ViewStateList = value; }
        }

        public List<ViewRectBoundsDataObj> ViewRectList
        {
            get { return _ViewRectList; }
            set { _ViewRectList = value; }
        }

        public bool IsMatrixLevelMode
        {
            get { return _IsMatrixLevelMode; }
            set { _IsMatrixLevelMode = value; }
        }

        public string LocalAddress
        {
            get { return _LocalAddress; }
            set { _LocalAddress = value; }
        }
        /// <summary>
        /// Does nothing when no folder is available, and keeps the current instance when the file
        /// does not exist. Otherwise the instance is replaced, so references taken earlier from
        /// GetInstance keep pointing at the old object.
        /// </summary>
        public static void Load()
        {
            string sBackupDirPath = GetM864DAppSettingsDataFolderPath();
            if (sBackupDirPath.Length < 1)
            {
                return;
            }
            string sNewPath = Path.Combine(sBackupDirPath, AppSettingFileName);
            if (File.Exists(sNewPath))
            {
                Type _type = typeof(M864DAppSettings);
                XmlSerializer _xmlSerializer = new XmlSerializer(_type);
                using (FileStream fs = new FileStream(sNewPath, FileMode.Open, FileAccess.Read))
                {
                    // A file XmlSerializer cannot read makes Deserialize throw
                    // InvalidOperationException to the caller.
                    _appSettings = _xmlSerializer.Deserialize(fs) as M864DAppSettings;
                }
            }

            // 下位互換対応
            if (_appSettings != null)
            {
                // Files with three view states and two bounds get the maintenance window entry
                // appended, reaching the four and three that GetInstance creates. Lists of any
                // other size are left as they are.
                if (_appSettings._ViewStateList.Count == 3)
                {
                    _appSettings._ViewStateList.Add(new ViewStateDataObj(ManagedViewKind.MaintenanceWindow));
                }
                if (_appSettings._ViewRectList.Count == 2)
                {
                    _appSettings._ViewRectList.Add(new ViewRectBoundsDataObj(ManagedViewKind.MaintenanceWindow));
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates any existing file, so the whole file is rewritten from the
        /// current instance. Returns silently when no folder is available.
        /// </summary>
        public static void Save()
        {
            string sBackupDirPath = GetM864DAppSettingsDataFolderPath();
            if (sBackupDirPath.Length < 1)
            {
                return;
            }
            string sNewPath = Path.Combine(sBackupDirPath, AppSettingFileName);
            Type _type = typeof(M864DAppSettings);
            XmlSerializer _xmlSerializer = new XmlSerializer(_type);
           using (FileStream fs = new FileStream(sNewPath, FileMode.Create, FileAccess.Write))
            {
                _xmlSerializer.Serialize(fs, _appSettings);
            }
        }
        /// <summary>
        /// 設定ファイルが保存されているフォルダパスを返却する。
        /// 無い場合は作る。
        /// </summary>
        /// <returns></returns>
        public static string GetM864DAppSettingsDataFolderPath()
        {
            // The result has the form ApplicationData\CompanyName\ProductName\ with a trailing
            // separator. CreateSubdirectory makes both levels when they are missing.
            string root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string sCommonName = string.Format(@"{0}\{1}", CompanyName, ProductName);
            string _sDirectory = string.Format(@"{0}\{1}\", root, sCommonName);
            if (!Directory.Exists(_sDirectory))
            {
                //rootフォルダは絶対にあるので使用します。
                //このフォルダにすぐに作った情報を保存するためです。
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(root);
                if (di != null)
                {
                    //設定フォルダを作ります。
                    di.CreateSubdirectory(sCommonName);
                }


                // Checks again after the creation attempt; an empty string tells Load and Save to
                // skip file access.
                if(!Directory.Exists(_sDirectory))
                {
                    return "";
                }
            }

            return _sDirectory;
        }
    }
}
