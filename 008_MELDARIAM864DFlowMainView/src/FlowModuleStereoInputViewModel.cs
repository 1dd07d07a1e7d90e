/*
 * Builds the view model for one stereo input strip in the flow view. The constructor asks a
 * caller-supplied delegate for this channel's trim, meter, fader, tone and auto-mute box view
 * models and keeps each one in a property. The name label view model is built lazily.
 */
using System;
using System.Windows;

using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.FaderCtrl;
using MELDARIA.M864D.MeterCtrl;
using MELDARIA.M864D.AutoMuteCtrl;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.ToneCtrl;
using MELDARIA.M864D.TrimCtrl;

namespace MELDARIA.M864D.FlowMainView
{
    public class FlowModuleStereoInputViewModel : FlowModuleViewModelBase
    {
        #region m_Private
        private ChNameLabelViewModel _NameLabelViewModel = null;
        #endregion

        public FlowModuleStereoInputViewModel(BoxEntity entBox, Func<ChannelInfo, BoxType, IBoxViewModel> dlgGetSPVBoxViewModel)
            : base(entBox)
        {
            // An exception from any delegate call is logged and rethrown, so construction fails.
            try
            {
                // The base constructor has already run, so ChInfo is available here; each "as"
                // cast leaves its property null instead of throwing when the delegate returns some
                // other type.
                this.TrimViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.TRIM) as TrimBoxViewModel;
                this.MeterViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.METER) as StereoMeterBoxViewModel;
                this.FaderViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.FADER) as FaderBoxViewModel;
                this.ToneViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.TONE) as ToneBoxViewModel;
                this.AutoMuteViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.AUTOMUTE) as AutoMuteBoxViewModel;
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); throw ex; }
        }

        #region m_Public
        public ChNameLabelViewModel NameLabelViewModel
        {
            get
            {
                // Built on first read and cached, so later reads return the same instance.
                if (this._NameLabelViewModel == null) { this._NameLabelViewModel = new ChNameLabelViewModel(this.ChInfo, false); }
                return this._NameLabelViewModel;
            }
        }

        /// <summary>
        /// These are set only in the constructor and are never reassigned afterwards.
        /// </summary>
        public TrimBoxViewModel TrimViewModel { get; private set; }
        public StereoMeterBoxViewModel MeterViewModel { get; private set; }
        public FaderBoxViewModel FaderViewModel { get; private set; }
        public ToneBoxViewModel ToneViewModel { get; private set; }
        public AutoMuteBoxViewModel AutoMuteViewModel { get; private set; }
        #endregion
    }
}
