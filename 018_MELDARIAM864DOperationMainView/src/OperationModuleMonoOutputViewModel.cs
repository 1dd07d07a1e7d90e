/*
 * Module view model for a mono output channel strip. It holds the PEQ, ARC, ATT and fader view
 * models passed in by the caller, and unlike the input modules it has no assign box. The base
 * constructor first stores the box entity and hooks its active-state notifications, and then the
 * four child view models are stored as given. A meter view model is created lazily on first read
 * from the channel's level status object, and every later read returns that same instance.
 */
using System;
using MELDARIA.M864D.ARCCtrl;
using MELDARIA.M864D.ATTCtrl;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.FaderCtrl;
using MELDARIA.M864D.MeterCtrl;
using MELDARIA.M864D.PEQCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.OperationMainView
{
    /// <summary>
    /// モジュール:MonoOutput ViewModelクラス
    /// </summary>
    public class OperationModuleMonoOutputViewModel : OperationModuleViewModelBase
    {
        /// <summary>
        /// Null until MonoMeterViewModel is first read, after which it holds the one meter for this
        /// module.
        /// </summary>
        private MeterViewModel _MonoMeterViewModel = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entBox">BOXエンティティ</param>
        /// <param name="vmPEQ">PEQ BOX ViewModel</param>
        /// <param name="vmARC">ARC BOX ViewModel</param>
        /// <param name="vmATT">ATT BOX ViewModel</param>
        /// <param name="vmFader">Fader BOX ViewModel</param>
        public OperationModuleMonoOutputViewModel(BoxEntity entBox,
                            PEQBoxViewModel vmPEQ,
                            ARCBoxViewModel vmARC,
                            ATTBoxViewModel vmATT,
                            FaderModuleViewModel vmFader)
            : base(entBox)
        {
            try
            {
                // Stored without null checks, and the private setters mean these references cannot
                // change after construction.
                this.PEQOperationBoxViewModel = vmPEQ;
                this.ARCOperationBoxViewModel = vmARC;
                this.ATTOperationBoxViewModel = vmATT;
                this.FaderOperationViewModel = vmFader;
            }
            catch (Exception e)
            {
                // Logged and then thrown again, so a module that failed to construct is not added
                // silently.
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
                    // On first read, the meter is built from the level status object that
                    // DataDynamic returns for this box's channel, and the field caches it for
                    // later reads.
                    _MonoMeterViewModel = new MeterViewModel(DataDynamic.Instance.GetLevelStatusObj(this.BoxEntity.ChInfo));
                }
                return _MonoMeterViewModel;
            }
        }

        /// <summary>
        /// [プロパティ]PEQBoxViewModel
        /// </summary>
        public PEQBoxViewModel PEQOperationBoxViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// [プロパティ]ARCBoxViewModel
        /// </summary>
        public ARCBoxViewModel ARCOperationBoxViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// [プロパティ]ATTBoxViewModel
        /// </summary>
        public ATTBoxViewModel ATTOperationBoxViewModel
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
