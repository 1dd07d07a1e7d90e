/*
 * Decides how one EQ point marker looks: whether its path or its filter-number text is shown, and
 * which brushes colour it and fill it. Every value is computed on each read from the wrapped
 * EQPointDataObj. Brushes for the filter families come from resources looked up on the
 * application's main window, and for PEQ the choice depends on the runtime type of the data
 * object. When the data model reports a change to FilterKind, IsFilterOn or IsDisabled, all four
 * derived display properties are announced together so bindings refresh them.
 */
using System;
using System.Windows;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
	/// <summary>
	/// EQ|Cgwant\ViewModel
	/// </summary>
	public class EQPointItemViewModel : DataViewModelBase
	{
		#region --// Contructor //--

		public EQPointItemViewModel(EQPointDataObj objData)
			: base(objData)
		{
		}
 
		#endregion

		#region --// Public Property //--

		public EQPointDataObj EQDataObj
		{
			get { return _data as EQPointDataObj; }
		}

		public FILTERKIND FilterKind
		{
			get { return EQDataObj.FilterKind; }
		}

		public string FilterNoText
		{
			get { return EQStringHelper.GetFilterNoText(EQDataObj); }
		}

        public bool IsActive
        {
            get { return EQDataObj.IsActive; }
        }

		/// <summary>
		/// pX\Ԏs
		/// </summary>
		public bool IsPathVisible
		{
			// As written here, IsPathVisible and IsFilterNoTextVisible are always opposite.
			// BT_NOUSE gives path shown and text hidden. A PEQ point gives path hidden and text
			// shown. Any other kind gives path shown and text hidden.
			get {
				// 2.0.0.0 UHMnJbgZ[_[̓pX\\poX\iQQ@Qӂ̂݁j
                if (EQDataObj.BoxNo == BOXNO.BT_NOUSE)
                {
					return true;
				}
				if (EQDataObj.FilterKind == FILTERKIND.PEQ) return false;
				return true;
			}
		}

		/// <summary>
		/// [pX\Ԏs
		/// </summary>
		public virtual bool IsFilterNoTextVisible
		{
			get {
				// 2.2.0.2 UHMnJbgZ[_[̓pX\\poX\iQQ@Qӂ̂݁j
				if (EQDataObj.BoxNo == BOXNO.BT_NOUSE) {
					return false;
				}

				// CftB^Cvɂꍇpi[\
				if (EQDataObj.FilterKind == FILTERKIND.PEQ) {
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// |C̊ۃxÌ
		/// pEBpEblcLqtBobNɂ͓h蓡I
		/// (PT:AgྀCei~lƂ)
		/// </summary>
		public virtual Brush PointFillColorBrush
		{
			get {
				Brush brushPointColor = PointColorBrush;
				// When the filter is off or the point is disabled, Transparent replaces the kind
				// colour; otherwise this returns the same brush as PointColorBrush.
				if (!EQDataObj.IsFilterOn || EQDataObj.IsDisabled) {
					// 	@\̂ԁ\З̂ݔ\
					brushPointColor = Brushes.Transparent;
				}
				return brushPointColor;
			}
		}
		#endregion

		#region --// Virtual Property //--

		/// <summary>
		/// |CgF̊ۃxsoh
		/// 
		/// Ԕw肳\Ȃׂ̈Ouݒ肷
		/// </summary>
		public virtual Brush PointColorBrush
		{
			get {
				// HPF6, HPF12 and LoAttBst share one resource, and LPF6, LPF12 and HiAttBst share
				// another; any kind not listed falls through to Transparent.
				switch (EQDataObj.FilterKind) {
					case FILTERKIND.HPF6:
					case FILTERKIND.HPF12:
					case FILTERKIND.LoAttBst:
						// FindResource throws if the key is missing and needs
						// Application.Current.MainWindow to exist; the as-cast returns null if the
						// resource is not a Brush.
						return Application.Current.MainWindow.FindResource("Filter_HPF_Brush_Semitransparent") as Brush;
					case FILTERKIND.LPF6:
					case FILTERKIND.LPF12:
					case FILTERKIND.HiAttBst:
						return Application.Current.MainWindow.FindResource("Filter_LPF_Brush_Semitransparent") as Brush;
					case FILTERKIND.PEQ:
						// PEQ points whose data object is an FBSPointDataObj get a separate
						// resource from all other PEQ points.
						if (EQDataObj is FBSPointDataObj) {
							return Application.Current.MainWindow.FindResource("Free_Black_Semitransparent") as Brush;
						} else {
							return Application.Current.MainWindow.FindResource("Filter_PEQ_Brush_Semitransparent") as Brush;
						}
				}
				return Brushes.Transparent;
			}
		}
		#endregion

		#region --// Virtual Function //--

		#region DataModel_NotifyPropertyChanged

		/// <summary>
		/// fӗxC{fPropertyChangedCxg
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try {
				base.DataModel_NotifyPropertyChanged(sender, e);

				// These three inputs feed all four derived properties, so a change to any one of
				// them re-raises all four. Changes to other data properties, such as BoxNo or
				// IsActive, raise nothing extra here.
				if (e.PropertyName == "FilterKind" || 
					e.PropertyName == "IsFilterOn" ||
					e.PropertyName == "IsDisabled") {
					OnPropertyChanged("IsPathVisible");
					OnPropertyChanged("IsFilterNoTextVisible");
					OnPropertyChanged("PointColorBrush");
					OnPropertyChanged("PointFillColorBrush");
				}
			}
			catch (Exception ex) {
				// Failures are logged and not rethrown.
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion

		#endregion
	}
}
