using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// MATRIX ステレオチャンネルの BUS 1 つ分のクロスポイント ViewModel
    /// ステレオ時は Bus1 が L、Bus2 が R の対になり、同じ値に揃えられる(MatrixStereoChDataObj)
    /// </summary>
    public class MatrixStereoItemViewModel : MatrixItemViewModel
    {
        public MatrixStereoItemViewModel(MatrixItemDataObj objData, bool bMono)
            : base(objData)
        {
            IsMono = bMono;
        }

        /// <summary>
        /// 作成時のモノラル/ステレオ(切替時は MatrixStereoChViewModel が作り直す)
        /// </summary>
        public bool IsMono { get; private set; }

        /// <summary>
        /// ステレオの対の左側(Bus1)か
        /// </summary>
        public bool IsLeft
        {
            get { return DataObj.ItemEntity.BusKind == BusKind.Bus1; }
        }
    }
}
