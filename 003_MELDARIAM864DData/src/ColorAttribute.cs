/*
 * Maps UI states, indexes and kinds to WPF brushes for display. A static constructor runs once, on
 * first use of any member, and fills every table from resources on the application's main window,
 * or with fixed brushes. The getters then only look values up. Lookups keyed by bool index
 * directly, because both keys are always filled. Lookups keyed by int or enum check ContainsKey
 * first and fall back to Brushes.Transparent. Every caller gets the same Brush instance for a
 * given key.
 */
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Data
{
	/// <summary>
    /// カラー属性クラス
	/// </summary>
	public class ColorAttribute
	{
		/// <summary>
		/// The private constructor stops instances from being made, so all access goes through the
		/// static members.
		/// </summary>
		private ColorAttribute() {}

		// ON OFF判定ブラシ定義
		private static Dictionary<bool, Brush> _tblOnOffBrush = 
				                new Dictionary<bool, Brush>();

		// LED色定義
		private static Dictionary<LEDState, Brush> _tblLEDStateBrush = 
				                new Dictionary<LEDState, Brush>();

		// 　CH色定義
		private static Dictionary<int, Brush> _tblChannelBrush = 
				                new Dictionary<int, Brush>();

        // 　組み合わせ色定義
		private static Dictionary<int, Brush> _tblOrderBrush =  
				                new Dictionary<int, Brush>();

		// 　グループ色定義
		private static Dictionary<int, Brush> _tblGroupBrush =  
				                new Dictionary<int, Brush>();

		// 　チェンジセーフホールドレイヤー定義
		private static Dictionary<ChangeSafeLayer, Brush> _tblChangeSafeLayerBrush =  
				                new Dictionary<ChangeSafeLayer, Brush>();

		// 　接点入出力判定定義
		private static Dictionary<bool, Brush> _tblContactInOutBrush =  
				                new Dictionary<bool, Brush>();

		// 　状態定義
		private static Dictionary<bool, Brush> _tblStatusOnOffBrush =  
				                new Dictionary<bool, Brush>();

		// ch種別定義
		private static Dictionary<ChKind, Brush> _tblChKindBrush =  
				                new Dictionary<ChKind, Brush>();

		// フェーダー種別定義
		private static Dictionary<FaderKind, Brush> _tblFaderKindBrush =
				                new Dictionary<FaderKind, Brush>();

		// BOX通常状態色
		private static Brush _BoxNormalBrush;

		// オペレーションモジュール背景色
		private static Brush _OperationModuleBrush;

		// オペレーションモジュールにて、フレックスモジュール選択中/通過中背景色
		private static Brush _FlowModuleActiveBrush;

		/// <summary>
		/// Initialize Method
		/// </summary>
		static ColorAttribute()
		{
			// Application.Current.MainWindow must already be set when any member is first touched.
			// FindResource throws if a key is not found. If the static constructor throws, every
			// later use of the class fails with a TypeInitializationException.
			Window winMain = Application.Current.MainWindow;

			// on/off
			_tblOnOffBrush[true]        = winMain.FindResource("Free_Orange") as Brush;
			// A resource that exists but is not a Brush becomes null through the as cast, and
			// callers receive that null.
			_tblOnOffBrush[false]       = winMain.FindResource("Free_Blue") as Brush;

			// ledState
			_tblLEDStateBrush[LEDState.OFF]        = Brushes.Black;
			// Only LEDState.OFF uses a fixed brush instead of a resource, so OFF still resolves to
			// black if the theme lacks a key.
			_tblLEDStateBrush[LEDState.EnableON]   = winMain.FindResource("Free_Orange") as Brush;
			_tblLEDStateBrush[LEDState.DisableON]  = winMain.FindResource("Free_Gray") as Brush;

            // 組み合わせ
			_tblOrderBrush[0]  = winMain.FindResource("RedGradient") as Brush;
			// The order keys run from 0 to 11 with no gaps. GetOrderColorAttribute uses Count (12)
			// as its modulus, so any gap or extra key would shift the colour cycle.
			_tblOrderBrush[1]  = winMain.FindResource("OrangeGradient") as Brush;
			_tblOrderBrush[2]  = winMain.FindResource("GoldGradient") as Brush;
			_tblOrderBrush[3]  = winMain.FindResource("YellowGradient") as Brush;
			_tblOrderBrush[4]  = winMain.FindResource("YellowGreenGradient") as Brush;
			_tblOrderBrush[5]  = winMain.FindResource("GreenGradient") as Brush;
			_tblOrderBrush[6]  = winMain.FindResource("DeepGreenGradient") as Brush;
			_tblOrderBrush[7]  = winMain.FindResource("SkyBlueGradient") as Brush;
			_tblOrderBrush[8]  = winMain.FindResource("BlueGradient") as Brush;
			_tblOrderBrush[9]  = winMain.FindResource("DeepBlueGradient") as Brush;
			_tblOrderBrush[10] = winMain.FindResource("PurpleGradient") as Brush;
			_tblOrderBrush[11] = winMain.FindResource("GrayGradient") as Brush;

			// CH
			_tblChannelBrush[0]  = winMain.FindResource("RedGradient") as Brush;
			// Only channels 0 to 7 are filled, and the list skips some gradients that the order
			// table uses. Channel 8 or higher resolves to Transparent.
			_tblChannelBrush[1]  = winMain.FindResource("OrangeGradient") as Brush;
			_tblChannelBrush[2]  = winMain.FindResource("GoldGradient") as Brush;
			_tblChannelBrush[3]  = winMain.FindResource("YellowGreenGradient") as Brush;
			_tblChannelBrush[4]  = winMain.FindResource("DeepGreenGradient") as Brush;
			_tblChannelBrush[5]  = winMain.FindResource("SkyBlueGradient") as Brush;
			_tblChannelBrush[6]  = winMain.FindResource("DeepBlueGradient") as Brush;
			_tblChannelBrush[7]  = winMain.FindResource("PurpleGradient") as Brush;

			// グループ
			_tblGroupBrush[0]  = Brushes.Black;
			// Group 0 is fixed black and groups 1 to 10 come from resources. Negative numbers and
			// numbers from 11 up fall through to Transparent.
			_tblGroupBrush[1]  = winMain.FindResource("RedSolidBrush") as Brush;
			_tblGroupBrush[2]  = winMain.FindResource("OrangeSolidBrush") as Brush;
			_tblGroupBrush[3]  = winMain.FindResource("GoldSolidBrush") as Brush;
			_tblGroupBrush[4]  = winMain.FindResource("YellowGreenSolidBrush") as Brush;
			_tblGroupBrush[5]  = winMain.FindResource("DeepGreenSolidBrush") as Brush;
			_tblGroupBrush[6]  = winMain.FindResource("SkyBlueSolidBrush") as Brush;
			_tblGroupBrush[7]  = winMain.FindResource("BlueSolidBrush") as Brush;
			_tblGroupBrush[8]  = winMain.FindResource("DeepBlueSolidBrush") as Brush;
			_tblGroupBrush[9]  = winMain.FindResource("PurpleSolidBrush") as Brush;
			_tblGroupBrush[10] = winMain.FindResource("GraySolidBrush") as Brush;

			// ChangeSafeLayer色定義
			_tblChangeSafeLayerBrush[ChangeSafeLayer.Layer1]  =
                     winMain.FindResource("ChangeSafeLayer1Brush") as Brush;
			// Only Layer1 to Layer4 are registered, so any other ChangeSafeLayer value falls back
			// to Transparent.
			_tblChangeSafeLayerBrush[ChangeSafeLayer.Layer2]  =
                     winMain.FindResource("ChangeSafeLayer2Brush") as Brush;
			_tblChangeSafeLayerBrush[ChangeSafeLayer.Layer3]  =
                     winMain.FindResource("ChangeSafeLayer3Brush") as Brush;
			_tblChangeSafeLayerBrush[ChangeSafeLayer.Layer4]  =
                     winMain.FindResource("ChangeSafeLayer4Brush") as Brush;

			// 接点入出力判定定義
			_tblContactInOutBrush[false] = 
                     winMain.FindResource("2012C_SEL/MONI_BlueBrush") as Brush;
			// False and true use two separate resource keys, and the getter indexes this table
			// with no existence check.
			_tblContactInOutBrush[true]  =
                     winMain.FindResource("2012C_ON_RedBrush") as Brush;

            // 状態色定義
            _tblStatusOnOffBrush[false] = 
                     winMain.FindResource("Brush_StatusOff") as Brush;
			// Both bool keys are filled here, which is what lets GetStatusOnOffColorAttribute
			// index without a guard.
			_tblStatusOnOffBrush[true]  =
                     winMain.FindResource("Brush_StatusOn") as Brush;
            
            // ch種別色定義
            _tblChKindBrush[ChKind.None]        = Brushes.Transparent;
            // None is mapped to Transparent on purpose, so it gives the same result as an
            // unregistered ChKind.
            _tblChKindBrush[ChKind.MonoInput]   = winMain.FindResource("MonoInputChBrush") as Brush;
            _tblChKindBrush[ChKind.StereoInput] = winMain.FindResource("StereoInputChBrush") as Brush;
            _tblChKindBrush[ChKind.MonoOutput]  = winMain.FindResource("MonoOutputChBrush") as Brush;
            _tblChKindBrush[ChKind.RecOutput]   = winMain.FindResource("RecOutChBrush") as Brush;
            
            // フェーダー種別色定義
			_tblFaderKindBrush[FaderKind.FADER]      =
                     winMain.FindResource("Free_Blue") as Brush;
			// PC_VOL reuses the Free_Orange resource, and FADER reuses the Free_Blue resource from
			// the on/off table.
			_tblFaderKindBrush[FaderKind.PC_VOL]     =
                     winMain.FindResource("Free_Orange") as Brush;
			_tblFaderKindBrush[FaderKind.EXT_VOL]     = 
                     winMain.FindResource("Free_Green") as Brush;
			_tblFaderKindBrush[FaderKind.RECOUT_VOL] = 
                     winMain.FindResource("Free_Yellow") as Brush;

			// BOX通常状態色
			_BoxNormalBrush = winMain.FindResource("Free_Black") as Brush;

			// オペレーションモジュール背景色
			_OperationModuleBrush = winMain.FindResource("FaderPanel_Brush") as Brush;

			// オペレーションモジュールにて、フレックスモジュール選択中/通過中背景色
			_FlowModuleActiveBrush = new SolidColorBrush(Color.FromArgb(68,154,154,154));
		}

        /// <summary>
        /// Get ON/OFF ColorAttribute
        /// </summary>
        public static Brush GetOnOffColorAttribute(bool bOn)
        {
            // True and false are both set in the static constructor, so this indexer always finds
            // its key.
            return _tblOnOffBrush[bOn];
        }

        /// <summary>
        /// Get LEDState ColorAttribute
        /// </summary>
        public static Brush GetLEDStateColorAttribute(LEDState nState)
        {
            // An enum value cast from an unnamed number is not in the table and returns
            // Transparent.
            if (_tblLEDStateBrush.ContainsKey(nState))
            {
                return _tblLEDStateBrush[nState];
            }
            else
            {
                return Brushes.Transparent;
            }
        }

		/// <summary>
		/// Get Channel ColorAttribute
		/// </summary>
		public static Brush GetChannelColorAttribute(int nChannel)
		{
			// The channel number is used as given, with no wrap-around, unlike
			// GetOrderColorAttribute.
			if (_tblChannelBrush.ContainsKey(nChannel))
			{
				return _tblChannelBrush[nChannel];
			}
			else
			{
				return Brushes.Transparent;
			}
		}

		/// <summary>
		/// Get order ColorAttribute
		/// </summary>
		public static Brush GetOrderColorAttribute (int nOrder)
		{
            // カウンタオーバーの場合は復位
            nOrder %= _tblOrderBrush.Count;

			// After the modulo, 13 becomes 1 and returns OrangeGradient. A negative input stays
			// negative under C#'s %, for example -1 % 12 = -1, so it misses the table and returns
			// Transparent.
			if (_tblOrderBrush.ContainsKey(nOrder))
			{
				return _tblOrderBrush[nOrder];
			}
			else
			{
				return Brushes.Transparent;
			}
		}

		/// <summary>
		/// Get Group ColorAttribute
		/// </summary>
		public static Brush GetGroupColorAttribute(int nGroupingNo)
		{
			// The number is used as given, with no wrapping, so only 0 to 10 produce a colour.
			if (_tblGroupBrush.ContainsKey(nGroupingNo))
			{
				return _tblGroupBrush[nGroupingNo];
			}
			else
			{
				return Brushes.Transparent;
			}
		}

		
		/// <summary>
		/// Get ChangeSafeLayer ColorAttribute
		/// </summary>
		public static Brush GetChangeSafeLayerColorAttribute (ChangeSafeLayer nLayer)
		{
			if (_tblChangeSafeLayerBrush.ContainsKey(nLayer)) 
			{
				return _tblChangeSafeLayerBrush[nLayer];
			}
			else
			{
				return Brushes.Transparent;
			}
		}

		/// <summary>
		/// Get ContactInOut ColorAttribute
		/// </summary>
		public static Brush GetContactInOutColorAttribute(bool bOn)
		{
			// Both bool keys exist, so indexing directly cannot throw here.
			return _tblContactInOutBrush[bOn];
		}

        /// <summary>
        /// Get StatusOnOff ColorAttribute
        /// </summary>
        public static Brush GetStatusOnOffColorAttribute(bool bOn)
        {
            return _tblStatusOnOffBrush[bOn];
        }

		/// <summary>
		/// Get FaderKind ColorAttribute
		/// </summary>
		public static Brush GetFaderKindColorAttribute (FaderKind nFaderKind)
		{
			if (_tblFaderKindBrush.ContainsKey(nFaderKind))
			{
				return _tblFaderKindBrush[nFaderKind];
			}
			else
			{
				return Brushes.Transparent;
			}
		}

        /// <summary>
        /// Get ChKind ColorAttribute
        /// </summary>
        public static Brush GetChKindColorAttribute(ChKind nChKind)
        {
            // Unknown kinds and ChKind.None both end up with a transparent brush.
            if (_tblChKindBrush.ContainsKey(nChKind))
            {
                return _tblChKindBrush[nChKind];
            }
            else
            {
                return Brushes.Transparent;
            }
        }

		/// <summary>
		/// Get Box NormalState ColorAttribute
		/// </summary>
		public static Brush GetBoxNormalColorAttribute ()
		{
			// The same cached instance is returned on every call.
			return _BoxNormalBrush;
		}

		/// <summary>
		/// Get OperationModule ColorAttribute
		/// </summary>
		public static Brush GetOperationModuleColorAttribute()
		{
			return _OperationModuleBrush;
		}

		/// <summary>
		/// Get OperationModule Area Brush
		/// </summary>
		public static Brush GetFlowModuleActiveBrush()
		{
			// The brush is made in code as ARGB(68,154,154,154), a gray at about 27% opacity. It
			// is a single shared instance, so changing it would affect every user.
			return _FlowModuleActiveBrush;
		}
	}
}
