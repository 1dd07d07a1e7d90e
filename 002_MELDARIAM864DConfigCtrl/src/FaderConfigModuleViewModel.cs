/*
 * Gathers the view models for one channel: a channel-name label and three fader-setting view
 * models. Each is built on the first read and then cached for the life of this object. Each fader
 * view model wraps the object that DataStatic.Instance.GetFaderConfigDataObjClone returns for this
 * channel and one fader kind. SetBypass sends a bypass flag to the view model for a fader kind,
 * and creates that view model first if nothing has read it yet. ChInfo is set only in the
 * constructor, so the cached view models always match the channel they were built for.
 */
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// Fader設定Module用のViewModel
    /// </summary>
    public class FaderConfigModuleViewModel : ViewModelBase
    {
        /// <summary>
        /// These fields stay null until their property is first read. After that, every read
        /// returns the same instance.
        /// </summary>
        private ChNameLabelViewModel _NameViewModel = null;
        private FaderConfigViewModel _ConfigViewModel_FADER = null;
        private FaderConfigViewModel _ConfigViewModel_PC = null;
        private FaderConfigViewModel _ConfigViewModel_EXT = null;

        /// <summary>
        /// チャンネル情報
        /// </summary>
        public ChannelInfo ChInfo { get; private set; }

        /// <summary>
        /// チャンネル名ViewModel
        /// </summary>
        public ChNameLabelViewModel NameViewModel
        {
            get
            {
                if (_NameViewModel == null)
                {
                    _NameViewModel = new ChNameLabelViewModel(ChInfo, false);
                }

                return _NameViewModel;
            }
        }

        /// <summary>
        /// FADER設定プロパティView Model
        /// </summary>
        public FaderConfigViewModel ConfigViewModel_FADER
        {
            get
            {
                if (_ConfigViewModel_FADER == null)
                {
                    // The kind is fixed when the view model is first created. Later reads return
                    // the cached instance, so ChInfo.ChKind is checked only once.
                    FaderKind kind = FaderKind.FADER;
                    // RecOutput channels use the RECOUT_VOL settings in place of FADER, but they
                    // share the same slot.
                    if (ChInfo.ChKind == ChKind.RecOutput)
                    {
                        kind = FaderKind.RECOUT_VOL;
                    }
                    _ConfigViewModel_FADER = new FaderConfigViewModel(DataStatic.Instance.GetFaderConfigDataObjClone(ChInfo, kind));
                }

                return _ConfigViewModel_FADER;
            }
        }

        /// <summary>
        /// PCFADER設定View Model
        /// </summary>
        public FaderConfigViewModel ConfigViewModel_PC
        {
            get
            {
                if (_ConfigViewModel_PC == null)
                {
                    // Built for the PC_VOL kind regardless of the channel kind.
                    _ConfigViewModel_PC = new FaderConfigViewModel(DataStatic.Instance.GetFaderConfigDataObjClone(ChInfo, FaderKind.PC_VOL));
                }

                return _ConfigViewModel_PC;
            }
        }

        /// <summary>
        /// EXTFADER設定View Model
        /// </summary>
        public FaderConfigViewModel ConfigViewModel_EXT
        {
            get
            {
                if (_ConfigViewModel_EXT == null)
                {
                    // Built for the EXT_VOL kind regardless of the channel kind.
                    _ConfigViewModel_EXT = new FaderConfigViewModel(DataStatic.Instance.GetFaderConfigDataObjClone(ChInfo, FaderKind.EXT_VOL));
                }

                return _ConfigViewModel_EXT;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nChInfo">設定対象のChInfo</param>
        public FaderConfigModuleViewModel(ChannelInfo nChInfo)
        {
            try
            {
                ChInfo = nChInfo;
            }

            catch (System.Exception ex)
            {
                // The error is logged and then rethrown, so the caller still sees the failure.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// ファーダーのバイパス設定を行う
        /// </summary>
        /// <param name="nFaderKind">設定対象のFader</param>
        /// <param name="bBypass">バイパスするか</param>
        public void SetBypass(FaderKind nFaderKind, bool bBypass)
        {
            // Any kind not listed here changes nothing. Reading a property inside a case creates
            // its view model if needed, so a bypass set before any view reads the property stays
            // on the instance that later reads return.
            switch (nFaderKind)
            {
                case FaderKind.FADER:
                // FADER and RECOUT_VOL share one view model, which matches how ConfigViewModel_FADER
                // picks its kind.
                case FaderKind.RECOUT_VOL:
                    ConfigViewModel_FADER.IsConfigBypass = bBypass;
                    break;

                case FaderKind.PC_VOL:
                    ConfigViewModel_PC.IsConfigBypass = bBypass;
                    break;

                case FaderKind.EXT_VOL:
                    ConfigViewModel_EXT.IsConfigBypass = bBypass;
                    break;
            }
        }
    }
}
