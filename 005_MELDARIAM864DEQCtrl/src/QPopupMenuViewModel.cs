/*
 * Backs the popup menu used to pick the Q setting of one EQ point. Three fixed 96-entry lists are
 * kept, and ItemViewModels picks one of them by the global QDispMode. It does this only for PEQ
 * points and otherwise yields null, leaving the menu without items. The constructor attaches one
 * shared select command to every item of the list chosen at that moment and checks the item whose
 * Index equals the point's QIndex. When the data model reports a QIndex change, the header text
 * and check marks are refreshed; SetIndex writes a new index back to the data object.
 */
using System;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
	/// <summary>
	/// Implements IPopupMenuViewModel; the select command is constructed with this instance as its
	/// argument.
	/// </summary>
	public class QPopupMenuViewModel : DataViewModelBase, IPopupMenuViewModel
	{
		#region --// Contructor //--

		public QPopupMenuViewModel(EQPointDataObj objData)
			: base(objData)
		{
			try {
				// ItemViewModels returns null for non-PEQ points or an unmatched display mode, and
				// the constructor then ends without wiring commands or setting checks.
				if (ItemViewModels == null) return;
				foreach (QMenuItemViewModel vm in ItemViewModels) {
					// Only items of the list returned at this moment get the command, and all of
					// them share the single lazily created instance from QMenuSelectCmd.
					vm.MenuCommand = QMenuSelectCmd;
				}
				// Sets the initial check state so the item matching the current QIndex is marked
				// before anything binds to the list.
				RefreshCheck();
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				// Failures are logged and rethrown, so the caller never receives a partly wired
				// menu.
				throw ex;
			}
		}

		#endregion
 
		#region --// Public Property //--

		/// <summary>
		/// EQxϐCX^X
		/// </summary>
		public EQPointDataObj EQDataObj
		{
			// Null when the wrapped data is not an EQPointDataObj.
			get { return _data as EQPointDataObj; }
		}

		/// <summary>
		/// w overboxipbgɕ\QŃƁj
		/// </summary>
		public string HeaderText
		{
			// Makes the same formatter call as QText in EQPointInfoViewModelBase, so the header
			// and that text agree for the same point.
			get { return EQStringHelper.GetQText(EQDataObj); }
		}

		#region FineQMenuList 2.3.0.0 add & fixed

		/// <summary>
		/// Shown when QDispMode is QValueDecimal. Each item's second argument equals its position,
		/// 0 to 95. RefreshCheck compares that Index with QIndex, so reordering or inserting
		/// entries changes which text a stored QIndex selects. The texts rise steadily from the
		/// first entry to the last.
		/// </summary>
		private ObservableCollection<QMenuItemViewModel> _FineQMenuList = new ObservableCollection<QMenuItemViewModel>()
		{
			new QMenuItemViewModel("0.267",0)   ,
			new QMenuItemViewModel("0.276",1)   ,
			new QMenuItemViewModel("0.285",2)   ,
			new QMenuItemViewModel("0.295",3)   ,
			new QMenuItemViewModel("0.305",4)   ,
			new QMenuItemViewModel("0.315",5)   ,
			new QMenuItemViewModel("0.326",6)   ,
			new QMenuItemViewModel("0.338",7)   ,
			new QMenuItemViewModel("0.350",8)   ,
			new QMenuItemViewModel("0.362",9)   ,
			new QMenuItemViewModel("0.376",10)   ,
			new QMenuItemViewModel("0.389",11)  ,
			new QMenuItemViewModel("0.404",12)  ,
			new QMenuItemViewModel("0.419",13)  ,
			new QMenuItemViewModel("0.436",14)  ,
			new QMenuItemViewModel("0.453",15)  ,
			new QMenuItemViewModel("0.471",16)  ,
			new QMenuItemViewModel("0.490",17)  ,
			new QMenuItemViewModel("0.511",18)  ,
			new QMenuItemViewModel("0.532",19)  ,
			new QMenuItemViewModel("0.556",20)  ,
			new QMenuItemViewModel("0.581",21)  ,
			new QMenuItemViewModel("0.607",22)  ,
			new QMenuItemViewModel("0.636",23)  ,
			new QMenuItemViewModel("0.667",24)  ,
			new QMenuItemViewModel("0.683",25)  ,
			new QMenuItemViewModel("0.700",26)  ,
			new QMenuItemViewModel("0.718",27)  ,
			new QMenuItemViewModel("0.736",28)  ,
			new QMenuItemViewModel("0.756",29)  ,
			new QMenuItemViewModel("0.776",30)  ,
			new QMenuItemViewModel("0.797",31)  ,
			new QMenuItemViewModel("0.819",32)  ,
			new QMenuItemViewModel("0.843",33)  ,
			new QMenuItemViewModel("0.867",34)  ,
			new QMenuItemViewModel("0.893",35)  ,
			new QMenuItemViewModel("0.920",36)  ,
			new QMenuItemViewModel("0.948",37)  ,
			new QMenuItemViewModel("0.979",38)  ,
			new QMenuItemViewModel("1.011",39)  ,
			new QMenuItemViewModel("1.044",40)  ,
			new QMenuItemViewModel("1.080",41)  ,
			new QMenuItemViewModel("1.119",42)  ,
			new QMenuItemViewModel("1.160",43)  ,
			new QMenuItemViewModel("1.204",44)  ,
			new QMenuItemViewModel("1.250",45)  ,
			new QMenuItemViewModel("1.301",46)  ,
			new QMenuItemViewModel("1.355",47)  ,
			new QMenuItemViewModel("1.414",48)  ,
			new QMenuItemViewModel("1.445",49)  ,
			new QMenuItemViewModel("1.478",50)  ,
			new QMenuItemViewModel("1.512",51)  ,
			new QMenuItemViewModel("1.548",52)  ,
			new QMenuItemViewModel("1.585",53)  ,
			new QMenuItemViewModel("1.624",54)  ,
			new QMenuItemViewModel("1.665",55)  ,
			new QMenuItemViewModel("1.707",56)  ,
			new QMenuItemViewModel("1.752",57)  ,
			new QMenuItemViewModel("1.800",58)  ,
			new QMenuItemViewModel("1.850",59)  ,
			new QMenuItemViewModel("1.902",60)  ,
			new QMenuItemViewModel("1.958",61)  ,
			new QMenuItemViewModel("2.016",62)  ,
			new QMenuItemViewModel("2.079",63)  ,
			new QMenuItemViewModel("2.145",64)  ,
			new QMenuItemViewModel("2.215",65)  ,
			new QMenuItemViewModel("2.290",66)  ,
			new QMenuItemViewModel("2.371",67)  ,
			new QMenuItemViewModel("2.456",68)  ,
			new QMenuItemViewModel("2.549",69)  ,
			new QMenuItemViewModel("2.648",70)  ,
			new QMenuItemViewModel("2.755",71)  ,
			new QMenuItemViewModel("2.871",72)  ,
			new QMenuItemViewModel("2.997",73)  ,
			new QMenuItemViewModel("3.134",74)  ,
			new QMenuItemViewModel("3.285",75)  ,
			new QMenuItemViewModel("3.450",76)  ,
			new QMenuItemViewModel("3.633",77)  ,
			new QMenuItemViewModel("3.836",78)  ,
			new QMenuItemViewModel("4.063",79)  ,
			new QMenuItemViewModel("4.318",80)  ,
			new QMenuItemViewModel("4.608",81)  ,
			new QMenuItemViewModel("4.938",82)  ,
			new QMenuItemViewModel("5.319",83)  ,
			new QMenuItemViewModel("5.764",84)  ,
			new QMenuItemViewModel("6.289",85)  ,
			new QMenuItemViewModel("6.919",86)  ,
			new QMenuItemViewModel("7.689",87)  ,
			new QMenuItemViewModel("8.651",88)  ,
			new QMenuItemViewModel("9.889",89)  ,
			new QMenuItemViewModel("11.538",90) ,
			new QMenuItemViewModel("13.847",91) ,
			new QMenuItemViewModel("17.310",92) ,
			new QMenuItemViewModel("23.081",93) ,
			new QMenuItemViewModel("34.623",94) ,
			new QMenuItemViewModel("69.249",95) ,
		};

		#endregion

		#region FineOctBandMenuList 2.3.0.0 add

		/// <summary>
		/// Shown when QDispMode is OctBandFraction. It uses the same 96 indices as the other lists,
		/// with texts written as fractions that fall from 4 at index 0 to 1/48 at index 95.
		/// </summary>
		private ObservableCollection<QMenuItemViewModel> _FineOctBandMenuList = new ObservableCollection<QMenuItemViewModel>()
		{
			new QMenuItemViewModel("4",0)            ,
			new QMenuItemViewModel("47/12",1)        , 
			new QMenuItemViewModel("23/6",2)         , 
			new QMenuItemViewModel("15/4",3)         , 
			new QMenuItemViewModel("11/3",4)         , 
			new QMenuItemViewModel("43/12",5)        , 
			new QMenuItemViewModel("7/2",6)          , 
			new QMenuItemViewModel("41/12",7)        , 
			new QMenuItemViewModel("10/3",8)         , 
			new QMenuItemViewModel("13/4",9)         , 
			new QMenuItemViewModel("19/6",10)         , 
			new QMenuItemViewModel("37/12",11)       , 
			new QMenuItemViewModel("3",12)           , 
			new QMenuItemViewModel("35/12",13)       , 
			new QMenuItemViewModel("17/6",14)        , 
			new QMenuItemViewModel("11/4",15)        , 
			new QMenuItemViewModel("8/3",16)         , 
			new QMenuItemViewModel("31/12",17)       , 
			new QMenuItemViewModel("5/2",18)         , 
			new QMenuItemViewModel("29/12",19)       , 
			new QMenuItemViewModel("7/3",20)         , 
			new QMenuItemViewModel("9/4",21)         , 
			new QMenuItemViewModel("13/6",22)         , 
			new QMenuItemViewModel("25/12",23)       , 
			new QMenuItemViewModel("2",24)           , 
			new QMenuItemViewModel("47/24",25)       , 
			new QMenuItemViewModel("23/12",26)       , 
			new QMenuItemViewModel("15/8",27)        , 
			new QMenuItemViewModel("11/6",28)        , 
			new QMenuItemViewModel("43/24",29)       , 
			new QMenuItemViewModel("7/4",30)         , 
			new QMenuItemViewModel("41/24",31)       , 
			new QMenuItemViewModel("5/3",32)         , 
			new QMenuItemViewModel("13/8",33)         , 
			new QMenuItemViewModel("19/12",34)       , 
			new QMenuItemViewModel("37/24",35)       , 
			new QMenuItemViewModel("3/2",36)         , 
			new QMenuItemViewModel("35/24",37)       , 
			new QMenuItemViewModel("17/12",38)       , 
			new QMenuItemViewModel("11/8",39)        , 
			new QMenuItemViewModel("4/3",40)         , 
			new QMenuItemViewModel("31/24",41)       , 
			new QMenuItemViewModel("5/4",42)         , 
			new QMenuItemViewModel("29/24",43)       , 
			new QMenuItemViewModel("7/6",44)         , 
			new QMenuItemViewModel("9/8",45)         , 
			new QMenuItemViewModel("13/12",46)       , 
			new QMenuItemViewModel("25/24",47)       , 
			new QMenuItemViewModel("1",48)           , 
			new QMenuItemViewModel("47/48",49)       , 
			new QMenuItemViewModel("23/24",50)       , 
			new QMenuItemViewModel("15/16",51)       , 
			new QMenuItemViewModel("11/12",52)       , 
			new QMenuItemViewModel("43/48",53)       , 
			new QMenuItemViewModel("7/8",54)         , 
			new QMenuItemViewModel("41/48",55)       , 
			new QMenuItemViewModel("5/6",56)         , 
			new QMenuItemViewModel("13/16",57)         , 
			new QMenuItemViewModel("19/24",58)       , 
			new QMenuItemViewModel("37/48",59)       , 
			new QMenuItemViewModel("3/4",60)         , 
			new QMenuItemViewModel("35/48",61)       , 
			new QMenuItemViewModel("17/24",62)       , 
			new QMenuItemViewModel("11/16",63)       , 
			new QMenuItemViewModel("2/3",64)         , 
			new QMenuItemViewModel("31/48",65)       , 
			new QMenuItemViewModel("5/8",66)         , 
			new QMenuItemViewModel("29/48",67)       , 
			new QMenuItemViewModel("7/12",68)        , 
			new QMenuItemViewModel("9/16",69)        , 
			new QMenuItemViewModel("13/24",70)       , 
			new QMenuItemViewModel("25/48",71)       , 
			new QMenuItemViewModel("1/2",72)         , 
			new QMenuItemViewModel("23/48",73)       , 
			new QMenuItemViewModel("11/24",74)       , 
			new QMenuItemViewModel("7/16",75)        , 
			new QMenuItemViewModel("10/24",76)       , 
			new QMenuItemViewModel("19/48",77)       , 
			new QMenuItemViewModel("3/8",78)         , 
			new QMenuItemViewModel("17/48",79)       , 
			new QMenuItemViewModel("1/3",80)         , 
			new QMenuItemViewModel("5/16",81)        , 
			new QMenuItemViewModel("7/24",82)        , 
			new QMenuItemViewModel("13/48",83)       , 
			new QMenuItemViewModel("1/4",84)         , 
			new QMenuItemViewModel("11/48",85)       , 
			new QMenuItemViewModel("5/24",86)        , 
			new QMenuItemViewModel("3/16",87)        , 
			new QMenuItemViewModel("1/6",88)         , 
			new QMenuItemViewModel("7/48",89)        , 
			new QMenuItemViewModel("1/8",90)         , 
			new QMenuItemViewModel("5/48",91)        , 
			new QMenuItemViewModel("1/12",92)        , 
			new QMenuItemViewModel("1/16",93)        , 
			new QMenuItemViewModel("1/24",94)        , 
			new QMenuItemViewModel("1/48",95)        , 
		};

		#endregion

		#region FineOctBand2MenuList 2.3.0.0 add

		/// <summary>
		/// Shown when QDispMode is OctBandDecimal. At each index the text is the fraction from
		/// _FineOctBandMenuList written to three decimals. For example, index 1 is 47/12 there and
		/// 3.917 here, and index 48 is 1 there and 1.000 here. Switching between these two modes
		/// therefore keeps the same QIndex pointing at the same value.
		/// </summary>
		private ObservableCollection<QMenuItemViewModel> _FineOctBand2MenuList = new ObservableCollection<QMenuItemViewModel>()
		{
			new QMenuItemViewModel("4.000",0)   ,
			new QMenuItemViewModel("3.917",1)   , 
			new QMenuItemViewModel("3.833",2)   , 
			new QMenuItemViewModel("3.750",3)   , 
			new QMenuItemViewModel("3.667",4)   , 
			new QMenuItemViewModel("3.583",5)   , 
			new QMenuItemViewModel("3.500",6)   , 
			new QMenuItemViewModel("3.417",7)   , 
			new QMenuItemViewModel("3.333",8)   , 
			new QMenuItemViewModel("3.250",9)   , 
			new QMenuItemViewModel("3.167",10)   , 
			new QMenuItemViewModel("3.083",11)   , 
			new QMenuItemViewModel("3.000",12)   , 
			new QMenuItemViewModel("2.917",13)   , 
			new QMenuItemViewModel("2.833",14)   , 
			new QMenuItemViewModel("2.750",15)   , 
			new QMenuItemViewModel("2.667",16)   , 
			new QMenuItemViewModel("2.583",17)   , 
			new QMenuItemViewModel("2.500",18)   , 
			new QMenuItemViewModel("2.417",19)   , 
			new QMenuItemViewModel("2.333",20)   , 
			new QMenuItemViewModel("2.250",21)   , 
			new QMenuItemViewModel("2.167",22)   , 
			new QMenuItemViewModel("2.083",23)   , 
			new QMenuItemViewModel("2.000",24)   , 
			new QMenuItemViewModel("1.958",25)   , 
			new QMenuItemViewModel("1.917",26)   , 
			new QMenuItemViewModel("1.875",27)   , 
			new QMenuItemViewModel("1.833",28)   , 
			new QMenuItemViewModel("1.792",29)   , 
			new QMenuItemViewModel("1.750",30)   , 
			new QMenuItemViewModel("1.708",31)   , 
			new QMenuItemViewModel("1.667",32)   , 
			new QMenuItemViewModel("1.625",33)   , 
			new QMenuItemViewModel("1.583",34)   , 
			new QMenuItemViewModel("1.542",35)   , 
			new QMenuItemViewModel("1.500",36)   , 
			new QMenuItemViewModel("1.458",37)   , 
			new QMenuItemViewModel("1.417",38)   , 
			new QMenuItemViewModel("1.375",39)   , 
			new QMenuItemViewModel("1.333",40)   , 
			new QMenuItemViewModel("1.292",41)   , 
			new QMenuItemViewModel("1.250",42)   , 
			new QMenuItemViewModel("1.208",43)   , 
			new QMenuItemViewModel("1.167",44)   , 
			new QMenuItemViewModel("1.125",45)   , 
			new QMenuItemViewModel("1.083",46)   , 
			new QMenuItemViewModel("1.042",47)   , 
			new QMenuItemViewModel("1.000",48)   , 
			new QMenuItemViewModel("0.979",49)   , 
			new QMenuItemViewModel("0.958",50)   , 
			new QMenuItemViewModel("0.938",51)   , 
			new QMenuItemViewModel("0.917",52)   , 
			new QMenuItemViewModel("0.896",53)   , 
			new QMenuItemViewModel("0.875",54)   , 
			new QMenuItemViewModel("0.854",55)   , 
			new QMenuItemViewModel("0.833",56)   , 
			new QMenuItemViewModel("0.813",57)   , 
			new QMenuItemViewModel("0.792",58)   , 
			new QMenuItemViewModel("0.771",59)   , 
			new QMenuItemViewModel("0.750",60)   , 
			new QMenuItemViewModel("0.729",61)   , 
			new QMenuItemViewModel("0.708",62)   , 
			new QMenuItemViewModel("0.688",63)   , 
			new QMenuItemViewModel("0.667",64)   , 
			new QMenuItemViewModel("0.646",65)   , 
			new QMenuItemViewModel("0.625",66)   , 
			new QMenuItemViewModel("0.604",67)   , 
			new QMenuItemViewModel("0.583",68)   , 
			new QMenuItemViewModel("0.563",69)   , 
			new QMenuItemViewModel("0.542",70)   , 
			new QMenuItemViewModel("0.521",71)   , 
			new QMenuItemViewModel("0.500",72)   , 
			new QMenuItemViewModel("0.479",73)   , 
			new QMenuItemViewModel("0.458",74)   , 
			new QMenuItemViewModel("0.438",75)   , 
			new QMenuItemViewModel("0.417",76)   , 
			new QMenuItemViewModel("0.396",77)   , 
			new QMenuItemViewModel("0.375",78)   , 
			new QMenuItemViewModel("0.354",79)   , 
			new QMenuItemViewModel("0.333",80)   , 
			new QMenuItemViewModel("0.313",81)   , 
			new QMenuItemViewModel("0.292",82)   , 
			new QMenuItemViewModel("0.271",83)   , 
			new QMenuItemViewModel("0.250",84)   , 
			new QMenuItemViewModel("0.229",85)   , 
			new QMenuItemViewModel("0.208",86)   , 
			new QMenuItemViewModel("0.188",87)   , 
			new QMenuItemViewModel("0.167",88)   , 
			new QMenuItemViewModel("0.146",89)   , 
			new QMenuItemViewModel("0.125",90)   , 
			new QMenuItemViewModel("0.104",91)   , 
			new QMenuItemViewModel("0.083",92)   , 
			new QMenuItemViewModel("0.063",93)   , 
			new QMenuItemViewModel("0.042",94)   , 
			new QMenuItemViewModel("0.021",95)   , 
		};

		#endregion

		/// <summary>
		/// Evaluated on every read, not cached, so the returned list follows the current QDispMode.
		/// The MenuCommand wiring done in the constructor stays on the list chosen at that time. No
		/// change notification is raised for this property in this class.
		/// </summary>
		public ObservableCollection<QMenuItemViewModel> ItemViewModels
		{
			get {
				// Only PEQ points get a menu list; every other filter kind falls through to null.
				if (EQDataObj.FilterKind == FILTERKIND.PEQ) {
					// QDispMode comes from the shared EQSettings singleton, so every point uses
					// the same display mode.
					switch (EQSettings.GetInstance().QDispMode)
					{
						case QDispMode.QValueDecimal:
							return _FineQMenuList;
						case QDispMode.OctBandFraction:
							return _FineOctBandMenuList;
						case QDispMode.OctBandDecimal:
							return _FineOctBand2MenuList;
					}
				}
				// Reached for non-PEQ kinds and for any QDispMode value not matched above; the
				// constructor and RefreshCheck both test for null before iterating.
				return null;
			}
		}
		
		#region QMenuSelectCmd

		private ICommand _QMenuSelectCommand;

		public ICommand QMenuSelectCmd
		{
			get
			{
				// Created once on first read, so every menu item refers to the same command
				// object.
				if (this._QMenuSelectCommand == null) {
					this._QMenuSelectCommand = new PopupMenuSelectCommand(this);
				}
				return this._QMenuSelectCommand;
			}
		}

		#endregion

		#endregion

		#region --// Event Handller //--

		#region DataModel_NotifyPropertyChanged

		/// <summary>
		/// fӗxC{fPropertyChangedCxg
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try {
				// The base handler runs before the Q-specific refresh below.
				base.DataModel_NotifyPropertyChanged(sender, e);

				// CfbNX̕ω
				if (e.PropertyName == "QIndex") {
					// A QIndex change from any source, including SetIndex if the data object
					// reports it, updates the header text and moves the check mark.
					OnPropertyChanged("HeaderText");
					RefreshCheck();
				}
			}
			catch (Exception ex) {
				// Logged and swallowed so the data model's notification is not interrupted.
				LoggingHelper.ErrorLog(ex);
			}
		}

		#endregion

		#endregion

		#region --// Publlc Function //--

		/// <summary>
		/// Index̐ݒ
		/// </summary>
		/// <param name="nIndex"></param>
		public void SetIndex(int nIndex)
		{
			// Writes the chosen index straight to the data object with no range check. An index
			// outside 0 to 95 leaves no item checked after RefreshCheck.
			EQDataObj.QIndex = nIndex;
		}

		public bool CanSelectMenu()
		{
			// True only when a data object exists, editing is enabled for it, and
			// EQDataConst.IsSelectableQ accepts its filter kind; any failed check returns false.
			if (EQDataObj != null) {
				if (EQDataObj.IsEnableEdit == true) {
					if (EQDataConst.IsSelectableQ(EQDataObj.FilterKind) == true) {
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region --// Private Function //--

		/// <summary>
		/// `FbN̍XV
		/// </summary>
		private void RefreshCheck()
		{
			// Returns early when no list is available. Otherwise exactly one item is checked when
			// QIndex lies in 0 to 95, and none otherwise. With QIndex 48, for example, the item at
			// position 48 of the current list is checked and all 95 others are cleared.
			if (ItemViewModels == null) return;
			foreach (QMenuItemViewModel vm in ItemViewModels) {
				if (vm.Index == EQDataObj.QIndex) {
					vm.IsChecked = true;
				}
				else {
					vm.IsChecked = false;
				}
			}
		}
		#endregion
	}
}
