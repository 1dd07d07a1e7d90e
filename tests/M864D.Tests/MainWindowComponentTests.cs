using MELDARIA.M864D.Data;
using MELDARIA.M864D.MainWindowComponents;
using Xunit;

namespace M864D.Tests
{
    public class MainWindowComponentTests
    {
        [Fact]
        public void MainViewChangeover_SelectsTheKindAskedFor()
        {
            MainViewChangeoverViewModel vm = new MainViewChangeoverViewModel();

            vm.ViewKind = MainViewKind.ContactMonitor;

            Assert.Equal(MainViewKind.ContactMonitor, DataDynamic.Instance.MainViewKindStatusObj.ViewKind);
            Assert.Equal(MainViewKind.ContactMonitor, vm.ViewKind);
        }
    }
}
