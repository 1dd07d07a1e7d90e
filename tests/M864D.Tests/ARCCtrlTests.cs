using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    public class ARCCtrlTests
    {
        [Fact]
        public void StatusRecord_DecodesStatusAndError()
        {
            // 受信レコード: [1] CHNO, [3] STATUS, [4] ERROR。計測ウィンドウはこの状態を表示する
            ARCStatusObj obj = new ARCStatusObj(2);
            obj.ApplyStatusData(new byte[] { 0x03, 2, 0x00, (byte)ARC_STATUS.Error, (byte)ARC_ERROR.Noise });
            Assert.Equal(ARC_STATUS.Error, obj.Status);
            Assert.Equal(ARC_ERROR.Noise, obj.Error);

            obj.ResetStatusData();
            Assert.Equal(ARC_STATUS.Idle, obj.Status);
            Assert.Equal(ARC_ERROR.None, obj.Error);
        }
    }
}
