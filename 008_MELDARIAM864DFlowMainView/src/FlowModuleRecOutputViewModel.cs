using System;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.ATTCtrl;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.FaderCtrl;
using MELDARIA.M864D.MeterCtrl;
using MELDARIA.M864D.PartsCtrl;

namespace MELDARIA.M864D.FlowMainView
{
	/// <summary>
	/// 記録出力モジュール：ATT, Meter, Fader の各BOX
	/// </summary>
	public class FlowModuleRecOutputViewModel : FlowModuleViewModelBase
	{
		private ChNameLabelViewModel _NameLabelViewModel = null;

		public FlowModuleRecOutputViewModel(BoxEntity entBox, Func<ChannelInfo, BoxType, IBoxViewModel> dlgGetSPVBoxViewModel)
			: base(entBox)
		{
			try
			{
				// One delegate call per box type for this channel. A result of another type leaves
				// the property null.
				this.ATTViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.ATT) as ATTBoxViewModel;
				this.MeterViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.METER) as MonoMeterBoxViewModel;
				this.FaderViewModel = dlgGetSPVBoxViewModel(this.ChInfo, BoxType.FADER) as FaderBoxViewModel;
			}
			catch (Exception ex) { LoggingHelper.ErrorLog(ex); throw ex; }
		}

		public ChNameLabelViewModel NameLabelViewModel
		{
			get
			{
				// Created on first read, then the same instance is returned.
				if (this._NameLabelViewModel == null) { this._NameLabelViewModel = new ChNameLabelViewModel(this.ChInfo, false); }
				return this._NameLabelViewModel;
			}
		}

		public ATTBoxViewModel ATTViewModel { get; private set; }
		public MonoMeterBoxViewModel MeterViewModel { get; private set; }
		public FaderBoxViewModel FaderViewModel { get; private set; }
	}
}
