using System;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.FaderCtrl;
using MELDARIA.M864D.FBSCtrl;
using MELDARIA.M864D.GainCtrl;
using MELDARIA.M864D.MeterCtrl;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.ToneCtrl;

namespace MELDARIA.M864D.FlowMainView
{
	/// <summary>
	/// モノ入力モジュール：Gain, Meter, Fader, Tone, FBS の各BOX
	/// </summary>
	public class FlowModuleMonoInputViewModel : FlowModuleViewModelBase
	{
		private ChNameLabelViewModel _NameLabelViewModel = null;

		public FlowModuleMonoInputViewModel(BoxEntity entBox, Func<ChannelInfo, BoxType, IBoxViewModel> dlgGetSPVBoxViewModel)
			: base(entBox)
		{
			try
			{
				// One delegate call per box type for this channel. With "as", a box of an
				// unexpected type leaves that property null instead of throwing.
				this.GainViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.GAIN) as GainBoxViewModel;
				this.MeterViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.METER) as MonoMeterBoxViewModel;
				this.FaderViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.FADER) as FaderBoxViewModel;
				this.ToneViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.TONE) as ToneBoxViewModel;
				this.FBSViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.FBS) as FBSBoxViewModel;
			}
			catch (Exception ex) { LoggingHelper.ErrorLog(ex); throw ex; }
		}

		public ChNameLabelViewModel NameLabelViewModel
		{
			get
			{
				// Created on first read and cached for the life of this module.
				if (this._NameLabelViewModel == null) { this._NameLabelViewModel = new ChNameLabelViewModel(this.ChInfo, false); }
				return this._NameLabelViewModel;
			}
		}

		public GainBoxViewModel GainViewModel { get; private set; }
		public MonoMeterBoxViewModel MeterViewModel { get; private set; }
		public FaderBoxViewModel FaderViewModel { get; private set; }
		public ToneBoxViewModel ToneViewModel { get; private set; }
		public FBSBoxViewModel FBSViewModel { get; private set; }
	}
}
