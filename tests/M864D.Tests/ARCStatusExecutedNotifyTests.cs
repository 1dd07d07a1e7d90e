using System;
using System.Collections.Generic;
using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    public class ARCStatusExecutedNotifyTests
    {
        [Fact]
        public void StatusReply_NotifiesUnitARCExecutedOnlyWhenAMeasurementCompletes()
        {
            // 計測ウィンドウは Start の後、ユニットのステータス応答 ([1] CHNO, [3] STATUS, [4] ERROR) を待つ。
            // 計測中 (Mesurement_Exec) から完了 (Complete) に変わる応答で NotifyUnitARCExecuted がそのチャンネルで上がる。
            List<int> lstCHNO = new List<int>();
            EventHandler<NotifyUnitARCExecutedEventArgs> handler = (s, e) => lstCHNO.Add(e.CHNO);
            DataDynamic.Instance.NotifyUnitARCExecuted += handler;
            try
            {
                // 接続時の状態問い合わせで完了が返っても、計測していないので通知しない
                DataDynamic.ARCStatusData.SetARCStatus(new List<byte[]> { new byte[] { 0x03, 3, 0x00, (byte)ARC_STATUS.Complete, 0 } });
                DataDynamic.ARCStatusData.SetARCStatus(new List<byte[]> { new byte[] { 0x03, 3, 0x00, (byte)ARC_STATUS.Mesurement_Exec, 0 } });
                Assert.Empty(lstCHNO);
                DataDynamic.ARCStatusData.SetARCStatus(new List<byte[]> { new byte[] { 0x03, 3, 0x00, (byte)ARC_STATUS.Complete, 0 } });
                Assert.Equal(new[] { 3 }, lstCHNO);
                Assert.Equal(ARC_STATUS.Complete, DataDynamic.Instance.GetARCStatusObj(3).Status);
            }
            finally
            {
                DataDynamic.Instance.NotifyUnitARCExecuted -= handler;
                DataDynamic.Instance.GetARCStatusObj(3).ResetStatusData();
            }
        }
    }
}
