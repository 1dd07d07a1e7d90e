/*
 * Supplies localized column header texts for an assignment list in one of two layouts, chosen by
 * the flag given to the constructor. When the flag is true, the parameter and control headers are
 * empty strings and IsZMVisible is false, so bound views can hide those columns. The other headers
 * always come straight from the resource table. The flag cannot change after construction because
 * its setter is private.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using System.Windows;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
	public class AssignTitleViewModel : MELDARIA.MVVMHelper.ViewModelBase
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public AssignTitleViewModel(bool bZM)
		{
			try
			{
				this.IsZM = bZM;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// 公开属性，用于检查所绑定的类
		/// </summary>
		public bool IsZM
		{
			get;
			private set;
		}

		/// <summary>
		/// 获取 Parameter 和 Command 可视性
		/// </summary>
		public bool IsZMVisible
		{
			get
			{
				// The inverse of IsZM, so it is true only in the non-ZM layout.
				return !this.IsZM;
			}
		}

		/// <summary>
		/// 获取编号标题文字信息
		/// </summary>
		public string NoTitleText
		{
			get
			{
				return ConfigCtrl.Properties.Resources.H_No;
			}
		}

		/// <summary>
		/// 获取名称标题文字信息
		/// </summary>
		public string NameTitleText
		{
			get
			{
				return ConfigCtrl.Properties.Resources.H_Name;
			}
		}


		/// <summary>
		/// 获取功能标题文字信息
		/// </summary>
		public string FunctionTitleText
		{
			get
			{
				return ConfigCtrl.Properties.Resources.H_Function;
			}
		}

		/// <summary>
		/// 获取参数标题文字信息
		/// </summary>
		public string ParameterTitleText
		{
			get
			{
				if(this.IsZM)
				{
					// Returns an empty string rather than null, so a bound header simply shows
					// nothing.
					return string.Empty;
				}
				else
				{
					return ConfigCtrl.Properties.Resources.H_Parameter;
				}
			}
		}
		
		/// <summary>
		/// 获取命令标题文字信息
		/// </summary>
		public string ControlTitleText
		{
			get
			{
				if (this.IsZM)
				{
					return string.Empty;
				}
				else
				{
					return ConfigCtrl.Properties.Resources.H_Control;
				}
			}
		}

		/// <summary>
		/// 获取选择标题文字信息
		/// </summary>
		public string SelectionTitleText
		{
			get
			{
				return ConfigCtrl.Properties.Resources.H_Selection;
			}
		}

		/// <summary>
		/// 获取位置标题文字信息
		/// </summary>
		public string PositionTitleText
		{
			get
			{
				return ConfigCtrl.Properties.Resources.H_Position;
			}
		}
	}
}
