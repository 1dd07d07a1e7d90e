/*
 * A Slider preset for the LCF frequency: horizontal, ranging 0 to 240 and snapping to whole steps.
 * Its Value is bound two-way to LCFFREQ on whatever DataContext it receives. The small and large
 * step commands are overridden to move by 1 and 5 from the current value, and jumps to either end
 * do nothing.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.GainCtrl
{
	/// <summary>
	/// Sliderのプロパティをセットしたクラス
	/// </summary>
	public class LCFFreqSlider : Slider
	{
		public LCFFreqSlider()
			: base()
		{
			Maximum = 240;//maxは240
			Minimum = 0;//minは0
			IsSnapToTickEnabled = true;//値は目盛にスナップする
			TickFrequency = 1;//1表示
			Orientation = Orientation.Horizontal;//横スライド
			VerticalAlignment = VerticalAlignment.Center;//縦中央

			// The binding is made in the handler, because its Source is the DataContext object
			// itself and must be replaced whenever that changes.
			DataContextChanged += M864DSlider_DataContextChanged;
		}

		private void M864DSlider_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			try {
				// Each DataContext change replaces the previous Value binding with one sourced on
				// the new context.
				Binding valueBinding = new Binding("LCFFREQ");
				valueBinding.Mode = BindingMode.TwoWay;
				valueBinding.Source = DataContext;
				BindingOperations.SetBinding(this,
					RangeBase.ValueProperty, valueBinding);
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		#region Private Method
		/// <summary>
		/// ValueプロパティをnStepの値だけ増減させるメソッド
		/// </summary>
		/// <param name="nStep">値</param>
		private void ChangeSliderValue(int nStep)
		{
			// The Slider keeps Value within 0 to 240, so a large step of 5 from 238 ends at 240,
			// and with snapping on, the result lands on a whole tick.
			Value += nStep;
		}
		#endregion

		#region Override

		/// <summary>
		/// Form時の値から+5パルス加算するメソッド
		/// </summary>
		protected override void OnIncreaseLarge()
		{
			ChangeSliderValue(5);
		}

		/// <summary>
		/// Form時の値から-5パルス減算するメソッド
		/// </summary>
		protected override void OnDecreaseLarge()
		{
			ChangeSliderValue(-5);
		}

		/// <summary>
		/// Form時の値から+1パルス加算するメソッド
		/// </summary>
		protected override void OnIncreaseSmall()
		{
			ChangeSliderValue(1);
		}

		/// <summary>
		/// Form時の値から-1パルス減算するメソッド
		/// </summary>
		protected override void OnDecreaseSmall()
		{
			ChangeSliderValue(-1);
		}

		/// <summary>
		/// 最大値への移動は行わない
		/// </summary>
		protected override void OnMaximizeValue()
		{
		}

		/// <summary>
		/// 最小値への移動は行わない
		/// </summary>
		protected override void OnMinimizeValue()
		{
		}
		#endregion
	}
}
