/*
 * Line-segment data for drawing. LineDataObj holds two endpoints and raises a change notification
 * for each coordinate that actually changes. AxisLineDataObj is a line anchored at the origin;
 * Recalc places its second endpoint on the Y axis for a vertical line and on the X axis otherwise.
 */
using System;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
	public class LineDataObj : DataModelBase
	{
		public LineDataObj()
		{
		}

		public LineDataObj(double dX1, double dY1, double dX2, double dY2)
		{
			try {

				// ̐
				_dX1 = dX1;
				// The constructor writes the fields directly, so no change notifications are
				// raised for the initial coordinates.
				_dY1 = dY1;
				_dX2 = dX2;
				_dY2 = dY2;
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		#region --// Public Property //--

		/// <summary>
		/// _1X
		/// </summary>
		public double X1
		{
			get { return _dX1; }
			set
			{
				// Exact comparison: assigning the same value raises nothing, while NaN never
				// equals itself, so assigning NaN always notifies.
				if (_dX1 == value) return;

				_dX1 = value;
				OnNotifyPropertyChanged("X1");
			}
		}

		/// <summary>
		/// _1Y
		/// </summary>
		public double Y1
		{
			get { return _dY1; }
			set
			{
				if (_dY1 == value) return;

				_dY1 = value;
				OnNotifyPropertyChanged("Y1");
			}
		}

		/// <summary>
		/// _2X
		/// </summary>
		public double X2
		{
			get { return _dX2; }
			set
			{
				if (_dX2 == value) return;

				_dX2 = value;
				OnNotifyPropertyChanged("X2");
			}
		}

		/// <summary>
		/// _2Y
		/// </summary>
		public double Y2
		{
			get { return _dY2; }
			set
			{
				if (_dY2 == value) return;

				_dY2 = value;
				OnNotifyPropertyChanged("Y2");
			}
		}
		#endregion

		#region --// Private Member //--

		private double _dX1 = 0;
		private double _dY1 = 0;
		private double _dX2 = 0;
		private double _dY2 = 0;
		#endregion
	}

	public class AxisLineDataObj : LineDataObj
	{
		public AxisLineDataObj(bool bVerticalLine, double dLength)
		{
			try {

				// ̐
				X1 = 0;
				// X2 and Y2 stay 0 after construction even though Length is stored; the segment
				// only gets its extent once Recalc is called.
				Y1 = 0;
				IsVerticalLine = bVerticalLine;
				Length = dLength;
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		#region --// Public Property //--

		/// <summary>
		/// ^Ctp
		/// </summary>
		public bool IsVerticalLine { get; private set; }

		/// <summary>
		/// ijLp
		/// </summary>
		public double Length { get; private set; }
		
		#endregion

		#region --// Public Method //--

		/// <summary>
		/// "カưaX̍Čvŝߗpis450[]", "sa900[]"
		/// </summary>
		public void Recalc(double dLength)
		{
			// Length has a private setter and raises no notification, so only the endpoint setters
			// below report the change to bindings. For example Recalc(200) on a vertical line
			// gives (0,0)-(0,200), and on a horizontal line (0,0)-(200,0).
			Length = dLength;
			if (IsVerticalLine) {
				X2 = 0;
				Y2 = Length;
			}
			else {
				X2 = Length;
				Y2 = 0;
			}
		}
		#endregion
	}
}
