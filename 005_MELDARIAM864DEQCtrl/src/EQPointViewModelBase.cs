/*
 * Positions an EQ point marker on the response graph and turns marker moves back into frequency
 * and gain. CalcRect converts the data object's Freq and Gain to graph coordinates through
 * GraphWndManager, sets X and Y to the marker's top-left corner, and shows the marker only if it
 * fits on the graph. CalcRect runs again whenever the data object raises EQCoefChanged.
 * SetPosRelativeToMainWindow works the other way and writes Freq and Gain back unless a lock
 * applies. Model property changes are re-raised as the derived IsFilterOn, PointVisible and
 * ZOrderIndex properties.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
	public abstract class EQPointViewModelBase : DataViewModelBase
	{
		public EQPointDataObj DataObj { get { return _data as EQPointDataObj; } }
		public FILTERKIND FilterKind { get { return DataObj.FilterKind; } }
		public bool IsFilterOn
		{
			get
			{
				// This is true only when the point is not disabled and its filter is switched on.
				// A change to either source property is re-announced as IsFilterOn.
				if (DataObj.IsDisabled == false && DataObj.IsFilterOn == true)
					return true;
				else
					return false;
			}
		}
		public bool IsActive { get { return DataObj.IsActive; } }
		public int ZOrderIndex
		{
			get
			{
				// The active point gets 99 and every other point gets 0, so when this is bound as
				// a z-index the active point is drawn on top.
				if (IsActive == false)
					return 0;
				return 99;
			}
		}
		private GraphWndManager GraphWndManager { get; set; }

		private double _X;
		public double X
		{
			get { return _X; }
			private set
			{
				_X = value;
				OnPropertyChanged("X");
			}
		}
		private double _Y;
		public double Y
		{
			get { return _Y; }
			private set
			{
				_Y = value;
				OnPropertyChanged("Y");
			}
		}
		public double Diameter { get { return (Radius * 2); } }
		/// <summary>
		/// The default radius of 15 gives a Diameter of 30. Derived classes can override it.
		/// </summary>
		public virtual double Radius { get { return 15; } }

		private Visibility _PointVisible;
		public Visibility PointVisible
		{
			get
			{
				// A Thru filter is always collapsed, whatever visibility CalcRect last stored.
				if (DataObj.FilterKind == FILTERKIND.Thru)
					return Visibility.Collapsed;
				else
					return _PointVisible;
			}
			private set
			{
				_PointVisible = value;
				OnPropertyChanged("PointVisible");
			}
		}

		private EQPointItemViewModel _PointItemViewModel;
		public EQPointItemViewModel PointItemViewModel
		{
			get
			{
				if (_PointItemViewModel == null)
					_PointItemViewModel = new EQPointItemViewModel(DataObj);
				return _PointItemViewModel;
			}
		}

		private ICommand _PointClearCmd;
		public ICommand PointClearCmd
		{
			get
			{
				if (_PointClearCmd == null)
					_PointClearCmd = new DelegateCommand(PointClearCmdExecute);
				return _PointClearCmd;
			}
		}

		public Visibility PointClearContextMenuVisibile
		{
			get
			{
				BOXNO nBoxNo = DataObj.BoxNo;
				// Only the FBS and NOUSE boxes show the clear menu entry. Every other box number,
				// including ARC and PEQ, gets Collapsed.
				if (nBoxNo == BOXNO.BT_FBS || nBoxNo == BOXNO.BT_NOUSE)
					return Visibility.Visible;
				if (nBoxNo == BOXNO.BT_ARC || nBoxNo == BOXNO.BT_PEQ)
					return Visibility.Collapsed;
				return Visibility.Collapsed;
			}
		}

		public EQPointViewModelBase(EQPointDataObj objData, GraphWndManager manGraphWnd)
			: base(objData)
		{
			try
			{
				objData.EQCoefChanged += objData_EQCoefChanged;
				GraphWndManager = manGraphWnd;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            try
            {
			base.DataModel_NotifyPropertyChanged(sender, e);

			if (e.PropertyName == "IsFilterOn" || e.PropertyName == "IsDisabled")
				OnPropertyChanged("IsFilterOn");

			// PointVisible depends on FilterKind, and its notification is raised when FilterType
			// changes.
			if (e.PropertyName == "FilterType")
				OnPropertyChanged("PointVisible");

			if (e.PropertyName == "IsActive")
				OnPropertyChanged("ZOrderIndex");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
		}

		private void objData_EQCoefChanged(object sender, EventArgs e)
		{
            try
            {
			UpdatePointLooks();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
		}

		/// <summary>
		/// Freq/Gainから座標計算を行い、場所・領域を定義する
		/// </summary>
		public void CalcRect()
		{
            // 全てのEQPointをAdorner配下に移動したのでOffsetは0になる
            double dOffset = 0; 

			//Gain/Freqの座標変換
			Point ptPos = GraphWndManager.GetGraphPointRelativeToGraph(DataObj.Freq, DataObj.Gain);

			// グラフ上にあるか確認する
            if ((this.GraphWndManager.IsInRelativeToGraph(ptPos, Radius)))
            {
				//Rect設定
				Rect rtEQPoint = new Rect(ptPos.X - Radius, ptPos.Y - Radius, ptPos.X + Radius, ptPos.Y + Radius);

				// Only Left and Top of the rect are read, so X and Y are the point's centre minus
				// Radius. For example, a centre of (200, 120) with radius 15 gives X = 185 and Y =
				// 105.
				X = rtEQPoint.Left - dOffset;
				Y = rtEQPoint.Top;

				// Hidden is used for off-graph points rather than Collapsed, so a Thru filter
				// stays distinguishable through the PointVisible getter.
				PointVisible = Visibility.Visible;
			}
			else
			{
				// 非表示
				PointVisible = Visibility.Hidden;
            }
		}

		public void UpdatePointLooks()
		{
			CalcRect();
		}

		/// <summary>
		/// 引数の位置にPointを置き、Freq/Gainを計算
		/// </summary>
		/// <param name="ptNew">Mainからの位置</param>
		protected void SetPosRelativeToMainWindow(Point ptNew)
		{
            // 指定された座標 ==> グラフ上の座標に変換
            Point ptTrans = GraphWndManager.GetGraphLocation();
            // X and Y first follow the given main-window point, shifted by the graph's location.
            // CalcRect at the end then recomputes them from the stored Freq and Gain.
            X = ptNew.X - ptTrans.X;
            Y = ptNew.Y - ptTrans.Y;

			double dFreq = 0, dGain = 0;
			// Converts the main-window position into frequency and gain values. Both stay 0 unless
			// the manager fills them in.
			this.GraphWndManager.GetXYPosRelativeToMainWindow(ref dFreq, ref dGain, ptNew);

			bool bIsFreqLock = false;
			bool bIsGainLock = false;

			// Holding left Shift or the global setting locks frequency, and right Shift or its
			// setting locks gain. With both locks on, the data is left unchanged.
			if (Keyboard.IsKeyDown(Key.LeftShift) || EQSettings.GetInstance().IsFreqLock == true)
				bIsFreqLock = true;

			if (Keyboard.IsKeyDown(Key.RightShift) || EQSettings.GetInstance().IsGainLock == true)
				bIsGainLock = true;

			// Lockが設定されている場合は更新しない
			if (bIsFreqLock == false)
				DataObj.Freq = dFreq;

			if (bIsGainLock == false)
				DataObj.Gain = dGain;

			// Recomputing from the stored values snaps the marker back onto any locked axis, so a
			// locked gain keeps the point at its old height.
			CalcRect();
        }

		protected void PointClearCmdExecute()
		{
			DataObj.ClearData();
		}
	}
}
