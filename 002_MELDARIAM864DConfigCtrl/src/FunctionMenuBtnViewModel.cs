/*
 * Builds and drives the function menu for one contact terminal. The constructor fills the item
 * list according to whether the terminal is an output, then marks the item that matches the stored
 * function. A selection writes the new function into the data object and then calls the delegate
 * that was passed in, with the contact number and whether the old function was IF_EXTVolumeUpDown.
 * When the data object's Function property changes, the header, the button enablement and the
 * check marks are refreshed.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
	/// <summary>
	/// 機能選択メニュービューモデル
	/// </summary>
	public class FunctionMenuBtnViewModel : MenuBtnViewModelBase
	{
    private Action<int, bool>   _dlgExtVolUpDownCare;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="objData">データバインド用データオブジェクト</param>
		/// <param name="dlgExtVolUpDownCare">接点VOLUP,DN機能コード変更確認ダイアログ起動依頼デリゲート</param>
		public FunctionMenuBtnViewModel(ContactTerminalDataObjBase objData, Action<int, bool> dlgExtVolUpDownCare) : 
      base(objData)
		{
			try
			{
        // Stored before the menu is built so that SelectExecute can use it; a null delegate is
        // allowed and just skips the callback.
        _dlgExtVolUpDownCare = dlgExtVolUpDownCare;

				InitializeFunctionMenu();

				// Must run after InitializeFunctionMenu, because it marks items in the list that
				// call fills.
				RefreshCheck();
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

    /// <summary>
    /// データオブジェクト
    /// </summary>
    private ContactTerminalDataObjBase DataObj
    {
      get { return (_data as ContactTerminalDataObjBase); }
    }

    /// <summary>
    /// ヘッダー文言
    /// </summary>
    public override string HeaderText
    {
      get { return DataObj.FunctionText; }
    }

    /// <summary>
    /// ボタン有効判断用プロパティ
    /// </summary>
    public override bool IsEnabledBtn
    {
      get 
      {
        // 機能コードVOL DOWNが設定されている場合
        // かつ、EXTERNAL CONTACT(CONTACT INPUTの場合)
        if (DataObj is ContactInputTerminalDataObj &&
             (DataObj as ContactInputTerminalDataObj).IsVolumeDownFunctionTerminal() == true)
        {
          // An input terminal that carries the volume-down function locks its menu; output
          // terminals and all other inputs stay enabled.
          return false;
        }
        else
        {
          return true;
        }
      }
    }

    /// <summary>
    /// ビュー横幅
    /// </summary>
    public override double ItemWidth
    {
      get { return 190d; }
    }
    #region パネルパラメータ転送可否制御メソッド
    /// <summary>
    /// プロパティ通知受信
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      base.DataModel_NotifyPropertyChanged(sender, e);

      // Only Function changes affect this menu; other property names are left to the base handler.
      if (e.PropertyName == "Function")
      {
        OnPropertyChanged("HeaderText");
        OnPropertyChanged("IsEnabledBtn");
        RefreshCheck();
      }      
    }
    #endregion

    #region "Private methods"
    /// <summary>
    /// メニュー初期化
    /// </summary>
    public void InitializeFunctionMenu()
    {
      // IsOutput picks the list: inputs get the IF_ functions and outputs the OF_ functions, so
      // the two menus never mix.
      if (DataObj.IsOutput == false)
      {
        // 入力時
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.None));
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.IF_ChannelOnOff));
        // 端末9の場合は、"VOL DOWN"選択不可
        bool Enabled = true;
        // Only ContactNo 8 gets IF_EXTVolumeUpDown as a disabled item; every other item is enabled.
        if (DataObj.ContactNo == 8)
        {
          Enabled = false;
        }
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.IF_EXTVolumeUpDown, Enabled));
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.IF_STLineSourceSelect));
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.IF_PresetMemoryLoad));
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.IF_RemoteCommand));        
      }
      else
      {
        // 出力時
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.OF_Break));
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.OF_Make));
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.OF_ChannelOnOff));
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.OF_STLineSourceSelect));
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.OF_PresetMemoryLoad));
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.OF_ContactThroughOut));
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.OF_RemoteSwitchedOut));
        _ItemViewModels.Add(new FunctionMenuBtnItemViewModel(ContactFunction.OF_FaderTally, true));
      }

      // Every item is given the same MenuBtnSelectCmd, so all selections go through one command.
      foreach (var Item in ItemViewModels)
      {
        Item.MenuCommand = MenuBtnSelectCmd;
      }
      OnPropertyChanged("ItemViewModels");
    }

    /// <summary>
    /// メニュー選択、機能変更
    /// </summary>
    /// <param name="nParam">変更後の機能</param>
    public override void SelectExecute(int nParam)
    {
      // Captured before the assignment below, so it tells whether the previous function was
      // IF_EXTVolumeUpDown.
      bool Execute = false;
      if (DataObj.Function == ContactFunction.IF_EXTVolumeUpDown)
      {
        Execute = true;
      }
      DataObj.Function = (ContactFunction)nParam;
      base.SelectExecute(nParam);
      if (_dlgExtVolUpDownCare != null)
      {
        // Called on every selection, even when the same function is chosen again. For example,
        // moving contact 3 from IF_EXTVolumeUpDown to IF_RemoteCommand passes (3, true).
        _dlgExtVolUpDownCare(DataObj.ContactNo, Execute);
      }
    }

    /// <summary>
    /// ボタン名称更新
    /// </summary>
    protected override void RefreshCheck()
    {
      foreach (FunctionMenuBtnItemViewModel Item in ItemViewModels)
      {
        // An item is checked only when its function equals the stored one; if the stored function
        // is not in this list, no item is checked.
        if (Item.Function == DataObj.Function)
          Item.IsChecked = true;
        else
          Item.IsChecked = false;
      }

      OnPropertyChanged("HeaderText");
    }
    #endregion
  }
}
