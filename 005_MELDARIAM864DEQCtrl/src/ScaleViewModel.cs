using System.Windows.Controls;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// グラフの端に置くスケール（軸の最大・最小・目盛間隔）の操作部
    /// </summary>
    public class ScaleViewModel : DataViewModelBase
    {
        private GraphScaleCtrlViewModel _ScaleCtrlViewModel;

        public ScaleViewModel(GraphMinMaxDataObj objData, Orientation nOrientationMode, ScaleMinMaxMode nScaleMode)
            : base(objData)
        {
            OrientationMode = nOrientationMode;
            ScaleMode = nScaleMode;
        }

        public Orientation OrientationMode { get; private set; }
        public ScaleMinMaxMode ScaleMode { get; private set; }

        public GraphScaleCtrlViewModel ScaleCtrlViewModel
        {
            get
            {
                // Created lazily on first access from the same data, orientation and mode this
                // view model holds.
                if (_ScaleCtrlViewModel == null)
                    _ScaleCtrlViewModel = new GraphScaleCtrlViewModel(_data as GraphMinMaxDataObj, OrientationMode, ScaleMode);
                return _ScaleCtrlViewModel;
            }
        }

        /// <summary>
        /// 軸と種別に応じた現在値。目盛間隔は縦軸にしかないので向きに依らず StepY を返す
        /// </summary>
        public static double GetScaleValue(GraphMinMaxDataObj objData, Orientation nOrientationMode, ScaleMinMaxMode nScaleMode)
        {
            // The step exists only for the vertical axis, so orientation is ignored for STEP.
            if (nScaleMode == ScaleMinMaxMode.STEP)
                return objData.StepY;

            Range range = (nOrientationMode == Orientation.Horizontal) ? objData.Horz : objData.Vert;
            return (nScaleMode == ScaleMinMaxMode.MAX) ? range.dMax : range.dMin;
        }

        protected override void OnDispose(bool bDisposing)
        {
            // Disposes the child only if it was created and this object is not already disposed,
            // so a second dispose does nothing here.
            if (!_IsDisposed && _ScaleCtrlViewModel != null)
            {
                _ScaleCtrlViewModel.Dispose();
                _ScaleCtrlViewModel = null;
            }
            // The base dispose runs after the child is released.
            base.OnDispose(bDisposing);
        }
    }
}
