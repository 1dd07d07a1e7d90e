/*
 * Builds a WPF context menu from which the user picks a filter Q setting by its index. The
 * constructor chooses one of several static tables of QMenuElement entries from the filter kind
 * and the display mode, and feeds each entry, in table order, to AddQItem. AddQItem turns every
 * entry into a MenuItem with its own RoutedCommand named after the entry's QIndex. Entries flagged
 * as top-level go straight onto the menu, while each run of following non-top entries is collected
 * into one submenu. When an item is clicked, cmdBind_Executed parses the index back out of the
 * command name and passes it to the delegate given to the constructor.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// Q值菜单
    /// </summary>
    public class QMenu : ContextMenu
    {
        /// <summary>
        /// 精细滤波的Q值菜单
        /// </summary>
        private static readonly QMenuElement[] m_aryFineQMenu = new[]
          {
            new QMenuElement("0.267", 0, true), new QMenuElement("0.276", 1, false),
            new QMenuElement("0.285", 2, false), new QMenuElement("0.295", 3, false),
            new QMenuElement("0.305", 4, false), new QMenuElement("0.315", 5, false),
            new QMenuElement("0.326", 6, false), new QMenuElement("0.338", 7, false),
            new QMenuElement("0.350", 8, false), new QMenuElement("0.362", 9, false),
            new QMenuElement("0.376", 10, false), new QMenuElement("0.389", 11, false),
            new QMenuElement("0.404", 12, false), new QMenuElement("0.419", 13, false),
            new QMenuElement("0.436", 14, false), new QMenuElement("0.453", 15, false),
            new QMenuElement("0.471", 16, false), new QMenuElement("0.490", 17, false),
            new QMenuElement("0.511", 18, false), new QMenuElement("0.532", 19, false),
            new QMenuElement("0.556", 20, false), new QMenuElement("0.581", 21, false),
            new QMenuElement("0.607", 22, false), new QMenuElement("0.636", 23, false),
            new QMenuElement("0.667", 24, true), new QMenuElement("0.683", 25, false),
            new QMenuElement("0.700", 26, false), new QMenuElement("0.718", 27, false),
            new QMenuElement("0.736", 28, false), new QMenuElement("0.756", 29, false),
            new QMenuElement("0.776", 30, false), new QMenuElement("0.797", 31, false),
            new QMenuElement("0.819", 32, false), new QMenuElement("0.843", 33, false),
            new QMenuElement("0.867", 34, false), new QMenuElement("0.893", 35, false),
            new QMenuElement("0.920", 36, false), new QMenuElement("0.948", 37, false),
            new QMenuElement("0.979", 38, false), new QMenuElement("1.011", 39, false),
            new QMenuElement("1.044", 40, false), new QMenuElement("1.080", 41, false),
            new QMenuElement("1.119", 42, false), new QMenuElement("1.160", 43, false),
            new QMenuElement("1.204", 44, false), new QMenuElement("1.250", 45, false),
            new QMenuElement("1.301", 46, false), new QMenuElement("1.355", 47, false),
            new QMenuElement("1.414", 48, true), new QMenuElement("1.445", 49, false),
            new QMenuElement("1.478", 50, false), new QMenuElement("1.512", 51, false),
            new QMenuElement("1.548", 52, false), new QMenuElement("1.585", 53, false),
            new QMenuElement("1.624", 54, false), new QMenuElement("1.665", 55, false),
            new QMenuElement("1.707", 56, false), new QMenuElement("1.752", 57, false),
            new QMenuElement("1.800", 58, false), new QMenuElement("1.850", 59, false),
            new QMenuElement("1.902", 60, false), new QMenuElement("1.958", 61, false),
            new QMenuElement("2.016", 62, false), new QMenuElement("2.079", 63, false),
            new QMenuElement("2.145", 64, false), new QMenuElement("2.215", 65, false),
            new QMenuElement("2.290", 66, false), new QMenuElement("2.371", 67, false),
            new QMenuElement("2.456", 68, false), new QMenuElement("2.549", 69, false),
            new QMenuElement("2.648", 70, false), new QMenuElement("2.755", 71, false),
            new QMenuElement("2.871", 72, true), new QMenuElement("2.997", 73, false),
            new QMenuElement("3.134", 74, false), new QMenuElement("3.285", 75, false),
            new QMenuElement("3.450", 76, false), new QMenuElement("3.633", 77, false),
            new QMenuElement("3.836", 78, false), new QMenuElement("4.063", 79, false),
            new QMenuElement("4.318", 80, true), new QMenuElement("4.608", 81, false),
            new QMenuElement("4.938", 82, false), new QMenuElement("5.319", 83, false),
            new QMenuElement("5.764", 84, false), new QMenuElement("6.289", 85, false),
            new QMenuElement("6.919", 86, false), new QMenuElement("7.689", 87, false),
            new QMenuElement("8.651", 88, true), new QMenuElement("9.889", 89, false),
            new QMenuElement("11.538", 90, false), new QMenuElement("13.847", 91, false),
            new QMenuElement("17.310", 92, true), new QMenuElement("23.081", 93, false),
            new QMenuElement("34.623", 94, false), new QMenuElement("69.249", 95, false)
        };

        /// <summary>
        /// 精细滤波（倍频程）的Q值菜单
        /// </summary>
        private static readonly QMenuElement[] m_aryFineOctBandMenu = new[]
          {
            new QMenuElement("4", 0, true), new QMenuElement("47/12", 1, false),
            new QMenuElement("23/6", 2, false), new QMenuElement("15/4", 3, false),
            new QMenuElement("11/3", 4, false), new QMenuElement("43/12", 5, false),
            new QMenuElement("7/2", 6, false), new QMenuElement("41/12", 7, false),
            new QMenuElement("10/3", 8, false), new QMenuElement("13/4", 9, false),
            new QMenuElement("19/6", 10, false), new QMenuElement("37/12", 11, false),
            new QMenuElement("3", 12, false), new QMenuElement("35/12", 13, false),
            new QMenuElement("17/6", 14, false), new QMenuElement("11/4", 15, false),
            new QMenuElement("8/3", 16, false), new QMenuElement("31/12", 17, false),
            new QMenuElement("5/2", 18, false), new QMenuElement("29/12", 19, false),
            new QMenuElement("7/3", 20, false), new QMenuElement("9/4", 21, false),
            new QMenuElement("13/6", 22, false), new QMenuElement("25/12", 23, false),
            new QMenuElement("2", 24, true), new QMenuElement("47/24", 25, false),
            new QMenuElement("23/12", 26, false), new QMenuElement("15/8", 27, false),
            new QMenuElement("11/6", 28, false), new QMenuElement("43/24", 29, false),
            new QMenuElement("7/4", 30, false), new QMenuElement("41/24", 31, false),
            new QMenuElement("5/3", 32, false), new QMenuElement("13/8", 33, false),
            new QMenuElement("19/12", 34, false), new QMenuElement("37/24", 35, false),
            new QMenuElement("3/2", 36, false), new QMenuElement("35/24", 37, false),
            new QMenuElement("17/12", 38, false), new QMenuElement("11/8", 39, false),
            new QMenuElement("4/3", 40, false), new QMenuElement("31/24", 41, false),
            new QMenuElement("5/4", 42, false), new QMenuElement("29/24", 43, false),
            new QMenuElement("7/6", 44, false), new QMenuElement("9/8", 45, false),
            new QMenuElement("13/12", 46, false), new QMenuElement("25/24", 47, false),
            new QMenuElement("1", 48, true), new QMenuElement("47/48", 49, false),
            new QMenuElement("23/24", 50, false), new QMenuElement("15/16", 51, false),
            new QMenuElement("11/12", 52, false), new QMenuElement("43/48", 53, false),
            new QMenuElement("7/8", 54, false), new QMenuElement("41/48", 55, false),
            new QMenuElement("5/6", 56, false), new QMenuElement("13/16", 57, false),
            new QMenuElement("19/24", 58, false), new QMenuElement("37/48", 59, false),
            new QMenuElement("3/4", 60, false), new QMenuElement("35/48", 61, false),
            new QMenuElement("17/24", 62, false), new QMenuElement("11/16", 63, false),
            new QMenuElement("2/3", 64, false), new QMenuElement("31/48", 65, false),
            new QMenuElement("5/8", 66, false), new QMenuElement("29/48", 67, false),
            new QMenuElement("7/12", 68, false), new QMenuElement("9/16", 69, false),
            new QMenuElement("13/24", 70, false), new QMenuElement("25/48", 71, false),
            new QMenuElement("1/2", 72, true), new QMenuElement("23/48", 73, false),
            new QMenuElement("11/24", 74, false), new QMenuElement("7/16", 75, false),
            new QMenuElement("10/24", 76, false), new QMenuElement("19/48", 77, false),
            new QMenuElement("3/8", 78, false), new QMenuElement("17/48", 79, false),
            new QMenuElement("1/3", 80, true), new QMenuElement("5/16", 81, false),
            new QMenuElement("7/24", 82, false), new QMenuElement("13/48", 83, false),
            new QMenuElement("1/4", 84, false), new QMenuElement("11/48", 85, false),
            new QMenuElement("5/24", 86, false), new QMenuElement("3/16", 87, false),
            new QMenuElement("1/6", 88, true), new QMenuElement("7/48", 89, false),
            new QMenuElement("1/8", 90, false), new QMenuElement("5/48", 91, false),
            new QMenuElement("1/12", 92, true), new QMenuElement("1/16", 93, false),
            new QMenuElement("1/24", 94, false), new QMenuElement("1/48", 95, false)
        };

        /// <summary>
        /// 精细滤波（倍频程2）的Q值菜单
        /// </summary>
        private static readonly QMenuElement[] m_aryFineOctBand2Menu = new[]
          {
            new QMenuElement("4.000", 0, true), new QMenuElement("3.917", 1, false),
            new QMenuElement("3.833", 2, false), new QMenuElement("3.750", 3, false),
            new QMenuElement("3.667", 4, false), new QMenuElement("3.583", 5, false),
            new QMenuElement("3.500", 6, false), new QMenuElement("3.417", 7, false),
            new QMenuElement("3.333", 8, false), new QMenuElement("3.250", 9, false),
            new QMenuElement("3.167", 10, false), new QMenuElement("3.083", 11, false),
            new QMenuElement("3.000", 12, false), new QMenuElement("2.917", 13, false),
            new QMenuElement("2.833", 14, false), new QMenuElement("2.750", 15, false),
            new QMenuElement("2.667", 16, false), new QMenuElement("2.583", 17, false),
            new QMenuElement("2.500", 18, false), new QMenuElement("2.417", 19, false),
            new QMenuElement("2.333", 20, false), new QMenuElement("2.250", 21, false),
            new QMenuElement("2.167", 22, false), new QMenuElement("2.083", 23, false),
            new QMenuElement("2.000", 24, true), new QMenuElement("1.958", 25, false),
            new QMenuElement("1.917", 26, false), new QMenuElement("1.875", 27, false),
            new QMenuElement("1.833", 28, false), new QMenuElement("1.792", 29, false),
            new QMenuElement("1.750", 30, false), new QMenuElement("1.708", 31, false),
            new QMenuElement("1.667", 32, false), new QMenuElement("1.625", 33, false),
            new QMenuElement("1.583", 34, false), new QMenuElement("1.542", 35, false),
            new QMenuElement("1.500", 36, false), new QMenuElement("1.458", 37, false),
            new QMenuElement("1.417", 38, false), new QMenuElement("1.375", 39, false),
            new QMenuElement("1.333", 40, false), new QMenuElement("1.292", 41, false),
            new QMenuElement("1.250", 42, false), new QMenuElement("1.208", 43, false),
            new QMenuElement("1.167", 44, false), new QMenuElement("1.125", 45, false),
            new QMenuElement("1.083", 46, false), new QMenuElement("1.042", 47, false),
            new QMenuElement("1.000", 48, true), new QMenuElement("0.979", 49, false),
            new QMenuElement("0.958", 50, false), new QMenuElement("0.938", 51, false),
            new QMenuElement("0.917", 52, false), new QMenuElement("0.896", 53, false),
            new QMenuElement("0.875", 54, false), new QMenuElement("0.854", 55, false),
            new QMenuElement("0.833", 56, false), new QMenuElement("0.813", 57, false),
            new QMenuElement("0.792", 58, false), new QMenuElement("0.771", 59, false),
            new QMenuElement("0.750", 60, false), new QMenuElement("0.729", 61, false),
            new QMenuElement("0.708", 62, false), new QMenuElement("0.688", 63, false),
            new QMenuElement("0.667", 64, false), new QMenuElement("0.646", 65, false),
            new QMenuElement("0.625", 66, false), new QMenuElement("0.604", 67, false),
            new QMenuElement("0.583", 68, false), new QMenuElement("0.563", 69, false),
            new QMenuElement("0.542", 70, false), new QMenuElement("0.521", 71, false),
            new QMenuElement("0.500", 72, true), new QMenuElement("0.479", 73, false),
            new QMenuElement("0.458", 74, false), new QMenuElement("0.438", 75, false),
            new QMenuElement("0.417", 76, false), new QMenuElement("0.396", 77, false),
            new QMenuElement("0.375", 78, false), new QMenuElement("0.354", 79, false),
            new QMenuElement("0.333", 80, true), new QMenuElement("0.313", 81, false),
            new QMenuElement("0.292", 82, false), new QMenuElement("0.271", 83, false),
            new QMenuElement("0.250", 84, false), new QMenuElement("0.229", 85, false),
            new QMenuElement("0.208", 86, false), new QMenuElement("0.188", 87, false),
            new QMenuElement("0.167", 88, true), new QMenuElement("0.146", 89, false),
            new QMenuElement("0.125", 90, false), new QMenuElement("0.104", 91, false),
            new QMenuElement("0.083", 92, true), new QMenuElement("0.063", 93, false),
            new QMenuElement("0.042", 94, false), new QMenuElement("0.021", 95, false)
        };

        /// <summary>
        /// 粗精滤波的Q值菜单
        /// </summary>
        private static readonly QMenuElement[] m_aryCoarseQMenu = new[]
        {
            new QMenuElement("0.500", 0, true), new QMenuElement("0.506", 1, false), 
            new QMenuElement("0.5097", 2, false), new QMenuElement("0.5103", 3, false), 
            new QMenuElement("0.518", 4, false), new QMenuElement("0.521", 5, false),
            new QMenuElement("0.532", 6, false), new QMenuElement("0.541", 7, false), 
            new QMenuElement("0.555", 8, false), new QMenuElement("0.560", 9, false),
            new QMenuElement("0.564", 10, false), new QMenuElement("0.577", 11, false),
            new QMenuElement("0.601", 12, false), new QMenuElement("0.611", 13, false),
            new QMenuElement("0.618", 14, false), new QMenuElement("0.661", 15, false),
            new QMenuElement("0.691", 16, false), new QMenuElement("0.707", 17, true),
            new QMenuElement("0.711", 18, false), new QMenuElement("0.802", 19, false),
            new QMenuElement("0.806", 20, false), new QMenuElement("0.900", 21, false),
            new QMenuElement("0.917", 22, false), new QMenuElement("1.000", 23, true),
            new QMenuElement("1.023", 24, false), new QMenuElement("1.126", 25, false),
            new QMenuElement("1.226", 26, false), new QMenuElement("1.274", 27, false),
            new QMenuElement("1.307", 28, false), new QMenuElement("1.325", 29, false),
            new QMenuElement("1.432", 30, true), new QMenuElement("1.450", 31, false),
            new QMenuElement("1.505", 32, false), new QMenuElement("1.559", 33, false),
            new QMenuElement("1.606", 34, false), new QMenuElement("1.607", 35, false),
            new QMenuElement("1.618", 36, false), new QMenuElement("1.687", 37, true),
            new QMenuElement("1.692", 38, false), new QMenuElement("1.719", 39, false),
            new QMenuElement("1.758", 40, false), new QMenuElement("1.781", 41, false),
            new QMenuElement("1.825", 42, false), new QMenuElement("1.835", 43, false),
            new QMenuElement("1.908", 44, true), new QMenuElement("1.932", 45, false),
            new QMenuElement("1.956", 46, false), new QMenuElement("2.053", 47, false),
            new QMenuElement("2.192", 48, false), new QMenuElement("2.247", 49, false),
            new QMenuElement("2.563", 50, false)
        };

        /// <summary>
        /// 陷波的Q值菜单
        /// </summary>
        private static readonly QMenuElement[] m_aryNotchQMenu = new[]
          {
            new QMenuElement("8.651", 88, true), new QMenuElement("9.889", 89, true),
            new QMenuElement("11.538", 90, true), new QMenuElement("13.847", 91, true),
            new QMenuElement("17.310", 92, true), new QMenuElement("23.081", 93, true),
            new QMenuElement("34.623", 94, true), new QMenuElement("69.249", 95, true)
          };

        /// <summary>
        /// 陷波（倍频程）的Q值菜单
        /// </summary>
        private static readonly QMenuElement[] m_aryNotchOctBandMenu = new[]
          {
            new QMenuElement("1/6", 88, true), new QMenuElement("7/48", 89, true),
            new QMenuElement("1/8", 90, true), new QMenuElement("5/48", 91, true),
            new QMenuElement("1/12", 92, true), new QMenuElement("1/16", 93, true),
            new QMenuElement("1/24", 94, true), new QMenuElement("1/48", 95, true)
          };

        /// <summary>
        /// 陷波（倍频程2）的Q值菜单
        /// </summary>
        private static readonly QMenuElement[] m_aryNotchOctBand2Menu = new[]
          {
            new QMenuElement("0.167", 88, true), new QMenuElement("0.146", 89, true),
            new QMenuElement("0.125", 90, true), new QMenuElement("0.104", 91, true),
            new QMenuElement("0.083", 92, true), new QMenuElement("0.063", 93, true),
            new QMenuElement("0.042", 94, true), new QMenuElement("0.021", 95, true)
          };

        /// <summary>
        /// Filter kind passed to the constructor; only the constructor's switch reads it, to pick a
        /// table.
        /// </summary>
        private FILTERKIND m_fkCurrent;
        /// <summary>
        /// Index of the Q value in effect when the menu is built. AddQItem compares each entry's
        /// QIndex with it to set IsChecked, so it must be assigned before any item is added.
        /// </summary>
        private int m_nCurrentQIndex;
        /// <summary>
        /// Callback that receives the QIndex the user picks. cmdBind_Executed calls it but does not
        /// read its bool result.
        /// </summary>
        private Func<int, bool> m_dlgSetQIndex;

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fkCurrent">当前滤波类型</param>
        /// <param name="nCurrentQIndex">当前Q值</param>
        /// <param name="dlgSetQIndex">设置Q值</param>
        /// <param name="nDispMode">显示模式</param>
        public QMenu(FILTERKIND fkCurrent, int nCurrentQIndex,
          Func<int, bool> dlgSetQIndex, QDispMode nDispMode)
        {
            // Any exception raised while building the menu is logged and then rethrown, so
            // construction fails instead of returning a partly filled menu.
            try
            {
                // These three fields are set before any table is walked. AddQItem reads
                // m_nCurrentQIndex to mark the checked item, and the command handler later calls
                // m_dlgSetQIndex.
                m_fkCurrent = fkCurrent;
                m_nCurrentQIndex = nCurrentQIndex;
                m_dlgSetQIndex = dlgSetQIndex;

                FontSize = 11;

                // Stays null when the filter kind or the display mode matches none of the cases
                // below. The loop is then skipped and the menu has no items.
                QMenuElement[] ary = null;
                switch (m_fkCurrent)
                {
                    // PEQ and APF share the full tables. Each of the three holds QIndex 0 to 95
                    // with top-level entries at 0, 24, 48, 72, 80, 88 and 92, so the same index
                    // reaches the delegate whichever display mode supplies the header text.
                    case FILTERKIND.PEQ:
                    case FILTERKIND.APF:
                        switch (nDispMode)
                        {
                            // The three display modes only change the header strings shown;
                            // indices and top-level flags are identical across the three full
                            // tables.
                            case QDispMode.QValueDecimal:
                                ary = m_aryFineQMenu;
                                break;
                            case QDispMode.OctBandFraction:
                                ary = m_aryFineOctBandMenu;
                                break;
                            case QDispMode.OctBandDecimal:
                                ary = m_aryFineOctBand2Menu;
                                break;
                        }
                        break;

                    // HPF12 and LPF12 ignore the display mode and use the coarse table: indices 0
                    // to 50, with top-level entries at 0, 17, 23, 30, 37 and 44.
                    case FILTERKIND.HPF12:
                    case FILTERKIND.LPF12:
                        ary = m_aryCoarseQMenu;
                        break;

                    // The notch tables hold only QIndex 88 to 95, with the same headers as the
                    // last eight entries of the matching full table. Every entry is flagged
                    // top-level, so the notch menu is a flat list of eight items with no submenus
                    // and no separators.
                    case FILTERKIND.Notch:
                        switch (nDispMode)
                        {
                            case QDispMode.QValueDecimal:
                                ary = m_aryNotchQMenu;
                                break;
                            case QDispMode.OctBandFraction:
                                ary = m_aryNotchOctBandMenu;
                                break;
                            case QDispMode.OctBandDecimal:
                                ary = m_aryNotchOctBand2Menu;
                                break;
                        }
                        break;
                }
                // Entries are added strictly in table order. AddQItem's grouping depends on that
                // order, because a non-top entry joins whichever submenu was opened after the most
                // recent top-level entry.
                if (ary != null)
                {
                    foreach (QMenuElement ele in ary)
                    {
                        AddQItem(ele.Header, ele.QIndex, ele.TopMenu);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion

        #region 命令绑定事件处理

        /// <summary>
        /// 命令绑定执行处理
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">消息值</param>
        private void cmdBind_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Exceptions here, such as a failed parse or one thrown by the delegate, are only
            // logged, not rethrown.
            try
            {
                // The commands bound in AddQItem are RoutedCommands, so the cast succeeds for
                // them; a null result is ignored and no index is sent.
                RoutedCommand cmd = e.Command as RoutedCommand;
                if (cmd != null)
                {
                    // The command name is the QIndex that AddQItem wrote as a string. For the
                    // entry ("1.414", 48) the name is "48", which converts back to 48 and is
                    // handed to the delegate.
                    int nQIndex = Convert.ToInt32(cmd.Name);
                    m_dlgSetQIndex(nQIndex);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 命令绑定可执行处理
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">消息值</param>
        private void cmdBind_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always true, so every Q item stays enabled; WPF disables a MenuItem whose command
            // reports that it cannot execute.
            e.CanExecute = true;
        }

        #endregion

        #region 添加菜单项

        /// <summary>
        /// 添加菜单项
        /// </summary>
        /// <param name="sHeader">Header</param>
        /// <param name="nQIndex">Q值Index</param>
        /// <param name="bTopMenu">是否Top</param>
        private void AddQItem(string sHeader, int nQIndex, bool bTopMenu)
        {
            // Each entry gets its own RoutedCommand whose Name is the decimal QIndex. The index is
            // stored nowhere else on the item, and cmdBind_Executed recovers it from this name.
            RoutedCommand cmd = new RoutedCommand(nQIndex.ToString(),
                                                  typeof(QMenu));
            // The same two instance handlers are attached to every binding. The selected index
            // therefore comes from the command that fired, not from the handler.
            CommandBinding cmdBind = new CommandBinding(cmd);
            cmdBind.Executed += cmdBind_Executed;
            cmdBind.CanExecute += cmdBind_CanExecute;

            MenuItem item = new MenuItem();
            item.Header = sHeader;
            item.Command = cmd;
            // Marks the entry whose index matches the one given to the constructor. For a nested
            // entry the check shows only inside its submenu, because the group head created below
            // is never checked.
            if (m_nCurrentQIndex == nQIndex)
            {
                item.IsChecked = true;
            }

            // Top-level entries go directly onto the menu. They also close the current submenu:
            // the next non-top entry then finds a separator or a childless item two positions from
            // the end, and so opens a new group.
            if (bTopMenu)
            {
                Items.Add(item);
                
            }
            else
            {
                // Decides whether a new submenu must be opened. Each group is laid out as head
                // then separator, so while the previous entry was non-top the item two from the
                // end is that group's head. Anything else there starts a new group: fewer than two
                // items, a separator, or a top-level item with no children.
                bool bAdd = false;
                if (Items.Count < 2)
                {
                    bAdd = true;
                }
                else
                {
                    MenuItem itemPrev = Items[Items.Count - 2] as MenuItem;
                    if (itemPrev == null || itemPrev.Items.Count < 1)
                    {
                        bAdd = true;
                    }
                }

                if (bAdd)
                {
                    // The head repeats the header of the group's first entry followed by an arrow.
                    // In the full Q table, entry 1 opens a head titled "0.276 -> " that collects
                    // entries 1 to 23, until the top-level entry 24 ends the group. The head has
                    // no command and only opens its submenu.
                    MenuItem itemHead = new MenuItem();
                    itemHead.Header = string.Format("{0} -> ", sHeader);
                    Items.Add(itemHead);
                    // The separator after each head keeps that head at position Count-2, which is
                    // how later non-top entries find it. It also separates the group from the next
                    // top-level item.
                    Items.Add(new Separator());
                }

                // After the block above, the item two from the end is always the open group's
                // head, so the cast succeeds and the entry becomes a child of that submenu. The
                // first entry of a group therefore appears both in the head's title and as the
                // head's first child.
                MenuItem itemSub = Items[Items.Count - 2] as MenuItem;
                itemSub.Items.Add(item);
            }
            // Every binding, for top-level and nested entries alike, is added to this menu's own
            // CommandBindings rather than to its MenuItem. With a full table that is 96 bindings,
            // one per entry.
            CommandBindings.Add(cmdBind);
        }

        #endregion
    }
}
