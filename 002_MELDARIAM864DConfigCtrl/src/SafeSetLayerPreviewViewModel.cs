/*
 * Drives a change-safe layer preview. Four flags choose which of layers 1 to 4 are shown, and
 * every change is folded into one ChangeSafePreviewLayer mask passed to a child
 * SafeSetLayerViewModel. The child is created lazily on first use from the same configuration
 * object and the reflect callback, so both work on that one data object. The brushes give each
 * layer's colour for the view.
 */
using System;
using System.Windows.Media;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    public class SafeSetLayerPreviewViewModel : DataViewModelBase
    {
        private bool _IsLayer1Visible;
        private bool _IsLayer2Visible;
        private bool _IsLayer3Visible;
        private bool _IsLayer4Visible;
        private SafeSetLayerViewModel _SafeLayerViewModel;
        /// <summary>
        /// This callback is passed unchanged to the child when the child is first created. This
        /// class never calls it.
        /// </summary>
        private Action _dlgReflectDataObj;
        public SafeSetLayerPreviewViewModel(ChangeSafeConfigDataObj objData,Action dlgReflectDataObj)

            :base(objData)
        {
            try
            {
                this._dlgReflectDataObj = dlgReflectDataObj;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private ChangeSafeConfigDataObj DataObj
        {
            get { return _data as ChangeSafeConfigDataObj; }
        }

        public Brush LayerBrush1 { get { return ColorAttribute.GetChangeSafeLayerColorAttribute(ChangeSafeLayer.Layer1); } }
        public Brush LayerBrush2 { get { return ColorAttribute.GetChangeSafeLayerColorAttribute(ChangeSafeLayer.Layer2); } }
        public Brush LayerBrush3 { get { return ColorAttribute.GetChangeSafeLayerColorAttribute(ChangeSafeLayer.Layer3); } }
        public Brush LayerBrush4 { get { return ColorAttribute.GetChangeSafeLayerColorAttribute(ChangeSafeLayer.Layer4); } }

        public bool IsLayer1Visible
        {
            get { return _IsLayer1Visible; }
            // Each setter notifies first, then rebuilds the mask from all four fields, so the
            // preview matches the full current combination and not just the flag that changed.
            set { _IsLayer1Visible = value; OnPropertyChanged("IsLayer1Visible"); ChangePreviewLayer(); }
        }

        public bool IsLayer2Visible
        {
            get { return _IsLayer2Visible; }
            set { _IsLayer2Visible = value; OnPropertyChanged("IsLayer2Visible"); ChangePreviewLayer(); }
        }

        public bool IsLayer3Visible
        {
            get { return _IsLayer3Visible; }
            set { _IsLayer3Visible = value; OnPropertyChanged("IsLayer3Visible"); ChangePreviewLayer(); }
        }

        public bool IsLayer4Visible
        {
            get { return _IsLayer4Visible; }
            set { _IsLayer4Visible = value; OnPropertyChanged("IsLayer4Visible"); ChangePreviewLayer(); }
        }

        /// <summary>
        /// The child is created on first access, whether from a binding, ChangePreviewLayer or
        /// InitPreviewViewModels. Later accesses return the same instance.
        /// </summary>
        public SafeSetLayerViewModel SafeLayerViewModel
        {
            get
            {
                if (_SafeLayerViewModel == null)
                {
                    _SafeLayerViewModel = new SafeSetLayerViewModel(DataObj, this._dlgReflectDataObj);
                }
                return _SafeLayerViewModel;
            }
        }

        /// <summary>
        /// Starts from None and ORs in one flag per visible layer. With layers 1 and 3 on, the
        /// child gets Layer1 | Layer3. With all four off, which is the initial state, it gets None.
        /// </summary>
        private void ChangePreviewLayer()
        {
            ChangeSafePreviewLayer previewLayers = ChangeSafePreviewLayer.None;
            if (_IsLayer1Visible) { previewLayers |= ChangeSafePreviewLayer.Layer1; }
            if (_IsLayer2Visible) { previewLayers |= ChangeSafePreviewLayer.Layer2; }
            if (_IsLayer3Visible) { previewLayers |= ChangeSafePreviewLayer.Layer3; }
            if (_IsLayer4Visible) { previewLayers |= ChangeSafePreviewLayer.Layer4; }

            SafeLayerViewModel.ChangePreviewLayer(previewLayers);
        }

        /// <summary>
        /// Sends the mask built from the current flags again without changing any of them.
        /// </summary>
        public void RefreshPreview()
        {
            ChangePreviewLayer();
        }

        /// <summary>
        /// Only forwards to the child, creating it first if it doesn't exist yet.
        /// </summary>
        public void InitPreviewViewModels()
        {
            SafeLayerViewModel.InitPreviewViewModels();
        }




    }
}
