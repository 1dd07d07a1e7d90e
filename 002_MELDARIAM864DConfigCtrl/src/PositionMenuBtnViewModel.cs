/*
 * Menu-button view model for choosing the channel-kind position of one contact. RefreshControls
 * rebuilds the items from ContactDataObj.tbChKindAccessText when the function is channel on/off,
 * ext volume up/down or fader tally; for any other function it leaves the list empty. It runs in
 * the constructor and whenever the data object reports a Function change. Picking an item stores
 * its index in Position, passes the choice to the base class, and then calls the linked-item
 * delegate with the contact number. RefreshCheck ticks the item whose index equals Position,
 * unticks the rest, and re-announces the header and enabled state.
 */
using System;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.PartsCtrl.Properties;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// Position メニューボタンのViewModel
    /// </summary>
    public class PositionMenuBtnViewModel : MenuBtnViewModelBase
    {
        /// <summary>
        /// デリゲート　選択項目と連動項目とのdata監視
        /// </summary>
        System.Action<int> _dlgLinkedItemCare;

        /// <summary>
        /// Position メニューボタンのViewModel
        /// </summary>
        public PositionMenuBtnViewModel(
            ContactTerminalDataObjBase objData, System.Action<int> dlgLinkedItemCare)
            : base(objData)
        {
            try
            {
                // The delegate may be null; SelectExecute checks it before each call.
                this._dlgLinkedItemCare = dlgLinkedItemCare;

                // The items are built at construction so the menu matches the current Function
                // from the start.
                this.RefreshControls();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ

        /// <summary>
        /// Position DataObject 取得
        /// </summary>
        private ContactTerminalDataObjBase DataObj
        {
            // The cast is private, so only this class sees the contact data through it.
            get { return this._data as ContactTerminalDataObjBase; }
        }

        /// <summary>
        /// ボタン　ヘッダテキスト
        /// </summary>
        public override string HeaderText
        {
            // The button caption comes straight from the data object's PositionText.
            get { return this.DataObj.PositionText; }
        }

        /// <summary>
        /// ボタン　コマンドを有効化するか？
        /// </summary>
        public override bool IsEnabledBtn
        {
            get
            {
                // The button is disabled only for an input terminal whose
                // IsVolumeDownFunctionTerminal returns true. Output terminals and other inputs
                // stay enabled.
                if (this.DataObj is ContactInputTerminalDataObj && (this.DataObj as ContactInputTerminalDataObj).IsVolumeDownFunctionTerminal())
                {
                    return false;
                }
                return true;
            }
        }

        #region Setting Item

        #endregion

        #endregion

        #region メソッド

        /// <summary>
        /// コントロール系プロパティを再度更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // データモデルの更新を自身に
                base.DataModel_NotifyPropertyChanged(sender, e);

                // コントロールの更新を監視する
                if (e.PropertyName == "Function")
                {
                    // The base handler runs first. A Function change then rebuilds the whole item
                    // list, because the set of positions depends on the function.
                    this.RefreshControls();
                }

                // ボタン更新を改めて送る
                if (e.PropertyName == "Position")
                {
                    // A Position change only re-sends the header text and enabled state here.
                    this.OnPropertyChanged("HeaderText");
                    this.OnPropertyChanged("IsEnabledBtn");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// ファンクションに従ってメニュー項目を更新
        /// </summary>
        private void RefreshControls()
        {
            // The list is cleared first, so a function that has no positions, such as OF_Break,
            // leaves the menu empty.
            this._ItemViewModels.Clear();

            switch (this.DataObj.Function)
            {
                case ContactFunction.IF_ChannelOnOff:
                case ContactFunction.IF_EXTVolumeUpDown:
                case ContactFunction.OF_ChannelOnOff:
                case ContactFunction.OF_FaderTally:
                    // Indexes count from 0 in table order, and each index is the value later
                    // stored in Position. The third entry in the table gets index 2.
                    int tmpIndex1 = 0;
                    foreach (string tmpName in ContactDataObj.tbChKindAccessText)
                    {
                        MenuItemViewModel tmpItemVM = new MenuItemViewModel(tmpIndex1, tmpName);
                        // Each item is wired to the base class's MenuBtnSelectCmd, so a click goes
                        // through the same command as in the other menu view models.
                        tmpItemVM.MenuCommand = this.MenuBtnSelectCmd;// これまでのVMと整合性を取る対策

                        // ItemViewModelsに追加
                        this._ItemViewModels.Add(tmpItemVM);

                        tmpIndex1++;
                    }
                    break;
            }

            // チェック状態を改めて表示
            this.RefreshCheck();
            // Check states are set before the list is announced, so the view sees the rebuilt
            // items already ticked.
            this.OnPropertyChanged("ItemViewModels");
        }

        /// <summary>
        /// 指定した項目が選択された際に動作
        /// </summary>
        /// <param name="nParam">コマンドパラメータ</param>
        public override void SelectExecute(int nParam)
        {
            // 選択された項目から設定をセットし
            this.DataObj.Position = nParam;

            // 親ViewModelに選択を返す
            base.SelectExecute(nParam);

            // 連動を監視しているメソッドを発火　※ContactSetting.DataObjを更新
            if (this._dlgLinkedItemCare != null)
            {
                // The delegate is called after Position is stored and the base has handled the
                // choice, so the owner sees the new value. It receives the contact number, not the
                // item index.
                this._dlgLinkedItemCare(this.DataObj.ContactNo);
            }
        }

        /// <summary>
        /// 現在参照しているデータオブジェクトに従って表示を更新
        /// </summary>
        protected override void RefreshCheck()
        {
            // If Position matches no item index, every item ends up unticked.
            foreach (MenuItemViewModel tmpItemVM in this.ItemViewModels)
            {
                if (tmpItemVM.Index == this.DataObj.Position)
                {
                    // チェック状態を更新
                    tmpItemVM.IsChecked = true;
                }
                else
                {
                    // チェック状態を更新
                    tmpItemVM.IsChecked = false;
                }
            }

            // ボタン更新を改めて送る
            this.OnPropertyChanged("HeaderText");
            // The header depends on Position, so it is re-sent after every refresh of the ticks.
            this.OnPropertyChanged("IsEnabledBtn");
        }

        #endregion
    }
}
