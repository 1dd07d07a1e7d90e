/*
 * Top-level view model for the gain window of one channel. It names the window after the channel
 * number and owns a lazily created GainPanelViewModel over the same data object. It releases that
 * panel on dispose and exposes the base BoxEntity through ISubViewModel.
 */
using System;
using System.Windows;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.GainCtrl
{
	/// <summary>
    /// GainCtrl 
    /// メインとサブで使いまわす時に使う。サブにしかないものはGainSubViewModelにおく
    /// </summary>
	public class GainContentsViewModel : SPViewModelBase, IContentsViewModel, ISubViewModel
	{
		#region private変数
		/// <summary>GainPanelのViewModel</summary>
		private GainPanelViewModel _PanelViewModel;
		#endregion

		public GainContentsViewModel(GainDataObj objData)
			: base(objData)
		{
		}

		#region IDisposable 実装
		protected override void OnDispose(bool bDisposing)
		{
			// The panel is released only on an explicit dispose that has not already run; the base
			// cleanup runs in every case.
			if (!_IsDisposed)
			{
				if (bDisposing)
				{
					if (_PanelViewModel != null)
					{
						PanelViewModel.Dispose();
						_PanelViewModel = null;
					}
				}
			}
			base.OnDispose(bDisposing);
		}
		#endregion
		/// <summary>
		/// BoxControlから参照して、ウィンドウ名を取得する
		/// </summary>
		public override string ViewName
		{
			get { return "GAIN " + BoxEntity.ChInfo.ChNo.ToString(); }
		}
		/// <summary>
		/// Panelプロパティ
		/// </summary>
		public GainPanelViewModel PanelViewModel
		{
			get
			{
				// Created on first read; once disposal has cleared the field, a later read would
				// build a new panel.
				if (_PanelViewModel == null)
					_PanelViewModel = new GainPanelViewModel(_data as GainDataObj);
				return _PanelViewModel;
			}
		}

		BoxEntity ISubViewModel.BoxEntity
		{
			get { return base.BoxEntity; }
		}
	}
}
