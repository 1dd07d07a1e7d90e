/*
 * Backs the external command settings page. It works on 32 command, 4 target and 120 parameter
 * objects fetched from DataStatic, and OKExecute writes every one of them back. The command list
 * and its selection feed a lazily created command editor, which is given the same target and
 * parameter list instances as the target and parameter editors. CSV import applies rows to these
 * objects by record type and number, and CSV export writes all of them as commands, then targets,
 * then parameters. Import, export and OK are all disabled while online, and OK also requires the
 * target editor to report no error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.ObjectModel;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using Microsoft.Win32;
using System.IO;
using System.Windows.Resources;
using Microsoft.VisualBasic.FileIO;

namespace MELDARIA.M864D.ConfigCtrl
{
    public class ExternalCommandSettingViewModel : ViewModelBase, ISettingViewModel
    {
        //--------- メンバ変数 ---------//

        DataListItemViewModel _SelectedDataItem = null;
        /// <summary>
        /// The three editors are created on first access through their properties below and then
        /// reused.
        /// </summary>
        ExtCmdDataSettingViewModel _CmdSettingViewModel = null;
        ExtCmdTargetSettingViewModel _TargetSettingViewModel = null;
        ExtCmdParamSettingViewModel _ParamSettingViewModel = null;
        ICommand _CSVFileImportCmd;
        ICommand _CSVFileExportCmd;

        /// <summary>
        /// The CSV parsers index these lists with the record's number minus one, so entry order
        /// must follow the numbering that NoEnumeration yields in the constructor.
        /// </summary>
        List<ExtCmdDataObj> _CmdDataItems = new List<ExtCmdDataObj>();
        List<ExtCmdTargetDataObj> _TargetDataItems = new List<ExtCmdTargetDataObj>();
        List<ExtCmdParamDataObj> _ParamDataItems = new List<ExtCmdParamDataObj>();
        /// <summary>
        /// One list item is built per command object, in the same order as _CmdDataItems.
        /// </summary>
        ObservableCollection<DataListItemViewModel> _CmdSelectDataItems = new ObservableCollection<DataListItemViewModel>();

        //--------- コンストラクタ ---------//

        public ExternalCommandSettingViewModel()
        {
            try
            {
                // アプリケーション設定
                foreach (int nIndex in DataConst.NoEnumeration(32))
                {
                    ExtCmdDataObj objCmd = DataStatic.Instance.GetExtCmdDataObjClone(nIndex);
                    _CmdDataItems.Add(objCmd);
                    _CmdSelectDataItems.Add(new DataListItemViewModel(objCmd));
                }
                // Target and parameter lists are filled before the selection is made, because
                // assigning SelectedDataItem creates the command editor, which takes these lists.
                foreach (int nIndex in DataConst.NoEnumeration(4))
                {
                    _TargetDataItems.Add(DataStatic.Instance.GetExtCmdTargetDataObjClone(nIndex));
                }
                foreach (int nIndex in DataConst.NoEnumeration(120))
                {
                    _ParamDataItems.Add(DataStatic.Instance.GetExtCmdParamDataObjClone(nIndex));
                }

                // Selecting the first command also creates CmdSettingViewModel through the setter;
                // with an empty command list this indexing throws, and the exception is logged and
                // rethrown.
                SelectedDataItem = CmdSelectDataItems[0];
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public string ViewName
        {
            get { return Properties.Resources.EXTCMD_TITLE; }
        }

        public ObservableCollection<DataListItemViewModel> CmdSelectDataItems
        {
            get { return _CmdSelectDataItems; }
        }

        public DataListItemViewModel SelectedDataItem
        {
            get { return _SelectedDataItem; }
            set
            {
                // The field is stored before CmdSettingViewModel is touched, because the editor's
                // lazy creation reads SelectedDataItem.DataObj.
                _SelectedDataItem = value;

                OnPropertyChanged("SelectedCmd");
                // CmdText is derived from the selection, so its binding is told to refresh.
                OnPropertyChanged("CmdText");

                // On the first selection the editor is created with this object and then receives
                // the same object again; later selections only retarget the existing editor.
                CmdSettingViewModel.DataObj = _SelectedDataItem.DataObj;
            }
        }

        public string CmdText
        {
            get
            {
                if (_SelectedDataItem == null) return string.Empty;

                // Joins number and name with a dot; for example command 5 named "Start" gives
                // "5.Start".
                return string.Format("{0}.{1}", _SelectedDataItem.DataObj.CmdNo, _SelectedDataItem.DataObj.NameText);
            }
        }

        public ExtCmdDataSettingViewModel CmdSettingViewModel
        {
            get
            {
                if (_CmdSettingViewModel == null)
                {
                    // Gets the same list instances that the target and parameter editors receive.
                    _CmdSettingViewModel = new ExtCmdDataSettingViewModel(SelectedDataItem.DataObj, _TargetDataItems, _ParamDataItems);
                }

                return _CmdSettingViewModel;
            }
        }
        public ExtCmdTargetSettingViewModel TargetSettingViewModel
        {
            get
            {
                if (_TargetSettingViewModel == null)
                {
                    _TargetSettingViewModel = new ExtCmdTargetSettingViewModel(_TargetDataItems);
                }

                return _TargetSettingViewModel;
            }
        }
        public ExtCmdParamSettingViewModel ParamSettingViewModel
        {
            get
            {
                if (_ParamSettingViewModel == null)
                {
                    _ParamSettingViewModel = new ExtCmdParamSettingViewModel(_ParamDataItems);
                }

                return _ParamSettingViewModel;
            }
        }

        // CSV入出力ボタンの表示/非表示
        // CSVコマンド拡張ON：表示、OFF：非表示
        public Visibility CSVBtnVisible
        {
            // The flag is read from the settings on every access, not cached.
            get
            {
                // 設定ファイルから取得
                string sAppName = Path.GetFileNameWithoutExtension(ProfileHelper.GetAppPath());
                // The settings section is the application's file name without its extension; 0 is
                // the default passed for CSVCMD, and any nonzero value shows the buttons.
                bool isCSVCmd = Convert.ToBoolean(ProfileHelper.GetProfileUInt(sAppName, "DEBUG", "CSVCMD", 0));

                if (isCSVCmd)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public ICommand CSVFileImportCmd
        {
            get
            {
                if (_CSVFileImportCmd == null)
                {
                    // Import and export share one can-execute check.
                    _CSVFileImportCmd = new DelegateCommand(CSVFileImportExecute, CSVFileCanExecute);
                }

                return _CSVFileImportCmd;
            }
        }

        public ICommand CSVFileExportCmd
        {
            get
            {
                if (_CSVFileExportCmd == null)
                {
                    _CSVFileExportCmd = new DelegateCommand(CSVFileExportExecute, CSVFileCanExecute);
                }

                return _CSVFileExportCmd;
            }
        }

        private void CSVFileImportExecute()
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = "Import Command Data";
                ofd.FileName = "";
                ofd.DefaultExt = "*.csv";
                ofd.Filter = "CSV(*.csv)|*.csv";
                // The start folder comes from the last-selected-folder setting, with the user's
                // personal directory as the default value.
                ofd.InitialDirectory = ProfileHelper.GetProfileString(DataConst.g_sAppNameForSettings, "DocumentSettings", "LastSelectedFolderName", ProfileHelper.GetPersonalDirectory());

                if (ofd.ShowDialog() == true)
                {
                    Stream stream = ofd.OpenFile();
                    if (stream != null)
                    {
                        // Fields are split on commas and quotes are not treated as enclosures, so
                        // a comma inside a value produces extra fields and the row then fails the
                        // field-count checks.
                        using (TextFieldParser csvParser = new TextFieldParser(stream, System.Text.Encoding.GetEncoding("UTF-8")))
                        {
                            csvParser.TextFieldType = FieldType.Delimited;
                            csvParser.SetDelimiters(new string[] { "," });
                            csvParser.HasFieldsEnclosedInQuotes = false;

                            while (!csvParser.EndOfData)
                            {
                                string[] csvRow = csvParser.ReadFields();

                                // Rows are applied one by one directly to the working objects; an
                                // exception on one row ends the import in the catch below, and
                                // rows already applied stay applied.
                                ParseCSVRow(csvRow);
                            }

                            csvParser.Close();
                        }

                        stream.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void ParseCSVRow(string[] csvRow)
        {
            // Rows with no fields are skipped; the other rows dispatch on their first field, and
            // unknown record types are ignored.
            if (csvRow.Length < 1)
            {
                return;
            }

            switch (csvRow[0])
            {
                case "C":
                    ParseCommandField(csvRow);
                    break;
                case "T":
                    ParseTargetField(csvRow);
                    break;
                case "P":
                    ParseParameterField(csvRow);
                    break;
            }
        }

        private void ParseCommandField(string[] csvRow)
        {
            // A command row must have exactly six fields, the type and the number included; any
            // other count is ignored.
            if (csvRow.Length != 6)
            {
                return;
            }

            // A non-numeric number throws here, which ends the import in the caller's catch.
            int nCmdNo = Convert.ToInt32(csvRow[1]);
            // Numbers above the list size are skipped: with 32 commands, number 32 maps to index
            // 31 and number 33 returns.
            if (_CmdDataItems.Count < nCmdNo)
            {
                return;
            }

            ExtCmdDataObj objCmd = _CmdDataItems[nCmdNo - 1];
            if (objCmd != null)
            {
                // The object is given the whole row, including the type and number fields.
                objCmd.ReadCSV(csvRow);
            }
        }

        private void ParseTargetField(string[] csvRow)
        {
            // Target and parameter rows both must have five fields.
            if (csvRow.Length != 5)
            {
                return;
            }

            int nCmdNo = Convert.ToInt32(csvRow[1]);
            // Same bounds rule against the four targets: numbers 1 to 4 map to indices 0 to 3.
            if (_TargetDataItems.Count < nCmdNo)
            {
                return;
            }

            ExtCmdTargetDataObj objTarget = _TargetDataItems[nCmdNo - 1];
            if (objTarget != null)
            {
                objTarget.ReadCSV(csvRow);
            }
        }

        private void ParseParameterField(string[] csvRow)
        {
            if (csvRow.Length != 5)
            {
                return;
            }

            int nParamNo = Convert.ToInt32(csvRow[1]);
            // With 120 parameters, number 120 maps to index 119 and number 121 is skipped.
            if (_ParamDataItems.Count < nParamNo)
            {
                return;
            }

            ExtCmdParamDataObj objParam = _ParamDataItems[nParamNo - 1];
            if (objParam != null)
            {
                objParam.ReadCSV(csvRow);
            }
        }

        private void CSVFileExportExecute()
        {
            try
            {
                SaveFileDialog SFD = new SaveFileDialog();
                SFD.Title = "Export Command Data";
                SFD.FileName = "";
                SFD.DefaultExt = "*.csv";
                SFD.Filter = "CSV(*.csv)|*.csv";
                SFD.InitialDirectory = ProfileHelper.GetProfileString(DataConst.g_sAppNameForSettings, "DocumentSettings", "LastSelectedFolderName", ProfileHelper.GetPersonalDirectory());

                if (SFD.ShowDialog() == true)
                {
                    // SaveFileDialog.OpenFile creates the chosen file or overwrites it if it
                    // exists.
                    Stream stream = SFD.OpenFile();
                    if (stream != null)
                    {
                        // StreamWriter defaults to UTF-8, the same encoding the import decodes
                        // with.
                        StreamWriter sw = new StreamWriter(stream);
                        // Import dispatches on each row's first field rather than on row position,
                        // so this write order is not what import depends on.
                        foreach (ExtCmdDataObj objCmd in _CmdDataItems)
                        {
                            objCmd.WriteCSV(sw);
                        }
                        foreach (ExtCmdTargetDataObj objTarget in _TargetDataItems)
                        {
                            objTarget.WriteCSV(sw);
                        }
                        foreach (ExtCmdParamDataObj objParam in _ParamDataItems)
                        {
                            objParam.WriteCSV(sw);
                        }
                        // Closing the writer flushes buffered text and also closes the underlying
                        // stream.
                        sw.Close();
                        stream.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private bool CSVFileCanExecute()
        {
            if (DataDynamic.IsOnline)
            {
                return false;
            }

            return true;
        }

        #region ISettingViewModelメンバ

        /// <summary>
        /// Copies every working object back into DataStatic without validating; validation lives
        /// only in CanOKExecute.
        /// </summary>
        public void OKExecute()
        {
            // Static 更新
            foreach (ExtCmdDataObj objCmd in _CmdDataItems)
            {
                DataStatic.Instance.SetExtCmdDataObj(objCmd);
            }
            foreach (ExtCmdTargetDataObj objTarget in _TargetDataItems)
            {
                DataStatic.Instance.SetExtCmdTargetDataObj(objTarget);
            }
            foreach (ExtCmdParamDataObj objParam in _ParamDataItems)
            {
                DataStatic.Instance.SetExtCmdParamDataObj(objParam);
            }
        }

        public bool CanOKExecute()
        {
            if (DataDynamic.IsOnline)
            {
                return false;
            }

            // Only the target editor's error state gates OK; command and parameter edits are not
            // checked here.
            return (!TargetSettingViewModel.ViewModelHasError);
        }

        #endregion
    }
}
