using System.Collections.Generic;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.MonitorView;
using Xunit;

namespace M864D.Tests
{
    public class MonitorViewTests
    {
        [Fact]
        public void ZMStatusUpdate_ReachesItsMonitorViewModels()
        {
            ZMRecognizeStatusObj objRecognize = new ZMRecognizeStatusObj(1);
            ZMRecognizeViewModel vmRecognize = new ZMRecognizeViewModel(ZMType.ZM9011, objRecognize);
            ZMLEDStatusObj objLED = new ZMLEDStatusObj(1);
            ZMLEDViewModel vmLED = new ZMLEDViewModel(objLED);
            List<string> lstChanged = new List<string>();
            vmRecognize.PropertyChanged += (s, e) => lstChanged.Add(e.PropertyName);
            vmLED.PropertyChanged += (s, e) => lstChanged.Add(e.PropertyName);

            objRecognize.RecognizeStatus = (short)ZMType.ZM9011;
            objLED.LEDStatus = 1;

            Assert.True(vmRecognize.IsRecognizedOK);
            Assert.Equal(LEDState.EnableON, vmLED.LEDState);
            Assert.Contains("IsRecognizedOK", lstChanged);
            Assert.Contains("LEDBrush", lstChanged);
        }
    }
}
