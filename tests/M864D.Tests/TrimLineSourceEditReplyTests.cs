using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    public class TrimLineSourceEditReplyTests
    {
        [Fact]
        public void TrimEdit_RaisesSendAndTheUnitsReplyBytesGiveTheSameValueBack()
        {
            // トリム画面のチェックとトリム値は LineSourceDataObj を編集し、TrimDataObj の送信フラグを立てる。
            // 送信は IsOn と (sbyte)Trim、応答 [7..9] ON / [10..12] トリム値は ConvetToGAINSELECTData で戻る。
            int nSend = 0;
            LineSourceDataObj src = new LineSourceDataObj(LineSourceInfo.GetLineSourceInfo(false, LineInSource.B), () => nSend++);
            src.Trim = -40;
            src.IsOn = true;
            // Each of the two edits above calls the send callback once.
            Assert.Equal(2, nSend);

            LineSourceDataObj reply = new LineSourceDataObj(LineSourceInfo.GetLineSourceInfo(false, LineInSource.B), null);
            // Trim -40 goes through sbyte to byte as 216; SetData must read it back as -40.
            reply.SetData(LineSourceDataObj.ConvetToGAINSELECTData(System.Convert.ToByte(src.IsOn), (byte)System.Convert.ToSByte(src.Trim)));
            Assert.True(reply.IsOn);
            Assert.Equal(-40, reply.Trim);
            Assert.Equal(src.GetData(), reply.GetData());
        }
    }
}
