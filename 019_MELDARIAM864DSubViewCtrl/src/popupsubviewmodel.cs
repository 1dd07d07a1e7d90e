/*
 * View model for a popup that hosts one sub-view model. SetItemViewModel swaps the content, and
 * IsPopupOpen opens and closes the popup; CloseBtnCmd only ever closes it. A change of content
 * also raises a change notice for LabelText. Each open or close re-raises ContentWidth and
 * ContentHeight, so a bound view re-reads the size against the main window's current size. For
 * four box types the content is sized to the main window less fixed margins, and for all others
 * NaN leaves the size to the view.
 */
using System;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using System.Runtime.CompilerServices;
using MELDARIA.WPFHelper;
using System.Windows.Threading;

namespace MELDARIA.M864D.SubViewCtrl
{
    public class PopupSubViewModel : ViewModelBase
    {
        /// <summary>
        /// 表示してするコンテンツ ViewModel
        /// </summary>
        private ISubViewModel _SubViewModelContent;
        /// <summary>
        /// Popup 表示中フラグ
        /// </summary>
        private bool _IsPopupOpen;

        /// <summary>
        /// Built lazily by CloseBtnCmd and dropped on dispose.
        /// </summary>
        private ICommand _CloseBtnCommand;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PopupSubViewModel()
        {
        }

        #region －－－ Dispose 処理（フレームワークで実施） ---

        /// <summary>
        /// Dispose 処理（fuga）	※ abstract  meethodでないので、派生先クラスでOnDisposeを呼び出さなくても問題なし
        /// </summary>
        /// <param name="bDisposing">true：Managedリソース破棄有り、false：Unmanagedリソースのみ破棄</param>
        protected override void OnDispose(bool bDisposing)
        {
            // 既に Dispose 済みか確認
            if (_IsDisposed == false)
            {
                //.manageリソースと非manageリソース、両方解放

                if (bDisposing)
                {
                    //.manageリソース分を解放する処理を記述
                    _SubViewModelContent = null;
                    // After dispose, both references are null; LabelText then returns an empty
                    // string and the size properties return NaN.
                    _CloseBtnCommand = null;

                }
            }

            //基底クラスに通知
            base.OnDispose(bDisposing);
        }

        #endregion


        /// <summary>
        /// 表示コンテンツ用オブジェクト
        /// </summary>
        public ISubViewModel SubViewModelContent
        {
            get
            {
                return _SubViewModelContent;
            }
            private set
            {
                // ISubViewModel is an interface, so this is a reference comparison; assigning the
                // same instance again raises no notices.
                if (_SubViewModelContent != value)
                {
                    _SubViewModelContent = value;

                    // Notify
                    base.OnPropertyChanged("SubViewModelContent");
                    // LabelText is derived from the content's ViewName and has no field of its
                    // own, so it needs its own notice whenever the content changes.
                    base.OnPropertyChanged("LabelText");
                }
            }
        }

        public string LabelText
        {
            get
            {
                if (this.SubViewModelContent != null)
                {
                    return SubViewModelContent.ViewName;
                }
                else
                {
                    // With no content loaded, the label is empty rather than null.
                    return string.Empty;
                }
            }
        }


        /// <summary>
        /// Popup が 開いているかどうか
        /// </summary>
        public bool IsPopupOpen
        {
            get
            {
                return _IsPopupOpen;
            }
            set
            {
                // Only a real change of state raises notices, so setting the same value again does
                // nothing.
                if (_IsPopupOpen != value)
                {
                    _IsPopupOpen = value;

                    // Notify 
                    base.OnPropertyChanged("IsPopupOpen");
                    // Both sizes are computed from the main window when they are read, so raising
                    // them on each toggle lets the view pick up any resize of the main window
                    // since the last opening.
                    base.OnPropertyChanged("ContentWidth");
                    base.OnPropertyChanged("ContentHeight");
                }
            }
        }
        public double ContentWidth
        {
            get
            {
                if (this.SubViewModelContent != null
                    && IsStretchContents(this.SubViewModelContent.BoxEntity.BoxType) == true)
                {
                    // For example, a main window 1280 wide gives a content width of 1130.
                    return Application.Current.MainWindow.ActualWidth - 150;
                }
                else
                {
                    // In WPF a Width or Height of NaN means automatic sizing, so non-stretched
                    // content takes its natural size.
                    return Double.NaN;
                }
            }
        }

        public double ContentHeight
        {
            get
            {
                if (this.SubViewModelContent != null
                    && IsStretchContents(this.SubViewModelContent.BoxEntity.BoxType) == true)
                {
                    // For example, a main window 800 high gives a content height of 700.
                    return Application.Current.MainWindow.ActualHeight - 100;
                }
                else
                {
                    return Double.NaN;
                }
            }
        }

        public ICommand CloseBtnCmd
        {
            get
            {
                // The command is created once on first read and the same instance is returned
                // until dispose clears it.
                if (_CloseBtnCommand == null)
                {
                    _CloseBtnCommand = new DelegateCommand(CloseBtnExecute);
                }
                return _CloseBtnCommand;
            }
        }
        public void CloseBtnExecute()
        {
            // Closing goes through the property, so the popup and size notices fire only if the
            // popup was open.
            this.IsPopupOpen = false;
        }
        /// <summary>
        /// 表示するコンテンツ用の ViewModel をセットする.
        /// </summary>
        /// <param name="vmSub">SubViewModel</param>
        public void SetItemViewModel(ISubViewModel vmSub)
        {
            // This is the only way to set the content from outside, because the property setter is
            // private.
            this.SubViewModelContent = vmSub;
        }

        private bool IsStretchContents(BoxType nBoxType)
        {
            switch(nBoxType)
            {
                // Only these four box types stretch to the main window; every other BoxType falls
                // to the default branch and is sized automatically.
                case BoxType.IFLicence:
                case BoxType.IFStatus:
                case BoxType.DeviceHwDate:
                case BoxType.DeviceIpAddr:
                    return true;
                default:
                    return false;
            }
        }
    }
}
