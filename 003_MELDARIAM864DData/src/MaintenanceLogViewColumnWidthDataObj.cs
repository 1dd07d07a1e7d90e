/*
 * Holds five column widths for the maintenance log view, each an int property that raises a change
 * notification when set. The parameterless constructor applies defaults of 150, 150, 200, 120 and
 * 150, and the other constructor takes all five values. Both constructors go through the setters,
 * so listeners get one notification per column even during construction.
 */
using System;
using System.Xml.Serialization;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// メンテナンスログViewのカラム幅のデータオブジェクト
	/// </summary>
	public class MaintenanceLogViewColumnWidthDataObj : DataModelBase
	{
		#region フィールド

		// とりあえず５つ
		private int _WidthA;
		private int _WidthB;
		private int _WidthC;
		private int _WidthD;
		private int _WidthE;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MaintenanceLogViewColumnWidthDataObj() {
			try {
				this.WidthA = 150;
				this.WidthB = 150;
				this.WidthC = 200;
				this.WidthD = 120;
				this.WidthE = 150;
			} catch (Exception e) {
				LoggingHelper.ErrorLog(e);
				throw e;
			}
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="nWidthA">カラム幅情報(Widthプロパティの1列目)</param>
		/// <param name="nWidthB">カラム幅情報(Widthプロパティの2列目)</param>
		/// <param name="nWidthC">カラム幅情報(Widthプロパティの3列目)</param>
		/// <param name="nWidthD">カラム幅情報(Widthプロパティの4列目)</param>
		/// <param name="nWidthE">カラム幅情報(Widthプロパティの5列目)</param>
		public MaintenanceLogViewColumnWidthDataObj(int nWidthA, int nWidthB, int nWidthC, int nWidthD, int nWidthE) {
			try {
				// Values are stored as given with no range check, so zero or negative widths are
				// accepted.
				this.WidthA = nWidthA;
				this.WidthB = nWidthB;
				this.WidthC = nWidthC;
				this.WidthD = nWidthD;
				this.WidthE = nWidthE;
			} catch (Exception e) {
				LoggingHelper.ErrorLog(e);
				throw e;
			}
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// カラムの幅
		/// </summary>
		public int WidthA {
			get { return _WidthA; }
			set {
				// The value is stored before the notification, so listeners that read WidthA see
				// the new width; the other four widths follow the same pattern.
				_WidthA = value;
				this.OnNotifyPropertyChanged("WidthA");
			}
		}

		/// <summary>
		/// カラムの幅
		/// </summary>
		public int WidthB {
			get { return _WidthB; }
			set {
				_WidthB = value;
				this.OnNotifyPropertyChanged("WidthB");
			}
		}

		/// <summary>
		/// カラムの幅
		/// </summary>
		public int WidthC {
			get { return _WidthC; }
			set {
				_WidthC = value;
				this.OnNotifyPropertyChanged("WidthC");
			}
		}

		/// <summary>
		/// カラムの幅
		/// </summary>
		public int WidthD {
			get { return _WidthD; }
			set {
				_WidthD = value;
				this.OnNotifyPropertyChanged("WidthD");
			}
		}

		/// <summary>
		/// カラムの幅
		/// </summary>
		public int WidthE {
			get { return _WidthE; }
			set {
				_WidthE = value;
				this.OnNotifyPropertyChanged("WidthE");
			}
		}

		#endregion
	}
}
