using System;
using System.Linq;
using System.Windows;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;
using Xunit;

namespace M864D.Tests
{
    // EQ の点・チャンネルのデータ（EQPointDataObj / EQChnlDataObj）は PresentationCore の型を
    // 仮想メソッドに持つため Mono では読めない。係数と特性、グラフの目盛操作で確かめる。
    public class EQCtrlTests
    {
        private static EQCoef Peak(double dFreq, double dGain)
        {
            EQCoef coef = new EQCoef();
            coef.Calc(new EQParam { fkFilter = FILTERKIND.PEQ, nFilterMode = 1, dFreq = dFreq, dGain = dGain, dQValue = 1.414, dAlpha = 1.0 });
            return coef;
        }

        private static double LevelAt(Point[] curve, double dFreq)
        {
            return curve.OrderBy(pt => Math.Abs(Math.Log10(pt.X / dFreq))).First().Y;
        }

        [Fact]
        public void ChannelCurve_SumsTwoPointsFromTheirCoefficients()
        {
            FqQuals fq = new FqQuals();
            Peak(100, 6).Apply(fq.Add);
            Peak(4000, -9).Apply(fq.Add);
            fq.NotifyFreqRespChanged();

            Point[] curve = fq.GetAmplitudeCurve((x, y) => new Point(x, y), true);
            Assert.Equal(6, LevelAt(curve, 100), 0);
            Assert.Equal(-9, LevelAt(curve, 4000), 0);
            Assert.Equal(0, LevelAt(curve, 20000), 0);

            // バイパス表示は平坦、点を外すとその山は消える
            Assert.All(fq.GetAmplitudeCurve((x, y) => new Point(x, y), false), pt => Assert.Equal(0, pt.Y, 3));
            Peak(4000, -9).Apply(fq.Sub);
            fq.NotifyFreqRespChanged();
            curve = fq.GetAmplitudeCurve((x, y) => new Point(x, y), true);
            Assert.Equal(0, LevelAt(curve, 4000), 0);
        }

        [Fact]
        public void GraphRange_StepsFrequencyAndLevelAndKeepsRange()
        {
            GraphMinMaxDataObj objGraph = new GraphMinMaxDataObj(GraphTypeMode.PEQ, true);
            Assert.Equal(-18, objGraph.Vert.dMin);

            // 縦の最大は目盛間隔 (3) ずつ下がり、最小より 1 目盛上で止まる
            objGraph.FuncYRange(YRangeCommand.DEC_TOP);
            Assert.Equal(15, objGraph.Vert.dMax);
            for (int i = 0; i < 20; i++)
                objGraph.FuncYRange(YRangeCommand.DEC_TOP);
            Assert.Equal(-15, objGraph.Vert.dMax);

            // 横の最小は周波数刻みで上がり、最大を越えない
            double dOld = objGraph.Horz.dMin;
            Assert.True(objGraph.FuncXRange(XRangeCommand.INC_FREQ_MIN));
            Assert.True(objGraph.Horz.dMin > dOld);
            objGraph.SetFreqMin(objGraph.Horz.dMax + 1000);
            Assert.True(objGraph.Horz.dMin < objGraph.Horz.dMax);
        }
    }
}
