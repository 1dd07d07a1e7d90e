using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Threading;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.Manager;
using MELDARIA.M864D.Network.Models;
using MELDARIA.M864D.Network.ViewModels;
using MELDARIA.M864D.Network.Views;
using Res = MELDARIA.M864D.Network.Properties.Resources;

namespace MELDARIA.M864D.Network
{
    /// <summary>
    /// ユニットとの接続処理（主画面のコマンドから呼ばれる）
    /// 接続先はDataStaticのIP設定（接続設定ダイアログで選ぶ）
    /// </summary>
    public static class Network
    {
        /// <summary>
        /// Completion code for success from the async sequences; any other value, including the -1
        /// default in WaitForResult, is failure.
        /// </summary>
        private const int RESULT_SUCCESS = 0;

        /// <summary>
        /// 接続設定ダイアログ（ユニットの検索、IP設定、バージョン確認）
        /// </summary>
        public static void Setting()
        {
            ShowSettingDlg();
        }

        /// <summary>
        /// 接続：接続確認、バージョン確認、同期確認、同期、ステータスポート接続
        /// </summary>
        /// <returns>true:接続, null:メモリ不一致を同期して接続, false:接続失敗</returns>
        public static bool? Connect()
        {
            DataSyncHelper syncHelper = new DataSyncHelper();
            try
            {
                // CheckConnection has already disconnected and shown a message for any status
                // other than OK.
                if (CheckConnection(DataStatic.GetIPSettingDataObj().IPAddress).Status != ConnectingStatus.OK)
                {
                    return false;
                }

                // Failures from here on go to the catch, which stops the sync and shows the
                // connect-failed message.
                if (WaitForResult(syncHelper.BeginCheckSync, Res.MES_CHECKINGCONNECT) != RESULT_SUCCESS)
                {
                    throw new ApplicationException("同期確認失敗");
                }

                // 同期確認で不一致となった項目を同期する
                bool bMismatch = DataDynamic.Instance.SyncDataList.Any(item => item.Status == CONNECTSTATUS.Different);
                // The sync step runs only when some item differs, and the same flag makes the
                // return value null.
                if (bMismatch && (WaitForResult(syncHelper.BeginSync, Res.MES_SYNCHRONIZING) != RESULT_SUCCESS))
                {
                    throw new ApplicationException("同期失敗");
                }

                // Runs whether or not a sync step was needed.
                if (WaitForResult(syncHelper.BeginAfterSync, Res.MES_SYNCHRONIZING) != RESULT_SUCCESS)
                {
                    throw new ApplicationException("カレント同期失敗");
                }

                // Online is set only after all sync steps have succeeded.
                DataDynamic.Instance.SetConnectState(ConnectState.Online);

                return bMismatch ? (bool?)null : true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                syncHelper.TerminateSync(true);
                MessageBox.Show(Application.Current.MainWindow, Res.MES_CONNECTFAILED, Data.Properties.Resources.PRODUCT_NAME_SHORT, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// 一括受信：接続先を選び、ユニットを作成して全データを受信する（受信後は切断）
        /// </summary>
        public static bool BulkReceive()
        {
            if (!ShowSettingDlg())
            {
                return false;
            }

            // The unit is created before the connection check, and it stays created if the check
            // fails.
            M864DDocument.GetDocument().CreateUnit(UnitCreatePurpose.BulkReceive);

            if (CheckConnection(DataStatic.GetIPSettingDataObj().IPAddress).Status != ConnectingStatus.OK)
            {
                return false;
            }

            int result = WaitForResult(BeginReceiveBulk, Res.MES_RECEIVING);
            // Disconnects after every result, before the failure message is shown.
            TcpNetworkManager.GetInstance().Terminate();
            if (result != RESULT_SUCCESS)
            {
                MessageBox.Show(Application.Current.MainWindow, Res.MES_CONNECTFAILED, Data.Properties.Resources.PRODUCT_NAME_SHORT, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 接続できないユニットのメッセージ表示
        /// </summary>
        public static void ShowFirmwareVersionErrorMessageDlg(ConnectingStatus nStatus)
        {
            string sMessage;
            switch (nStatus)
            {
                case ConnectingStatus.OlderVersion:
                    sMessage = Res.IP_MES_OLDVERSION;
                    break;
                case ConnectingStatus.NewerVersion:
                    sMessage = Res.IP_MES_NEWVERSION;
                    break;
                // NotFound and any other status share the not-found message.
                default:
                    sMessage = Res.MES_NOTFOUND;
                    break;
            }
            MessageBox.Show(Application.Current.MainWindow, sMessage, Data.Properties.Resources.PRODUCT_NAME_SHORT, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        static bool ShowSettingDlg()
        {
            ConnectSettingDlg dlg = new ConnectSettingDlg();
            dlg.DataContext = new ConnectSettingViewModel();
            // ShowDialog returns bool?, so both null and false count as cancel.
            return dlg.ShowDialog() == true;
        }

        /// <summary>
        /// 編集ポートを接続して接続確認し、ユニットのバージョンを確認する（OK以外は切断済み）
        /// </summary>
        static ConnectCheckInfo CheckConnection(IPAddress ipaUnit)
        {
            ConnectCheckInfo info = new ConnectCheckInfo(ipaUnit);
            ConnectCheckHelper checkHelper = new ConnectCheckHelper();

            if (WaitForResult(onComplete => checkHelper.BeginCheckConnection(ipaUnit, onComplete), Res.MES_CHECKINGCONNECT) != RESULT_SUCCESS)
            {
                info.Status = ConnectingStatus.NotFound;
            }
            else
            {
                info.Status = ConnectingStatus.OK;
                // Equal versions, and any comparison other than Older or Newer, leave the status
                // OK.
                switch (VersionCheckHelper.CheckVersion(VersionConfig.ToVersionNo(info.Version)))
                {
                    case VersionComparison.Older:
                        info.Status = ConnectingStatus.OlderVersion;
                        break;
                    case VersionComparison.Newer:
                        info.Status = ConnectingStatus.NewerVersion;
                        break;
                }
            }

            if (info.Status != ConnectingStatus.OK)
            {
                // Only a failed check disconnects; with OK the edit port stays connected for the
                // caller.
                checkHelper.Terminate();
                ShowFirmwareVersionErrorMessageDlg(info.Status);
            }
            return info;
        }

        /// <summary>
        /// 非同期シーケンスを開始し、完了まで待ち表示をして待つ
        /// </summary>
        static int WaitForResult(Action<Action<int>> begin, string sMessage)
        {
            M864DDocument doc = M864DDocument.GetDocument();
            DispatcherFrame frame = new DispatcherFrame();
            // If begin throws, the exception propagates after the wait dialog closes.
            int result = -1;

            doc.ShowWaitForFinishDlg(sMessage);
            try
            {
                begin(code =>
                {
                    result = code;
                    // Ends the nested loop below. If the callback runs before PushFrame, the frame
                    // returns at once.
                    frame.Continue = false;
                });
                // Runs a nested message loop until the callback clears Continue; if the callback
                // is never called, this never returns.
                Dispatcher.PushFrame(frame);
            }
            finally
            {
                doc.CloseWaitForFinishDlg();
            }
            return result;
        }

        /// <summary>
        /// 一括受信の開始（完了、または編集ポートの切断/エラーで通知）
        /// </summary>
        static void BeginReceiveBulk(Action<int> onComplete)
        {
            TcpNetworkManager tnm = TcpNetworkManager.GetInstance();
            // Declared first so finish can refer to the handlers before they are assigned.
            EventHandler<NotifyTransactionEventArgs> completeProc = null;
            EventHandler<NotifyDataEditEventArgs> errorProc = null;
            // Unsubscribes all three handlers before reporting, so only the first completion or
            // error reaches onComplete.
            Action<int> finish = result =>
            {
                tnm.NotifyReceiveBulkComplete -= completeProc;
                tnm.NotifyCloseEditPort -= errorProc;
                tnm.NotifyErrorEditPort -= errorProc;
                onComplete(result);
            };
            completeProc = (s, e) => finish(e.ResultCode);
            // Closing the edit port and an error on it both report -1.
            errorProc = (s, e) => finish(-1);

            // Subscribed before the transfer starts so an early completion is not missed; if the
            // start fails, finish removes them again.
            tnm.NotifyReceiveBulkComplete += completeProc;
            tnm.NotifyCloseEditPort += errorProc;
            tnm.NotifyErrorEditPort += errorProc;
            if (!tnm.BeginReceiveBulk())
            {
                finish(-1);
            }
        }
    }
}
