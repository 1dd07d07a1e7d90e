using System.Collections.Generic;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.Manager;
using Xunit;

namespace M864D.Tests
{
    // The box buttons of the flow and operation views send BoxSelectCmd with CommandParameter "True".
    // The box view models themselves do not load under Mono (IBoxViewModel names IDataObject), so
    // the command is given the box's ActiveExpressionObj through the interface it reads.
    public class MainViewBoxSelectTests
    {
        private class BoxButtonContext : IActiveExpressionViewModel
        {
            public ActiveExpressionObj ActiveObj { get; set; }
            public bool IsActive { get { return ActiveObj.IsActive; } }
        }

        [Fact]
        public void BoxButtonSelectsItsBoxAndAsksForItsSubView()
        {
            BoxEntity entBox = BoxEntity.GetBoxEntity(ChKind.MonoOutput, 1, BoxType.ATT);
            ActiveExpressionObj objActive = DataDynamic.Instance.GetActiveDataObj(entBox);
            // SPVViewAssistant joins each box to TargetBoxManager in the same way.
            objActive.NotifyBoxSelectEvent += TargetBoxManager.Instance._NotifyBoxSelectedEventHandler;
            TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += objActive._NotifyTargetBoxChangedEventHandler;
            TargetBoxManager.Instance.InitializeTargetBox();
            List<NotifyTargetBoxChangedEventArgs> lstArgs = new List<NotifyTargetBoxChangedEventArgs>();
            TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += (s, e) => lstArgs.Add(e);

            new BoxSelectCommand(new BoxButtonContext { ActiveObj = objActive }).Execute("True");

            // OpenView is what makes SPVViewAssistant hand the box to SubViewManager (the popup).
            Assert.Single(lstArgs);
            Assert.True(lstArgs[0].ActiveBox.IsSameBoxParam(entBox));
            Assert.True(lstArgs[0].OpenView);
            Assert.True(objActive.IsActive);
        }
    }
}
