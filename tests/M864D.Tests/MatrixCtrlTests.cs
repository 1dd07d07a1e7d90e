using System.Collections.Generic;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.MatrixCtrl;
using Xunit;

namespace M864D.Tests
{
    public class MatrixCtrlTests
    {
        [Fact]
        public void CrossPoint_OnAndLevelStepsReachItsDataObject()
        {
            List<sbyte> lstSent = new List<sbyte>();
            MatrixItemDataObj obj = new MatrixItemDataObj(new MatrixItemEntity(ChannelInfo.GetChannelInfo(ChKind.MonoInput, 0), BusKind.Bus1), 0, b => lstSent.Add(b));
            MatrixItemViewModel vm = new MatrixItemViewModel(obj);

            vm.MtxMoonViewModel.IsOn = true;
            vm.LevelUpDownViewModel.SpinUpExecute();    // 0 dB が上限: 送信しない
            vm.LevelUpDownViewModel.SpinDownExecute();

            Assert.True(obj.IsOn);
            Assert.Equal(-1, obj.Level);
            Assert.Equal(-1.0, vm.LevelUpDownViewModel.UpDownValue);
            Assert.Equal(new sbyte[] { unchecked((sbyte)0x80), unchecked((sbyte)0xFF) }, lstSent);
        }

        [Fact]
        public void MatrixBoxHasItsOwnEntityAndActiveObject()
        {
            // MatrixBoxViewModel / MatrixSubViewModel (SPViewModelBase) hang on the active object of
            // the matrix data's box entity (M864DUnit), which must not fall back to the unassigned one
            BoxEntity entBox = BoxEntity.GetBoxEntity(ChKind.Matrix, 0, BoxType.MATRIX);

            Assert.Equal(ChKind.Matrix, entBox.ChKind);
            Assert.Same(entBox, DataDynamic.Instance.GetActiveDataObj(entBox).BoxEntity);
        }
    }
}
