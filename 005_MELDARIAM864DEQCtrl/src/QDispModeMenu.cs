/*
 * A context menu listing three Q display modes. For each mode, AddQItem creates a RoutedCommand
 * named after the enum value, binds it on this menu, and attaches it to a MenuItem. It also checks
 * the item matching the mode given to the constructor. On execution, the handler parses the
 * command's name back into a QDispMode and passes it to the callback supplied at construction.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    public class QDispModeMenu : ContextMenu
    {
        #region 필드

        /// <summary>
        /// Callback that receives the chosen mode.
        /// </summary>
        Action<QDispMode> m_dlgSetQDispMode;
        QDispMode m_nDispMode;

        #endregion

        #region 생성자 / 소멸자

        /// <summary> 생성자 </summary>
        public QDispModeMenu(Action<QDispMode> dlgSetQDispMode, QDispMode nDispMode)
        {
            try
            {
                this.m_dlgSetQDispMode = dlgSetQDispMode;
                // Must be set before the AddQItem calls, which compare against it to set the check
                // mark.
                this.m_nDispMode = nDispMode;

                this.FontSize = 11;

                this.AddQItem(Properties.Resources.IDS_QDISP_QVALUEDECIMAL, QDispMode.QValueDecimal);
                this.AddQItem(Properties.Resources.IDS_QDISP_OCTBANDFRACTION, QDispMode.OctBandFraction);
                this.AddQItem(Properties.Resources.IDS_QDISP_OCTBANDDECIMAL, QDispMode.OctBandDecimal);
            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); throw ex; }
        }

        #endregion

        #region 메서드

        void cmdBind_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var routedCmd = e.Command as RoutedCommand;

                if (routedCmd != null)
                {
                    // Round-trips the name set in AddQItem. For example, "OctBandDecimal" parses
                    // back to QDispMode.OctBandDecimal. Parse failures are logged.
                    QDispMode nParam = (QDispMode)Enum.Parse(typeof(QDispMode), routedCmd.Name);
                    this.m_dlgSetQDispMode(nParam);

                }
            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); }
        }

        void cmdBind_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        void AddQItem(string sHeader, QDispMode nDispMode)
        {
            // The name is the enum text, which cmdBind_Executed uses to recover the mode.
            RoutedCommand cmdQItem = new RoutedCommand(nDispMode.ToString(), typeof(QDispModeMenu));
            CommandBinding cmdBind = new CommandBinding(cmdQItem);
            cmdBind.Executed += this.cmdBind_Executed;
            cmdBind.CanExecute += this.cmdBind_CanExecute;

            MenuItem miEntry = new MenuItem();
            miEntry.Header = sHeader;
            miEntry.Command = cmdQItem;

            if (this.m_nDispMode == nDispMode)
                miEntry.IsChecked = true;

            this.Items.Add(miEntry);
            // The binding sits on the menu, so the routed command raised by the item inside it
            // bubbles up to these handlers.
            this.CommandBindings.Add(cmdBind);
        }

        #endregion
    }
}
