/*
 * Module view model for a mono input channel strip. It bundles the gain, tone, FBS, fader and
 * assign box view models passed in by the caller and exposes them for binding, along with a level
 * meter that it creates itself. The base constructor runs first, stores the box entity and
 * subscribes to its active-state object. Only after that are the child view models stored. The
 * meter is built on first read from the shared level status object for this box's channel, and
 * every later read returns that same instance.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.FaderCtrl;
using MELDARIA.M864D.FBSCtrl;
using MELDARIA.M864D.GainCtrl;
using MELDARIA.M864D.MatrixCtrl;
using MELDARIA.M864D.MeterCtrl;
using MELDARIA.M864D.ToneCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.OperationMainView
{
    /// <summary>
    /// モジュール: MonoInput ViewModelクラス
    /// </summary>
    public class OperationModuleMonoInputViewModel : OperationModuleViewModelBase
    {
        /// <summary>
        /// Stays null until MonoMeterViewModel is first read.
        /// </summary>
        private MeterViewModel _MonoMeterViewModel = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entBox">BOXエンティティ</param>
        /// <param name="vmGain">Gain BOX ViewModel</param>
        /// <param name="vmTone">Tone BOX ViewModel</param>
        /// <param name="vmFBS">FBS BOX ViewModel</param>
        /// <param name="vmFader">Fader BOX ViewModel</param>
        /// <param name="vmAssign">Assign BOX ViewModel</param>
        public OperationModuleMonoInputViewModel(BoxEntity entBox,
                            GainBoxViewModel vmGain,
                            ToneBoxViewModel vmTone,
                            FBSBoxViewModel vmFBS,
                            FaderModuleViewModel vmFader,
                            AssignBoxViewModel vmAssign)
            : base(entBox)
        {
            try
            {
                // References are stored exactly as given, with no null checks, so a null argument
                // surfaces only when a binding reads the matching property. The private setters
                // fix them after construction.
                this.GainOperationBoxViewModel = vmGain;
                this.ToneOperationBoxViewModel = vmTone;
                this.FBSOperationBoxViewModel = vmFBS;
                this.FaderOperationViewModel = vmFader;
                this.AssignViewModel = vmAssign;
            }
            catch (Exception e)
            {
                // Logged and then thrown again, so the code creating the module still sees the
                // failure.
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// [プロパティ]MonoMeterViewModel
        /// </summary>
        public MeterViewModel MonoMeterViewModel
        {
            get
            {
                if (_MonoMeterViewModel == null)
                {
                    // Built on first access from the level status object that DataDynamic returns
                    // for this channel, and that object's lookup relies on BoxEntity, which the
                    // base constructor has already set. This field is what makes later reads
                    // return the same meter.
                    _MonoMeterViewModel = new MeterViewModel(DataDynamic.Instance.GetLevelStatusObj(this.BoxEntity.ChInfo));
                }
                return _MonoMeterViewModel;
            }
        }

        /// <summary>
        /// [プロパティ]GainBoxViewModel
        /// </summary>
        public GainBoxViewModel GainOperationBoxViewModel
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
        /// [プロパティ]FBSBoxViewModel
        /// </summary>
        public FBSBoxViewModel FBSOperationBoxViewModel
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
