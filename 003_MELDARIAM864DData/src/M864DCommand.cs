using System.Collections.Generic;
using System.Windows.Input;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// M864D専用のコマンド
    /// </summary>
    public static class M864DCommand
    {
        /// <summary>
        /// Because the text equals the name, any control that shows the command's Text displays the
        /// identifier itself.
        /// </summary>
        public static RoutedUICommand FileClose = new RoutedUICommand("FileClose", "FileClose", typeof(M864DCommand));
        /// <summary>
        /// アプリケーションの終了（主画面のExitで閉じる）
        /// </summary>
        public static RoutedUICommand Exit = new RoutedUICommand("Exit", "Exit", typeof(M864DCommand));

        /// <summary>
        /// ファイルのバージョン情報表示.
        /// QuickAccessToolbarにぶら下げているので、RoutedUICommandにしてない
        /// </summary>
        public static readonly RoutedCommand VersionInfo = new RoutedCommand();

        public static RoutedUICommand BoxClear = new RoutedUICommand("BoxClear", "BoxClear", typeof(M864DCommand), 
                                                    new InputGestureCollection(new List<InputGesture>{new KeyGesture(Key.I, ModifierKeys.Control)}));
        public static RoutedUICommand BoxProtect = new RoutedUICommand("BoxProtect", "BoxProtect", typeof(M864DCommand),
                                                    new InputGestureCollection(new List<InputGesture> { new KeyGesture(Key.P, ModifierKeys.Control) }));
        /// <summary>
        /// A plain RoutedCommand has no display text or gestures, so anything shown for it must
        /// come from the control that uses it.
        /// </summary>
        public static readonly RoutedCommand ContentsViewFloatDock = new RoutedCommand();

        /// <summary>
        /// The connection commands carry no gestures and rely on buttons or menu items to invoke
        /// them.
        /// </summary>
        public static RoutedUICommand Connect = new RoutedUICommand("Connect", "Connect", typeof(M864DCommand));
        public static RoutedUICommand Disconnect = new RoutedUICommand("Disconnect", "Disconnect", typeof(M864DCommand));
        public static RoutedUICommand NetworkSetting = new RoutedUICommand("NetworkSetting", "NetworkSetting", typeof(M864DCommand));
        public static RoutedUICommand AutoConnect = new RoutedUICommand("AutoConnect", "AutoConnect", typeof(M864DCommand));
        public static RoutedUICommand BulkRx = new RoutedUICommand("BulkRx", "BulkRx", typeof(M864DCommand));

        /// <summary>
        /// プリセットパネルの開閉
        /// </summary>
        public static RoutedUICommand PresetPanelOpenClose = new RoutedUICommand("PresetPanelOpenClose", "PresetPanelOpenClose", typeof(M864DCommand));
        /// <summary>
        /// The preset commands follow the same pattern, with text and name equal and no gestures.
        /// </summary>
        public static RoutedUICommand PresetStore = new RoutedUICommand("PresetStore", "PresetStore", typeof(M864DCommand));
        public static RoutedUICommand PresetChange = new RoutedUICommand("PresetChange", "PresetChange", typeof(M864DCommand));
        public static RoutedUICommand PresetTrash = new RoutedUICommand("PresetTrash", "PresetTrash", typeof(M864DCommand));

        /// <summary>
        /// 複数フェーダー選択時、指定チャンネルの選択フェーダーの設定を適応させる
        /// </summary>
        public static RoutedUICommand ApplyFaderConfig = new RoutedUICommand("ApplyFaderConfig", "ApplyFaderConfig", typeof(M864DCommand));
        public static readonly RoutedCommand SecuritySettingDlg = new RoutedCommand();
        /// <summary>
        /// All ribbon buttons can share this one command, with handlers telling them apart by
        /// command parameter or source.
        /// </summary>
        public static RoutedUICommand RibbonBtnClick = new RoutedUICommand("RibbonBtnClick", "RibbonBtnClick", typeof(M864DCommand));
        public static readonly RoutedCommand FileOpenAtStartup = new RoutedCommand();

        public static readonly RoutedCommand ChangeTheme = new RoutedCommand();
    }
}
