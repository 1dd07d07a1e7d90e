/*
 * Builds the operation main view by assembling one module view model per channel from view models
 * held by the per-box managers. The constructor walks mono inputs, stereo inputs, mono outputs and
 * rec outputs in that order. For each channel it fetches the box managers through SPVViewAssistant
 * and the assign or rec-out managers through the matrix manager, then adds the module to the main
 * view model. MainViewModel creates that OperationMainViewModel on first access, so the modules
 * land in the same instance the getter later returns.
 */
using System;

using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.GainCtrl;
using MELDARIA.M864D.ToneCtrl;
using MELDARIA.M864D.FBSCtrl;
using MELDARIA.M864D.FaderCtrl;
using MELDARIA.M864D.TrimCtrl;
using MELDARIA.M864D.AutoMuteCtrl;
using MELDARIA.M864D.PEQCtrl;
using MELDARIA.M864D.ARCCtrl;
using MELDARIA.M864D.ATTCtrl;
using MELDARIA.M864D.MatrixCtrl;
using MELDARIA.M864D.OperationMainView;


namespace MELDARIA.M864D.Manager
{
    public class OperationMainViewManager : IMainViewManager
    {
        /// <summary>
        /// Only assigned inside the MainViewModel getter, which is why the casts to
        /// OperationMainViewModel in the constructor always succeed.
        /// </summary>
        private IMainViewModel _MainViewModel;

        public OperationMainViewManager(SPVViewAssistant assSPV)
        {
            try
            {
                // Fetched once and reused for the assign and rec-out managers of every channel
                // below.
                MatrixCtrlManager objMatrixMgr = assSPV.GetMatrixManager();

                foreach (ChannelInfo info in ChannelInfo.ChannelInfoEnumeration(ChKind.MonoInput))
                {
                    // Each manager is cast with as, so a manager of another type yields null and
                    // the later view model access throws; the catch below logs that and rethrows
                    // it, ending construction.
                    GainCtrlManager objGain = assSPV.GetSPVManager(info, BoxType.GAIN) as GainCtrlManager;
                    ToneCtrlManager objTone = assSPV.GetSPVManager(info, BoxType.TONE) as ToneCtrlManager;
                    FBSCtrlManager objFBS = assSPV.GetSPVManager(info, BoxType.FBS) as FBSCtrlManager;
                    FaderCtrlManager objFader = assSPV.GetSPVManager(info, BoxType.FADER) as FaderCtrlManager;
                    AssignCtrlManager objAssign = objMatrixMgr.GetAssignCtrlManager(ChKind.MonoInput, info.Channel);

                    // The module is keyed by the channel's BoxEntity with BoxType.NONE, while its
                    // boxes come from the per-box managers.
                    BoxEntity entBox = BoxEntity.GetBoxEntity(info.ChKind, info.Channel, BoxType.NONE);
                    // The fader is passed as its ContentsViewModel, every other box as its
                    // BoxViewModel.
                    OperationModuleMonoInputViewModel vmOpeModule = new OperationModuleMonoInputViewModel(entBox,
                        objGain.BoxViewModel as GainBoxViewModel,
                        objTone.BoxViewModel as ToneBoxViewModel,
                        objFBS.BoxViewModel as FBSBoxViewModel,
                        objFader.ContentsViewModel as FaderModuleViewModel, 
                        objAssign.BoxViewModel as AssignBoxViewModel);

                    (MainViewModel as OperationMainViewModel).AddModuleViewModel(vmOpeModule);
                }
                // Stereo inputs use trim and auto-mute in place of gain and FBS, and take their
                // assign manager by ChKind.StereoInput.
                foreach (ChannelInfo info in ChannelInfo.ChannelInfoEnumeration(ChKind.StereoInput))
                {
                    TrimCtrlManager objTrim = assSPV.GetSPVManager(info, BoxType.TRIM) as TrimCtrlManager;
                    ToneCtrlManager objTone = assSPV.GetSPVManager(info, BoxType.TONE) as ToneCtrlManager;
                    AutoMuteCtrlManager objAutoMute = assSPV.GetSPVManager(info, BoxType.AUTOMUTE) as AutoMuteCtrlManager;
                    FaderCtrlManager objFader = assSPV.GetSPVManager(info, BoxType.FADER) as FaderCtrlManager;
                    AssignCtrlManager objAssign = objMatrixMgr.GetAssignCtrlManager(ChKind.StereoInput, info.Channel);

                    BoxEntity entBox = BoxEntity.GetBoxEntity(info.ChKind, info.Channel, BoxType.NONE);
                    OperationModuleStereoInputViewModel vmOpeModule = new OperationModuleStereoInputViewModel(entBox,
                        objTrim.BoxViewModel as TrimBoxViewModel,
                        objTone.BoxViewModel as ToneBoxViewModel,
                        objAutoMute.BoxViewModel as AutoMuteBoxViewModel,
                        objFader.ContentsViewModel as FaderModuleViewModel, 
                        objAssign.BoxViewModel as AssignBoxViewModel);

                    (MainViewModel as OperationMainViewModel).AddModuleViewModel(vmOpeModule);
                }
                // Mono outputs have no assign box, so the matrix manager is not consulted here.
                foreach (ChannelInfo info in ChannelInfo.ChannelInfoEnumeration(ChKind.MonoOutput))
                {
                    PEQCtrlManager objPEQ = assSPV.GetSPVManager(info, BoxType.PEQ) as PEQCtrlManager;
                    ARCCtrlManager objARC = assSPV.GetSPVManager(info, BoxType.ARC) as ARCCtrlManager;
                    ATTCtrlManager objATT = assSPV.GetSPVManager(info, BoxType.ATT) as ATTCtrlManager;
                    FaderCtrlManager objFader = assSPV.GetSPVManager(info, BoxType.FADER) as FaderCtrlManager;

                    BoxEntity entBox = BoxEntity.GetBoxEntity(info.ChKind, info.Channel, BoxType.NONE);
                    OperationModuleMonoOutputViewModel vmOpeModule = new OperationModuleMonoOutputViewModel(entBox,
                        objPEQ.BoxViewModel as PEQBoxViewModel,
                        objARC.BoxViewModel as ARCBoxViewModel,
                        objATT.BoxViewModel as ATTBoxViewModel,
                        objFader.ContentsViewModel as FaderModuleViewModel);

                    (MainViewModel as OperationMainViewModel).AddModuleViewModel(vmOpeModule);
                }

                foreach (ChannelInfo info in ChannelInfo.ChannelInfoEnumeration(ChKind.RecOutput))
                {
                    ATTCtrlManager objATT = assSPV.GetSPVManager(info, BoxType.ATT) as ATTCtrlManager;
                    FaderCtrlManager objFader = assSPV.GetSPVManager(info, BoxType.FADER) as FaderCtrlManager;
                    // Rec outputs take their routing box from GetRecOutCtrlManager, keyed by
                    // channel alone.
                    RecOutCtrlManager objRecOut = objMatrixMgr.GetRecOutCtrlManager(info.Channel);

                    BoxEntity entBox = BoxEntity.GetBoxEntity(info.ChKind, info.Channel, BoxType.NONE);
                    OperationModuleRecOutputViewModel vmOpeModule = new OperationModuleRecOutputViewModel(entBox,
                        objATT.BoxViewModel as ATTBoxViewModel,
                        objFader.ContentsViewModel as FaderModuleViewModel,
                        objRecOut.BoxViewModel as RecOutBoxViewModel);

                    (MainViewModel as OperationMainViewModel).AddModuleViewModel(vmOpeModule);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // A failure while building any module is logged and thrown again, so the
                // constructor never completes with a partly filled main view model.
                throw ex;
            }
        }

        public IMainViewModel MainViewModel
        {
            get
            {
                // Lazy creation; the constructor's first AddModuleViewModel call triggers it.
                if (_MainViewModel == null)
                {
                    _MainViewModel = new OperationMainViewModel();
                }

                return _MainViewModel;
            }
        }
    }
}
