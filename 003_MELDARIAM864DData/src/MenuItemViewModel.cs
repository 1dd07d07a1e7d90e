/*
 * View model for one menu entry, exposing its header, command, index and its checked and enabled
 * states to the menu binding, with change notification for the two states. The shorter
 * constructors chain to the four-argument one, defaulting to enabled and, in the two-argument
 * form, to a null command. Icon returns null here and can be overridden by subclasses.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// MainWindowのMenu関連のViewModelクラス
    /// </summary>
	public class MenuItemViewModel : ViewModelBase
	{
        /// <summary>
        /// ヘッダー名
        /// </summary>
        public String Header { get; private set; }

        /// <summary>
        /// コマンド
        /// </summary>
        public ICommand MenuCommand { get; set; }

        /// <summary>
        /// チェックされている状態を管理する変数
        /// </summary>
        private Boolean _IsChecked;

        /// <summary>
        /// チェックされている状態を公開するプロパティ
        /// </summary>
        public Boolean IsChecked
        {
            get { return this._IsChecked; }
            set
            {
                // Notifies on every assignment, even when the value does not change.
                this._IsChecked = value;
                base.OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// 有効な状態かを管理する変数
        /// </summary>
        private Boolean _IsEnabled;

        /// <summary>
        /// 有効な状態かを公開するプロパティ
        /// </summary>
        public Boolean IsEnabled
        {
            get { return this._IsEnabled; }
            set
            {
                this._IsEnabled = value;
                base.OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// MenuItemViewModelクラスのインスタンスを生成するコンストラクタ
        /// </summary>
        /// <param name="nIndex">Key</param>
        /// <param name="strHeader">ヘッダー名</param>
        /// <param name="Cmd">実行するコマンド</param>
        /// <param name="bEnable">有効かどうか</param>
		public MenuItemViewModel(Int32 nIndex, String strHeader, ICommand Cmd, Boolean bEnable)
		{
            // Any exception during setup is logged before being rethrown.
            try
            {
                // Index and Header have private setters, so they are fixed after construction;
                // MenuCommand, IsChecked and IsEnabled can still be changed later.
                this.Index = nIndex;
                this.Header = strHeader;
                this.MenuCommand = Cmd;
                // Every item starts unchecked; no constructor takes a checked state.
                this.IsChecked = false;
                this.IsEnabled = bEnable;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
		}

		/// <summary>
        /// MenuItemViewModelクラスのインスタンスを生成するコンストラクタ
        /// </summary>
        /// <param name="nIndex">Key</param>
        /// <param name="strHeader">ヘッダー名</param>
        /// <param name="Cmd">実行するコマンド</param>
        public MenuItemViewModel(Int32 nIndex, String strHeader, ICommand Cmd)
            : this(nIndex, strHeader, Cmd, true)
        {
            // 引数のあるコンストラクタに渡す
        }

        /// <summary>
        /// MenuItemViewModelクラスのインスタンスを生成するコンストラクタ
        /// </summary>
        /// <param name="nIndex">Key</param>
        /// <param name="strHeader">ヘッダー名</param>
        public MenuItemViewModel(Int32 nIndex, String strHeader)
            : this(nIndex, strHeader, null)
        {
            // Cmdがnullのインスタンスを生成する
        }

        /// <summary>
        /// 小分類を管理するPropertyIndex
        /// </summary>
        public Int32 Index { get; private set; }

        /// <summary>
        /// UserControlからMenuItemに渡すIconを設定する際に使用するプロパティ
        /// </summary>
        public virtual ContentElement Icon { get { return null; } }
	}
}
