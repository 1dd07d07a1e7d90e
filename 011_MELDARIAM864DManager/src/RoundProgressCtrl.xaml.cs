/*
 * Draws a ring of ten ellipses on m_canvas, each fainter than the last, after the XAML is loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Shapes;

namespace MELDARIA.M864D.Manager
{
	/// <summary>
	/// RoundProgressCtrl.xaml の相互作用ロジック
	/// </summary>
	public partial class RoundProgressCtrl : UserControl
	{
		public RoundProgressCtrl()
		{
			InitializeComponent();
			CreateCircleItem();
		}

		private void CreateCircleItem()
		{
			int num = 10;
			double dd = 2 * Math.PI / num;
			double radian = Math.PI;
			double radius = 30;
			double left = 45;
			double top = 45;

			for (int i = 1; i <= num; i++)
			{
				Ellipse cd = new Ellipse();
				// Angles start at pi around the point (45,45) with radius 30. For example, i = 5
				// gives an angle of 2pi, placing that ellipse at left 45 and top 75.
				cd.SetValue(Canvas.LeftProperty, left + (Math.Sin(radian + i * dd) * radius));
				cd.SetValue(Canvas.TopProperty, top + (Math.Cos(radian + i * dd) * radius));
				// Opacity drops by 0.1 per item, from 0.9 for the first ellipse to 0 for the
				// tenth.
				cd.Opacity = 1 - 1d / num * i;
				m_canvas.Children.Add(cd);
			}
		}
	}
}
