/*
 * Module view model for a recording output channel strip. It holds the ATT, fader and RecOut view
 * models passed in by the caller. The base constructor stores the box entity and hooks its
 * active-state notifications before these three are stored. The meter view model is created on
 * first read from the level status object for the box's channel and is reused after that, the same
 * way as in the mono modules.
 */
using System;
using MELDARIA.M864D.ATTCtrl;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.FaderCtrl;
using MELDARIA.M864D.MatrixCtrl;
using MELDARIA.M864D.MeterCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.OperationMainView
{
    /// <summary>
    /// モジュール:RecOutput ViewModelクラス
    /// </summary>
    public class OperationModuleRecOutputViewModel : OperationModuleViewModelBase
    {
        /// <summary>
        /// Stays null until MonoMeterViewModel is first read.
        /// </summary>
        private MeterViewModel _MonoMeterViewModel = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entBox">BOXエンティティ</param>
        /// <param name="vmATT">ATT BOX ViewModel</param>
        /// <param name="vmFader">Fader BOX ViewModel</param>
        /// <param name="vmRecOut">RecOut BOX ViewModel</param>
        public OperationModuleRecOutputViewModel(BoxEntity entBox,
                            ATTBoxViewModel vmATT,
                            FaderModuleViewModel vmFader,
                            RecOutBoxViewModel vmRecOut)
            : base(entBox)
        {
            try
            {
                // The ATT, fader and RecOut references are stored as given and are fixed after
                // construction by the private setters.
                this.ATTOperationBoxViewModel = vmATT;
                this.FaderOperationViewModel = vmFader;
                this.RecOutViewModel = vmRecOut;
            }
            catch (Exception e)
            {
                // Logged and then thrown again, so the caller sees the failure.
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
                    // On first access, the meter is built from the channel's level status object
                    // in DataDynamic, and later reads return the cached instance.
                    _MonoMeterViewModel = new MeterViewModel(DataDynamic.Instance.GetLevelStatusObj(this.BoxEntity.ChInfo));
                }
                return _MonoMeterViewModel;
            }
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
        /// [プロパティ]RecOutBoxViewModel
        /// </summary>
        public RecOutBoxViewModel RecOutViewModel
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
