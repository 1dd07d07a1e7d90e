/*
 * Module view model for a stereo input channel strip. It holds the trim, tone, auto-mute, fader
 * and assign view models passed in by the caller, and unlike the mono input it has trim and
 * auto-mute in place of gain and FBS. The base constructor stores the box entity and hooks its
 * active-state notifications first. The stereo meter is created lazily, and it is built from the
 * whole box entity instead of from a channel level status object looked up in DataDynamic.
 */
using System;
using MELDARIA.M864D.AutoMuteCtrl;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.FaderCtrl;
using MELDARIA.M864D.MatrixCtrl;
using MELDARIA.M864D.MeterCtrl;
using MELDARIA.M864D.ToneCtrl;
using MELDARIA.M864D.TrimCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.OperationMainView
{
    /// <summary>
    /// モジュール: StereoInput ViewModelクラス
    /// </summary>
    public class OperationModuleStereoInputViewModel : OperationModuleViewModelBase
    {
        /// <summary>
        /// Stays null until StereoMeterViewModel is first read, after which it holds the single
        /// meter for this module.
        /// </summary>
        private StereoMeterBoxViewModel _StereoMeterViewModel = null;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entBox">BOXエンティティ</param>
        /// <param name="vmTrim">Trim BOX ViewModel</param>
        /// <param name="vmTone">Tone BOX ViewModel</param>
        /// <param name="vmAutoMute">AutoMute BOX ViewModel</param>
        /// <param name="vmFader">Fader BOX ViewModel</param>
        /// <param name="vmAssign">Assign BOX ViewModel</param>
        public OperationModuleStereoInputViewModel(BoxEntity entBox,
                            TrimBoxViewModel vmTrim,
                            ToneBoxViewModel vmTone,
                            AutoMuteBoxViewModel vmAutoMute,
                            FaderModuleViewModel vmFader,
                            AssignBoxViewModel vmAssign)
            : base(entBox)
        {
            try
            {
                // References are stored as given, with no null checks, and the private setters
                // keep them fixed after construction.
                this.TrimOperationBoxViewModel = vmTrim;
                this.ToneOperationBoxViewModel = vmTone;
                this.AutoMuteOperationBoxViewModel = vmAutoMute;
                this.FaderOperationViewModel = vmFader;
                this.AssignViewModel = vmAssign;
            }
            catch (Exception e)
            {
                // Logged and then thrown again, so the caller sees the failure.
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// [プロパティ]Stereo Meter ViewModel
        /// </summary>
        public StereoMeterBoxViewModel StereoMeterViewModel
        {
            get
            {
                if (_StereoMeterViewModel == null)
                {
                    // Built from the whole box entity rather than from a level status object
                    // looked up in DataDynamic. It is created once and then reused.
                    _StereoMeterViewModel = new StereoMeterBoxViewModel(this.BoxEntity);
                }
                return _StereoMeterViewModel;
            }
        }

        /// <summary>
        /// [プロパティ]TrimBoxViewModel
        /// </summary>
        public TrimBoxViewModel TrimOperationBoxViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// [プロパティ]ToneBoxViewModel
        /// </summary>
        public ToneBoxViewModel ToneOperationBoxViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// [プロパティ]AutoMuteBoxViewModel
        /// </summary>
        public AutoMuteBoxViewModel AutoMuteOperationBoxViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// [プロパティ]AssignBoxViewModel
        /// </summary>
        public AssignBoxViewModel AssignViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// [プロパティ]フェーダーモジュールViewModel
        /// </summary>
        public FaderModuleViewModel FaderOperationViewModel
        {
            get;
            private set;
        }
    }
}
