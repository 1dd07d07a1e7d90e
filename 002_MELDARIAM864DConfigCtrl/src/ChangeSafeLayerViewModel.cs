/*
 * Presents one SAFE SET memory row to a view: a memory label, a row background that alternates,
 * and four layer flags that read and write straight through to the wrapped ChangeSafeLayerDataObj.
 * The layer setters raise no change events of their own. After the data object changes elsewhere,
 * call NotifyPropertyChanged to refresh those bindings.
 */
using System.Windows;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
	// SAFE SET用 レイヤー設定Viewのビューモデル
	public class ChangeSafeLayerViewModel : DataViewModelBase
	{
		public ChangeSafeLayerViewModel(ChangeSafeLayerDataObj objData) :
			base(objData)
		{
		}

		public ChangeSafeLayerDataObj DataObj
		{
			get { return (_data as ChangeSafeLayerDataObj); }
		}

		public Brush BackgroundBrush
		{
			get
			{
        // Odd memory numbers get a transparent background and even numbers get the main window's
        // resource brush, so the rows alternate: Memory 3 is transparent and Memory 4 uses the
        // resource.
        if (DataObj.MemoryNo % 2 == 1)
				{
					return Brushes.Transparent;
				}
				else
				{
					return Application.Current.MainWindow.FindResource("2012C_DarkGrayBrush") as Brush;
				}
			}
		}

		public string MemoryNoText
		{
			get { return "Memory " + DataObj.MemoryNo.ToString(); }
		}

		public bool Layer1
		{
			get { return DataObj.Layer1; }
			set { DataObj.Layer1 = value; }
		}

		public bool Layer2
		{
			get { return DataObj.Layer2; }
			set { DataObj.Layer2 = value; }
		}

		public bool Layer3
		{
			get { return DataObj.Layer3; }
			set { DataObj.Layer3 = value; }
		}

		public bool Layer4
		{
			get { return DataObj.Layer4; }
			set { DataObj.Layer4 = value; }
		}

		private bool _IsEnabledCtrl = true;
		public bool IsEnabledCtrl
		{
			get { return _IsEnabledCtrl; }
			set { _IsEnabledCtrl = value; OnPropertyChanged("IsEnabledCtrl"); }
		}

		private bool _IsChangeSafeEnabled;
		public bool IsChangeSafeEnabled
		{
			get { return _IsChangeSafeEnabled; }
			set { _IsChangeSafeEnabled = value; OnPropertyChanged("IsChangeSafeEnabled"); }
		}

		/// <summary>
		/// Notifies only the data-backed and derived properties; the two enable flags already
		/// notify in their own setters.
		/// </summary>
		public void NotifyPropertyChanged()
		{
			OnPropertyChanged("BackgroundBrush");
			OnPropertyChanged("MemoryNoText");
			OnPropertyChanged("Layer1");
			OnPropertyChanged("Layer2");
			OnPropertyChanged("Layer3");
			OnPropertyChanged("Layer4");
		}
	}
}
