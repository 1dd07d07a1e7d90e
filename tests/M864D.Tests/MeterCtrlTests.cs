using System.Collections.Generic;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.MeterCtrl;
using Xunit;

namespace M864D.Tests
{
    public class MeterCtrlTests
    {
        // The LED and bar converters are WPF IValueConverters (not loadable under Mono); the level
        // reaches them through MeterViewModel and MeterPositionTable, tested here.
        [Fact]
        public void MeterViewModel_FollowsLevelStatusAndMapsLevelToPosition()
        {
            // LevelAreaInfo の一覧は DataConst (実行ファイルのパスを読む) を要するので、ここでは持たせない
            LevelStatusObj objLevel = new LevelStatusObj(null);
            MeterViewModel vm = new MeterViewModel(objLevel);
            List<string> lstChanged = new List<string>();
            vm.PropertyChanged += (s, e) => lstChanged.Add(e.PropertyName);

            objLevel.Level = -30;

            Assert.Equal(new[] { "Level", "LevelText" }, lstChanged);
            Assert.Equal(-30, vm.Level);
            Assert.Equal("-30 (dB)", vm.LevelText);
            Assert.Equal(-30, MeterPositionTable.ToPos(vm.Level));
            Assert.Equal(-30, MeterPositionTable.ToGain(MeterPositionTable.ToPos(vm.Level)));
        }
    }
}
