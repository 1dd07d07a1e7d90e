/*
 * History list view that localizes its five column headers and numbers its rows. A LoadingRow
 * lambda sets each row header to the row's 1-based index when its container is generated. The
 * handler m_DataGrid_LoadingRow, when attached to row loading, makes the grid follow new entries
 * by scrolling to the last item if the user was already viewing the bottom of the list.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// 履歴一覧表示
    /// </summary>
    public partial class LogDataGridView : UserControl
    {
        public LogDataGridView()
        {
            InitializeComponent();

            //リソース翻訳
            m_cTime.Header = Properties.Resources.MEINTENANCE_TIME;
            m_cEvent.Header = Properties.Resources.MEINTENANCE_EVENT;
            m_cContents.Header = Properties.Resources.MEINTENANCE_CONTENTS;
            m_cCounter.Header = Properties.Resources.MEINTENANCE_COUNTER;
            m_cStatusTime.Header = Properties.Resources.MEINTENANCE_STATUSTIME;

            //行ナンバーの追加
            m_DataGrid.LoadingRow += (s, e) =>
            {
                // GetIndex is 0-based, so the first row is labeled "1".
                e.Row.Header = (e.Row.GetIndex() + 1).ToString();
            };

        }


        /// <summary>
        /// ローディングロー
        /// </summary>
        void m_DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                //テキストの追加があるとき、一番下の行の表示をしていたら
                //一行追加のタイミングで最終行に表示する

                //最終行の表示有無
                bool isDisplayLast = false;

                //表示状態の取得
                DataGridRow lastRow = m_DataGrid.ItemContainerGenerator.
                    ContainerFromIndex(m_DataGrid.Items.Count - 1) as DataGridRow;

                // ContainerFromIndex returns null for an item whose row has not been generated,
                // such as one scrolled out of a virtualized grid, so null counts as not visible.
                if (lastRow != null && lastRow.IsVisible)
                {//最終行が表示されていた
                    isDisplayLast = true;
                }
                else
                {//最終行の前の行が表示されていたら最終行の表示対象
                    // As a fallback, the row four places before the last also counts when it is
                    // visible, so a user a few rows short of the end still follows new entries.
                    DataGridRow lastBeforeRow
                        = m_DataGrid.ItemContainerGenerator.ContainerFromIndex(m_DataGrid.Items.Count - 5)
                        as DataGridRow;
                    if (lastBeforeRow != null && lastBeforeRow.IsVisible)
                    {
                        isDisplayLast = true;
                    }
                }

                if (isDisplayLast)
                {//最終行に表示
                    m_DataGrid.ScrollIntoView(m_DataGrid.Items[m_DataGrid.Items.Count - 1]);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so a scroll failure does not interrupt row
                // loading.
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
