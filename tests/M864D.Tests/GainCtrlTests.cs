using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    public class GainCtrlTests
    {
        // GainDataObj cannot load under Mono (SPDataObjBase.IsEnablePaste takes a PresentationCore
        // IDataObject), so the cut-off spin (LCFFREQ +1/-1, shown as CutOffFreq) is followed at the
        // table it steps through.
        [Fact]
        public void LCFCutOff_StepsOneTablePositionAtATimeAndStopsAtTheEnds()
        {
            Assert.Equal(100d, LCFFrequencyPositionTable.ToFreq(56));
            Assert.Equal(103d, LCFFrequencyPositionTable.ToFreq(56 + 1));
            Assert.Equal(97.5, LCFFrequencyPositionTable.ToFreq(56 - 1));
            for (int nPos = 0; nPos < 240; nPos++)
            {
                Assert.True(LCFFrequencyPositionTable.ToFreq(nPos + 1) > LCFFrequencyPositionTable.ToFreq(nPos));
                Assert.Equal(nPos, LCFFrequencyPositionTable.ToPos(LCFFrequencyPositionTable.ToFreq(nPos)));
            }
            // 範囲外の位置は両端 (20 Hz / 20 kHz)、入力周波数はその上の段へ
            Assert.Equal(20d, LCFFrequencyPositionTable.ToFreq(-1));
            Assert.Equal(20000d, LCFFrequencyPositionTable.ToFreq(241));
            Assert.Equal(1, LCFFrequencyPositionTable.ToPos(20.3));
            Assert.Equal(240, LCFFrequencyPositionTable.ToPos(30000));
        }
    }
}
