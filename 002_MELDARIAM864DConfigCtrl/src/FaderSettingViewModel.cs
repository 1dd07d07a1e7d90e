/*
 * Builds one fader-configuration module view model per channel for four channel kinds: mono input,
 * stereo input, mono output and rec output. It exposes them as bindable collections, together with
 * colour and label values for the FADER, PC, EXT and REC indicators. OKExecute gathers the FADER,
 * PC and EXT data objects of every module, stores them through DataStatic and applies them
 * immediately through a routed command. CanOKExecute blocks this while online or when the Config
 * security level exceeds the logon level. The nested AllCommand reaches into the private
 * collections to clear the bypass of one fader kind across every module of a channel kind.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl {
    
    /// <summary>
    /// FaderSettingViewModel の概要の説明です
    /// </summary>
	public class FaderSettingViewModel : ViewModelBase, ISettingViewModel {
        /// <summary>
        /// Allコマンド
        /// </summary>
        private ICommand _AllCommand;

        /// <summary>
        /// フェーダー設定モジュール（Mono in）
        /// </summary>
        private ObservableCollection<FaderConfigModuleViewModel> _MonoInViewModels = new ObservableCollection<FaderConfigModuleViewModel>();

        /// <summary>
        /// フェーダー設定モジュール（Stereo in）
        /// </summary>
        private ObservableCollection<FaderConfigModuleViewModel> _StereoInViewModels = new ObservableCollection<FaderConfigModuleViewModel>();

        /// <summary>
        /// フェーダー設定モジュール（Mono out）
        /// </summary>
        private ObservableCollection<FaderConfigModuleViewModel> _MonoOutViewModels = new ObservableCollection<FaderConfigModuleViewModel>();
        
        /// <summary>
        /// フェーダー設定モジュール（Rec out）
        /// </summary>
        private ObservableCollection<FaderConfigModuleViewModel> _RecOutViewModels = new ObservableCollection<FaderConfigModuleViewModel>();

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
		public FaderSettingViewModel() {
            // Any failure while enumerating channels or building a module is logged and rethrown,
            // so the view model is never left half-filled.
            try
            {
                // Each collection gets one module per ChannelInfo returned for its kind, in
                // enumeration order. If a kind yields no channels, its collection stays empty.
                foreach (ChannelInfo info in ChannelInfo.ChannelInfoEnumeration(ChKind.MonoInput))
                {
                    _MonoInViewModels.Add(new FaderConfigModuleViewModel(info));
                }

                foreach (ChannelInfo info in ChannelInfo.ChannelInfoEnumeration(ChKind.StereoInput))
                {
                    _StereoInViewModels.Add(new FaderConfigModuleViewModel(info));
                 
                }

                foreach (ChannelInfo info in ChannelInfo.ChannelInfoEnumeration(ChKind.MonoOutput))
                {
                    _MonoOutViewModels.Add(new FaderConfigModuleViewModel(info));
                }
                foreach (ChannelInfo info in ChannelInfo.ChannelInfoEnumeration(ChKind.RecOutput))
                {
                    _RecOutViewModels.Add(new FaderConfigModuleViewModel(info));
                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged before being rethrown, so a failed construction leaves a
                // log entry even if the caller swallows it.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
		}
        #endregion

        #region ViewModelBase オーバーライドメンバ
        /// <summary>
        /// 管理対象の開放
        /// </summary>
        /// <param name="bDisposing">マネージリソースの開放中フラグ</param>
        protected override void OnDispose(bool bDisposing) {
            // No resources of its own to release; disposal is handed straight to the base class.
            base.OnDispose(bDisposing);
        }
        #endregion

        #region ISettingViewModel メンバ
        /// <summary>
        /// ビュー名
        /// </summary>
        public string ViewName {
            get {
                // The title comes from the resource file, so it follows the current UI culture.
                return Properties.Resources.FADER_SETTING_TITLE;
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// フェーダー設定モジュール（Mono in）
        /// </summary>
        public ObservableCollection<FaderConfigModuleViewModel> MonoInViewModels
        {
            // The same collection instance is returned on every call and is filled only in the
            // constructor, so bindings see a fixed set of modules.
            get { return _MonoInViewModels; }
        }

        /// <summary>
        /// フェーダー設定モジュール（Stereo in）
        /// </summary>
        public ObservableCollection<FaderConfigModuleViewModel> StereoInViewModels
        {
            get { return _StereoInViewModels; }
        }
        
        /// <summary>
        /// フェーダー設定モジュール（Mono out）
        /// </summary>
        public ObservableCollection<FaderConfigModuleViewModel> MonoOutViewModels
        {
            get { return _MonoOutViewModels; }
        }

        /// <summary>
        /// フェーダー設定モジュール（Rec out）
        /// </summary>
        public ObservableCollection<FaderConfigModuleViewModel> RecOutViewModels
        {
            get { return _RecOutViewModels; }
        }

        /// <summary>
        /// FADERインジケータの描画のための前景色または背景色情報
        /// </summary>
        public Brush FADERBrush{
            // Each Brush/Text pair below is derived from a single FaderKind value: FADER, PC_VOL,
            // EXT_VOL or RECOUT_VOL. The indicator colour and label therefore stay consistent with
            // however ColorAttribute and ToStringExt render that kind elsewhere.
            get { return ColorAttribute.GetFaderKindColorAttribute(FaderKind.FADER); }
        }

        /// <summary>
        /// FADERインジケータに表示する文字列
        /// </summary>
        public string FADERText {
            get { return FaderKind.FADER.ToStringExt(); }
        }

        /// <summary>
        /// PCインジケータの描画のための前景色または背景色情報
        /// </summary>
        public Brush PCBrush{
            get { return ColorAttribute.GetFaderKindColorAttribute(FaderKind.PC_VOL); }
        }

        /// <summary>
        /// PCインジケータに表示する文字列
        /// </summary>
        public string PCText{
            get { return FaderKind.PC_VOL.ToStringExt(); }
        }

        /// <summary>
        /// EXTインジケータの描画のための前景色または背景色情報
        /// </summary>
        public Brush EXTBrush{
            get { return ColorAttribute.GetFaderKindColorAttribute(FaderKind.EXT_VOL); }
        }

        /// <summary>
        /// EXTインジケータに表示する文字列
        /// </summary>
        public string EXTText{
            get { return FaderKind.EXT_VOL.ToStringExt(); }
        }

        /// <summary>
        /// RECインジケータの描画のための前景色または背景色情報
        /// </summary>
        public Brush RECBrush {
            get { return ColorAttribute.GetFaderKindColorAttribute(FaderKind.RECOUT_VOL); }
        }

        /// <summary>
        /// RECインジケータに表示する文字列
        /// </summary>
        public string RECText {
            get { return FaderKind.RECOUT_VOL.ToStringExt(); }
        }

        /// <summary>
        /// Mono input FADER
        /// </summary>
        public FaderInfo MonoInputFADER {
            // Returns the FaderInfo for mono input, index 0, with the FADER kind.
            // AllCommand.Execute uses only the ChKind and FaderKind of a FaderInfo parameter, so a
            // value like this selects the whole mono-input collection and the FADER kind.
            get { return FaderInfo.GetFaderInfo(ChKind.MonoInput, 0, FaderKind.FADER); }
        }

        /// <summary>
        /// Mono input PC
        /// </summary>
        public FaderInfo MonoInputPC {
            get { return FaderInfo.GetFaderInfo(ChKind.MonoInput, 0, FaderKind.PC_VOL); }
        }

        /// <summary>
        /// Mono input EXT
        /// </summary>
        public FaderInfo MonoInputEXT {
            get { return FaderInfo.GetFaderInfo(ChKind.MonoInput, 0, FaderKind.EXT_VOL); }
        }     
        
        /// <summary>
        /// Allボタン用のコマンド
        /// </summary>
        public ICommand AllCmd {
            get {
                
                // The command is created on first access and cached, so every binding to AllCmd
                // shares one AllCommand instance.
                if (null == _AllCommand)
                {
                    _AllCommand = new AllCommand(this);
                }
                
                return _AllCommand;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// OKボタンを押した時の処理
        /// </summary>
        public void OKExecute() {
            // The list is filled in a fixed order: mono in, stereo in, mono out, then rec out,
            // with FADER, PC and EXT within each module. For example, with 2 mono-input modules
            // and none of the other kinds, the list holds 6 entries: FADER, PC, EXT, FADER, PC,
            // EXT.
            List<FaderConfigDataObj> listConfigDataObj = new List<FaderConfigDataObj>();

            foreach (FaderConfigModuleViewModel viewModel in this.MonoInViewModels)
            {
                listConfigDataObj.Add(viewModel.ConfigViewModel_FADER.DataObj);
                listConfigDataObj.Add(viewModel.ConfigViewModel_PC.DataObj);
                listConfigDataObj.Add(viewModel.ConfigViewModel_EXT.DataObj);
            }

            // Stereo-input modules contribute the same three data objects per module as mono
            // input.
            foreach (FaderConfigModuleViewModel viewModel in this.StereoInViewModels)
            {
                listConfigDataObj.Add(viewModel.ConfigViewModel_FADER.DataObj);
                listConfigDataObj.Add(viewModel.ConfigViewModel_PC.DataObj);
                listConfigDataObj.Add(viewModel.ConfigViewModel_EXT.DataObj);
            }

            foreach (FaderConfigModuleViewModel viewModel in this.MonoOutViewModels)
            {
                listConfigDataObj.Add(viewModel.ConfigViewModel_FADER.DataObj);
                listConfigDataObj.Add(viewModel.ConfigViewModel_PC.DataObj);
                listConfigDataObj.Add(viewModel.ConfigViewModel_EXT.DataObj);
            }

            // Rec-output modules also contribute PC and EXT entries, so every module adds exactly
            // three items whatever its kind.
            foreach (FaderConfigModuleViewModel viewModel in this.RecOutViewModels)
            {
                listConfigDataObj.Add(viewModel.ConfigViewModel_FADER.DataObj);
                listConfigDataObj.Add(viewModel.ConfigViewModel_PC.DataObj);
                listConfigDataObj.Add(viewModel.ConfigViewModel_EXT.DataObj);
            }

            // The collected objects are stored first, and then ApplyFaderConfig is executed with
            // the main window as target. The data is therefore already in DataStatic when the
            // apply command runs. Nothing waits for a separate confirmation; the settings take
            // effect at once.
            DataStatic.Instance.SetFaderConfigDataObj(listConfigDataObj);

            // 全てのタブでは、即時反映
            M864DCommand.ApplyFaderConfig.Execute(null, Application.Current.MainWindow);
        }

        /// <summary>
        /// OKを押すことができるかどうか
        /// </summary>
        /// <returns></returns>
        public bool CanOKExecute()
        {
            // オンラインだったら禁止
            if (DataDynamic.IsOnline)
                return false;

            // ユーザーレベル設定がオンならば、判定
            if (DataStatic.Instance.IsUserLevelOn()
                && (DataStatic.Instance.GetSecurityLevel(SecurityTarget.Config) >  DataDynamic.UserLogonLevel))
            {
                // The online check comes first, so offline is required before the security level
                // is even looked at. With user levels on, a Config level of Mid and a logon level
                // of Low, OK is refused; when user levels are off, OK is allowed offline
                // regardless of levels.
                return false;
            }

            // それ以外はOK
            return true;
        }
        #endregion
        
        #region AllCommandクラス
        /// <summary>
        /// Allコマンド
        /// </summary>
        private class AllCommand : ICommand{
            /// <summary>
            /// フェーダー設定モジュールのビューモデル
            /// </summary>
            private FaderSettingViewModel _viewModel;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="viewModel">フェーダー設定モジュールのビューモデル</param>
            public AllCommand(FaderSettingViewModel viewModel)
            {
                // Keeps the owning view model so Execute can read its private module collections
                // directly.
                _viewModel = viewModel;
            }

            /// <summary>
            /// 指定したコマンドパラメータを使用してコマンドを実行できるかどうかを決定するメソッド
            /// </summary>
            /// <param name="parameter">コマンドによって使用されるデータ</param>
            /// <returns>このコマンドを実行できる場合はtrue。それ以外はfalse</returns>
            public bool CanExecute(object parameter){
                // Always executable, and CanExecuteChanged is never raised from outside this
                // class, so the bound button stays enabled.
                return true;
            }
            /// <summary>
            /// 使用できるかどうかが変わった時に発行されるイベント
            /// </summary>
            public event System.EventHandler CanExecuteChanged;

            /// <summary>
            /// このコマンドが呼び出されたときに呼ばれるメソッド
            /// </summary>
            /// <param name="parameter">コマンドによって使用されるデータ</param>
            public void Execute(object parameter){
                
                // Only a FaderInfo parameter does anything. Null or any other type makes the
                // command a no-op.
                FaderInfo faderInfo = parameter as FaderInfo;

                if (null != faderInfo)
                {
                    ObservableCollection<FaderConfigModuleViewModel> viewModels = null;

                    // Chooses the collection that matches the channel kind. A kind outside these
                    // four leaves viewModels null, and nothing is changed.
                    switch (faderInfo.ChKind)
                    {
                        case ChKind.MonoInput:
                            viewModels = _viewModel._MonoInViewModels;
                            break;
                        case ChKind.StereoInput:
                            viewModels = _viewModel._StereoInViewModels;
                            break;
                        case ChKind.MonoOutput:
                            viewModels = _viewModel._MonoOutViewModels;
                            break;
                        case ChKind.RecOutput:
                            viewModels = _viewModel._RecOutViewModels;
                            break;
                    }

                    if (null != viewModels)
                    {
                        foreach (FaderConfigModuleViewModel viewModel in viewModels)
                        {
                            // Clears the bypass for the given fader kind on every module of the
                            // chosen kind. For example, a FaderInfo with StereoInput and PC_VOL
                            // turns PC bypass off on all stereo-input modules.
                            viewModel.SetBypass(faderInfo.FaderKind, false);
                        }
                    }
                }

            }

            /// <summary>
            /// コマンドが使用不可能であることを判断した時にメソッドを実行するハンドラを発生させる
            /// </summary>
            private void OnCanExecuteChanged() {
                // The null check avoids invoking the event when nothing has subscribed.
                if (CanExecuteChanged != null) {
                    CanExecuteChanged(this, System.EventArgs.Empty);
                }
            }
        }
        #endregion
	}
}
