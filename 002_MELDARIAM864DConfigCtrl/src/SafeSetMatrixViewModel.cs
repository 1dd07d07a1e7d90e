/*
 * Provides row view models for a safe-set matrix in which each row is switched by a single IsAll
 * check. The abstract base derives layout values (which of the input or output rows is visible,
 * and the ALL button width) from two virtual properties that subclasses override. The stereo input
 * row and the Rec Out row each decode incoming bus flags into IsAll from the BUS1 bit, and encode
 * IsAll back into a full set of bus flags. Each row has a normal constructor and a preview
 * constructor that starts from zero flags and sets IsPreview; ChangePreviewLayer re-applies new
 * flags later.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.Windows;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// セーフセット項目マトリクスViewModelの基底クラス
    /// </summary>
    public abstract class SafeSetMatrixRowViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Backing field for IsAll; every write goes through the setter so that the view is
        /// notified.
        /// </summary>
        private Boolean _IsAll;

        public SafeSetMatrixRowViewModelBase() : base()
        {
        }

        /// <summary>
        /// プレビュー用フラグ
        /// </summary>
        public Boolean IsPreview { get; protected set; }
        
        /// <summary>
        /// Visible by default; the stereo input row overrides it to Collapsed and the Rec Out row
        /// to Hidden, and AllButtonWidth reads the result.
        /// </summary>
        public virtual Visibility IsSTMonoMarginVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// "ALL"ボタンの幅を返す
        /// </summary>
        public Double AllButtonWidth
        {
            get
            {
                // Stereo input row: IsOutput is false and the margin is Collapsed, so the width is
                // 215. Rec Out row: IsOutput is true, so the width is 170. A row that keeps both
                // base defaults also gets 170.
                if (this.IsOutput == false && this.IsSTMonoMarginVisibility != Visibility.Visible)
                {
                    return 215;
                }
                else
                {
                    return 170;
                }
            }
        }
        /// <summary>
        /// Base rows count as input rows; of the classes here, only the Rec Out row returns true.
        /// </summary>
        public virtual Boolean IsOutput
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        ///データ入力行の表示/非表示フラグ。非表示の時はデータ出力行を表示
        /// </summary>
        public Visibility IsInputVisibility
        {
            get
            {
                if (this.IsOutput)
                {
                    // Hidden rather than Collapsed, so the unused row keeps its layout space in
                    // WPF.
                    return Visibility.Hidden;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        /// <summary>
        ///データ出力行の表示/非表示フラグ。非表示の時はデータ入力行を表示
        /// </summary>
        public Visibility IsOutputVisibility
        {
            get
            {
                // Always the opposite of IsInputVisibility, so exactly one of the two rows is
                // shown.
                if (this.IsOutput)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        public Boolean IsAll
        {
            get
            {
                return this._IsAll;
            }
            set
            {
                // Raises the notification on every set, even when the value is unchanged.
                this._IsAll = value;
                this.OnPropertyChanged("IsAll");
            }
        }
    } // end of class

    /// <summary>
    /// セーフセット項目マトリクスステレオ入力ViewModel
    /// </summary>
    public class SafeSetMatrixRowStereoInputViewModel : SafeSetMatrixRowViewModelBase
    {
        #region Constructor
        public SafeSetMatrixRowStereoInputViewModel(ChangeSafeSetStereoInputBusFlags nSafeSetFlag)
        {
            try
            {
                // Decodes the given flags into IsAll; a failure is logged and rethrown, so
                // construction fails.
                this.SetSafeSetFlag(nSafeSetFlag);
                this.IsPreview = false;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// プレビュー用
        /// </summary>
        public SafeSetMatrixRowStereoInputViewModel()
        {
            try
            {
                // Zero flags leave IsAll false, so a preview row starts unchecked.
                this.SetSafeSetFlag((ChangeSafeSetStereoInputBusFlags)0);
                this.IsPreview = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion // end of Constructor

        /// <summary>
        /// モノフォニックかステレオか
        /// </summary>
        public override Visibility IsSTMonoMarginVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 現在のチェック状態を反映したセーフセット項目フラグを返す
        /// </summary>
        /// <returns></returns>
        public ChangeSafeSetStereoInputBusFlags GetSafeSetFlag()
        {
            // If IsAll is true the result is BUS1|BUS2|BUS3|BUS4|STMONO, otherwise 0; a partial
            // set of buses is never produced.
            ChangeSafeSetStereoInputBusFlags ret = 0;
            if (this.IsAll)
            {
                ret |= ChangeSafeSetStereoInputBusFlags.BUS1;
                ret |= ChangeSafeSetStereoInputBusFlags.BUS2;
                ret |= ChangeSafeSetStereoInputBusFlags.BUS3;
                ret |= ChangeSafeSetStereoInputBusFlags.BUS4;
                ret |= ChangeSafeSetStereoInputBusFlags.STMONO;
            }
            return ret;
        }
        /// <summary>
        /// セーフセット項目フラグをチェック状態へ反映
        /// </summary>
        /// <param name="nFlag"></param>
        private void SetSafeSetFlag(ChangeSafeSetStereoInputBusFlags nFlag)
        {
            // Only BUS1 decides. Flags with BUS2 alone give IsAll false, and GetSafeSetFlag then
            // returns 0, so the other bits do not survive a round trip.
            this.IsAll = ((nFlag & ChangeSafeSetStereoInputBusFlags.BUS1) == ChangeSafeSetStereoInputBusFlags.BUS1);
        }
        /// <summary>
        /// プレビュー用セーフセット項目フラグを反映
        /// </summary>
        /// <param name="nFlag"></param>
        public void ChangePreviewLayer(ChangeSafeSetStereoInputBusFlags nFlag)
        {
            // Reuses the decoder, so the view is refreshed through the IsAll setter's
            // notification.
            this.SetSafeSetFlag(nFlag);
        }
    }   // end of class

    /// <summary>
    /// セーフセット項目マトリクスRec Out ViewModel
    /// </summary>
    public class SafeSetMatrixRowRecOutViewModel : SafeSetMatrixRowViewModelBase
    {
        public SafeSetMatrixRowRecOutViewModel(ChangeSafeSetRecOutputBusFlags nSafeSetFlag, StereoLR nLR)
        {
            try
            {
                this.LR = nLR;
                this.SetSafeSetFlag(nSafeSetFlag);
                this.IsPreview = false;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// プレビュー用
        /// </summary>
        public SafeSetMatrixRowRecOutViewModel(StereoLR nLR)
        {
            try
            {
                this.LR = nLR;
                this.SetSafeSetFlag(0);
                this.IsPreview = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        private StereoLR LR
        {
            get;set;
        }

        public override Visibility IsSTMonoMarginVisibility
        {
            get
            {
                // Hidden sets the width rule's margin test aside, but IsOutput being true already
                // gives this row a width of 170.
                return Visibility.Hidden;
            }
        }
        public override Boolean IsOutput
        {
            get
            {
                // True switches this row to the output layout through IsInputVisibility and
                // IsOutputVisibility.
                return true;
            }
        }
        /// <summary>
        /// 現在のチェック状態を反映したセーフセット項目フラグを返す
        /// </summary>
        /// <returns></returns>
        public ChangeSafeSetRecOutputBusFlags GetSafeSetFlag()
        {
            // Same all-or-nothing encoding as the stereo input row, but without STMONO: either
            // BUS1 through BUS4, or 0.
            ChangeSafeSetRecOutputBusFlags ret = 0;
            if (this.IsAll)
            {
                ret |= ChangeSafeSetRecOutputBusFlags.BUS1;
                ret |= ChangeSafeSetRecOutputBusFlags.BUS2;
                ret |= ChangeSafeSetRecOutputBusFlags.BUS3;
                ret |= ChangeSafeSetRecOutputBusFlags.BUS4;
            }
            return ret;
        }
        /// <summary>
        /// セーフセット項目フラグをチェック状態へ反映
        /// </summary>
        /// <param name="nFlag"></param>
        private void SetSafeSetFlag(ChangeSafeSetRecOutputBusFlags nFlag)
        {
            // As with the stereo input row, only the BUS1 bit sets IsAll.
            this.IsAll = ((nFlag & ChangeSafeSetRecOutputBusFlags.BUS1) == ChangeSafeSetRecOutputBusFlags.BUS1);
        }
        /// <summary>
        /// プレビュー用セーフセット項目フラグを反映
        /// </summary>
        /// <param name="nFlag"></param>
        public void ChangePreviewLayer(ChangeSafeSetRecOutputBusFlags nFlag)
        {
            this.SetSafeSetFlag(nFlag);
        }
    }   // end of class
}
