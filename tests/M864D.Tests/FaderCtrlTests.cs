using MELDARIA.M864D.Data;
using Xunit;

namespace M864D.Tests
{
    public class FaderCtrlTests
    {
        // The fader slider (M864DSlider, FaderGainPosConverter) and FaderKindDataObj (its paste
        // members take System.Windows.IDataObject) do not load under Mono; the slider's position
        // and gain meet in FaderPositionTable, tested here as the slider uses it.
        [Fact]
        public void FaderPosition_MapsToGainAndBack()
        {
            double dPos = FaderPositionTable.ToPos(-20.0);

            Assert.Equal(-20.0, FaderPositionTable.ToGain(dPos));
            // ChangeSliderValue: 0.5 dB up from that position
            Assert.Equal(-19.5, FaderPositionTable.ToGain(FaderPositionTable.ToPos(FaderPositionTable.ToGain(dPos) + 0.5)));
            // Ctrl+double-click resets to the position of 0 dB; the ends clamp
            Assert.Equal(0.0, FaderPositionTable.ToGain(FaderPositionTable.ToPos(0)));
            Assert.Equal(0.0, FaderPositionTable.ToPos(-80.0));
            Assert.Equal(10.0, FaderPositionTable.ToGain(10.0));
        }
    }
}
