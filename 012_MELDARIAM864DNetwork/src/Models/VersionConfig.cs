using System;
using System.Collections.Generic;
using System.Windows.Threading;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Network.Models
{
    //-----------------------------------------------------------------------
    // <summary>
    // ユニットのファームウェアバージョン取得
    // </summary>
    // 編集ポートの接続確認で受信したバージョンを読む。TcpNetworkManagerは一つなので、
    // 要求は作成順に一台ずつ実行し、結果をonResultで返す。
    //-----------------------------------------------------------------------
    public class VersionConfig
    {
        /// <summary>
        /// Shared by every instance, so requests from all units run one at a time in creation order
        /// through the single check helper.
        /// </summary>
        static readonly Queue<VersionConfig> _queue = new Queue<VersionConfig>();
        static bool _bRunning;
        static ConnectCheckHelper _checkHelper;

        readonly Action<VersionConfig, bool> _onResult;

        public VersionConfig(TOAIPCFG cfgTarget, Action<VersionConfig, bool> onResult)
        {
            this.ResultConfig = cfgTarget;
            this._onResult = onResult;

            // 作成元が一覧に登録してから結果を返すため、開始はディスパッチャ経由
            _queue.Enqueue(this);
            // _bRunning stays true until StartNext finds the queue empty, so instances created
            // during a run are only queued.
            if (!_bRunning)
            {
                _bRunning = true;
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(StartNext));
            }
        }

        //--------------------------------------------------------------------
        // <summary>
        // 対象ユニットのIP設定
        // </summary>
        //--------------------------------------------------------------------
        public TOAIPCFG ResultConfig { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // ファームウェアバージョン（例 2.4.0.0 は 0x02040000）
        // </summary>
        //--------------------------------------------------------------------
        public uint VersionNo { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // 受信したバージョン4バイト（上位から）を数値に変換
        // </summary>
        //--------------------------------------------------------------------
        public static uint ToVersionNo(byte[] aryVersion)
        {
            // The first byte is the most significant; bytes {2, 4, 0, 0} give 0x02040000. An array
            // shorter than four bytes throws IndexOutOfRangeException.
            return ((uint)aryVersion[0] << 24) | ((uint)aryVersion[1] << 16) | ((uint)aryVersion[2] << 8) | aryVersion[3];
        }

        static void StartNext()
        {
            if (_queue.Count == 0)
            {
                _bRunning = false;
                return;
            }
            VersionConfig current = _queue.Dequeue();
            try
            {
                if (_checkHelper == null)
                {
                    _checkHelper = new ConnectCheckHelper();
                }
                // The completion callback continues the chain, because OnCheckConnectComplete
                // calls StartNext.
                _checkHelper.BeginCheckConnection(current.ResultConfig.HostAddress, current.OnCheckConnectComplete);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // A failed start is reported as result -1, so the caller still gets onResult and
                // the queue moves on.
                current.OnCheckConnectComplete(-1);
            }
        }

        void OnCheckConnectComplete(int result)
        {
            // Stays false if reading the version throws, even after a successful check.
            bool bSuccess = false;
            try
            {
                if (result == 0)
                {
                    this.VersionNo = ToVersionNo(DataDynamic.VersionData.GetFirmVersion()[0]);
                    bSuccess = true;
                }
                // 次のユニットのために切断
                _checkHelper.Terminate();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }

            try
            {
                this._onResult(this, bSuccess);
            }
            finally
            {
                // Runs even if onResult throws, so the rest of the queue is still processed while
                // the exception propagates.
                StartNext();
            }
        }
    }
}
