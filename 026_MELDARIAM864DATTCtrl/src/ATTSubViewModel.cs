using System;
using System.ComponentModel;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ATTCtrl
{
	/// <summary>
	/// ATT サブ画面ViewModelクラス
	/// 減衰量を値入力・6dBステップの増減で編集する
	/// </summary>
	public class ATTSubViewModel : SPViewModelBase, ISubViewModel
	{
		#region private変数
		private ICommand _IncCmd;
		private ICommand _DecCmd;
		#endregion

		#region コンストラクタ
		public ATTSubViewModel(ATTDataObj objData)
			: base(objData)
		{
		}
		#endregion

		#region プロパティ
		private ATTDataObj DataObj
		{
			get { return _data as ATTDataObj; }
		}
		/// <summary>
		/// ウィンドウ名（例："ATT 3"）
		/// </summary>
		public override string ViewName
		{
			get { return "ATT " + BoxEntity.ChInfo.ChNo.ToString(); }
		}
		/// <summary>
		/// 減衰量[dB]
		/// </summary>
		public int Level
		{
			get { return DataObj.Level; }
			set { DataObj.Level = value; }
		}
		/// <summary>
		/// 減衰量の増加コマンド
		/// </summary>
		public ICommand IncCmd
		{
			get
			{
				if (_IncCmd == null)
					_IncCmd = new DelegateCommand(() => DataObj.IncLevel(), () => IsEnabledCtrl);
				return _IncCmd;
			}
		}
		/// <summary>
		/// 減衰量の減少コマンド
		/// </summary>
		public ICommand DecCmd
		{
			get
			{
				if (_DecCmd == null)
					_DecCmd = new DelegateCommand(() => DataObj.DecLevel(), () => IsEnabledCtrl);
				return _DecCmd;
			}
		}

		BoxEntity ISubViewModel.BoxEntity
		{
			get { return base.BoxEntity; }
		}
		#endregion
	}
}
