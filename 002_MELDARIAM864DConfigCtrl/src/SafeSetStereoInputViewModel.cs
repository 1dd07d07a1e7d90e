/*
 * Maps a stereo input safe-set flag word to eight bindable checks: trim, PC volume, external
 * volume and tone for each of two stereo inputs. SetSafeSetFlag decodes each bit into its
 * property, and each setter raises a change notification so the view updates. GetSafeSetFlag
 * rebuilds the flag word from the current checks. The object is built either from real flags or,
 * as a preview, from zero flags with IsPreview set; ChangePreviewLayer later decodes new flags
 * into the same properties.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// セーフセット項目マトリクスステレオ入力ViewModel
    /// </summary>
    public class SafeSetStereoInputViewModel : ViewModelBase
    {
        #region Field
        /// <summary>
        /// One backing field per check; the suffix 1 or 2 picks the stereo input channel.
        /// </summary>
        private Boolean _IsTrim1;
        private Boolean _IsPcVol1;
        private Boolean _IsExtVol1;
        private Boolean _IsTone1;
		private Boolean _IsTrim2;
		private Boolean _IsPcVol2;
		private Boolean _IsExtVol2;
		private Boolean _IsTone2;
        #endregion

        public SafeSetStereoInputViewModel(ChangeSafeSetStereoInputFlags nSafeSetFlag)
        {
            try
            {
				// Decoding raises PropertyChanged for all eight properties; a failure is logged
				// and rethrown, so construction fails.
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
        public SafeSetStereoInputViewModel()
        {
            try
            {
                // Zero flags clear all eight checks for the preview instance.
                this.SetSafeSetFlag(0);
				this.IsPreview = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// プレビュー用フラグ
        /// </summary>
        public Boolean IsPreview
        {
            // Set only by the two constructors and fixed after that.
            get;
            private set;
        }
        /// <summary>
		/// ステレオIN Ch.1 文字列
        /// </summary>
        public String ChText1
        {
            get
            {
				// Fixed text that is not taken from the localized resources.
				return "StereoIn 1";
            }
        }
        /// <summary>
		/// ステレオIN Ch.2 文字列
        /// </summary>
        public String ChText2
        {
            get
            {
				return "StereoIn 2";
            }
        }

        public Boolean IsTrim1
        {
            get
            {
                return this._IsTrim1;
            }
            set
            {
                this._IsTrim1 = value;
                // The string passed to OnPropertyChanged must match the property name exactly, or
                // bound controls will not refresh; the same holds for the other seven setters.
                this.OnPropertyChanged("IsTrim1");
            }
        }
        public Boolean IsPcVol1
        {
            get
            {
                return this._IsPcVol1;
            }
            set
            {
                this._IsPcVol1 = value;
                this.OnPropertyChanged("IsPcVol1");
            }
        }
        public Boolean IsExtVol1
        {
            get
            {
                return this._IsExtVol1;
            }
            set
            {
                this._IsExtVol1 = value;
                this.OnPropertyChanged("IsExtVol1");
            }
        }
        public Boolean IsTone1
        {
            get
            {
                return this._IsTone1;
            }
            set
            {
                this._IsTone1 = value;
                this.OnPropertyChanged("IsTone1");
            }
        }

        public Boolean IsTrim2
        {
            get
            {
                return this._IsTrim2;
            }
            set
            {
                this._IsTrim2 = value;
                this.OnPropertyChanged("IsTrim2");
            }
        }
        public Boolean IsPcVol2
        {
            get
            {
                return this._IsPcVol2;
            }
            set
            {
                this._IsPcVol2 = value;
                this.OnPropertyChanged("IsPcVol2");
            }
        }
        public Boolean IsExtVol2
        {
            get
            {
                return this._IsExtVol2;
            }
            set
            {
                this._IsExtVol2 = value;
                this.OnPropertyChanged("IsExtVol2");
            }
        }
        public Boolean IsTone2
        {
            get
            {
                return this._IsTone2;
            }
            set
            {
                this._IsTone2 = value;
                this.OnPropertyChanged("IsTone2");
            }
        }

        /// <summary>
        /// 現在のチェック状態を反映したセーフセット項目フラグを返す
        /// </summary>
        /// <returns></returns>
        public ChangeSafeSetStereoInputFlags GetSafeSetFlag()
        {
            // Each check adds its own bit. For example, IsTrim1 and IsTone2 checked give
            // ST1_TRIM|ST2_TONE, and no checks give 0.
            ChangeSafeSetStereoInputFlags ret = 0;
            if (this.IsTrim1)
            {
                ret |= ChangeSafeSetStereoInputFlags.ST1_TRIM;
            }
            if (this.IsPcVol1)
            {
                ret |= ChangeSafeSetStereoInputFlags.ST1_PCVOL;
            }
            if (this.IsExtVol1)
            {
                ret |= ChangeSafeSetStereoInputFlags.ST1_EXTVOL;
            }
            if (this.IsTone1)
            {
                ret |= ChangeSafeSetStereoInputFlags.ST1_TONE;
            }
            if (this.IsTrim2)
            {
                ret |= ChangeSafeSetStereoInputFlags.ST2_TRIM;
            }
            if (this.IsPcVol2)
            {
                ret |= ChangeSafeSetStereoInputFlags.ST2_PCVOL;
            }
            if (this.IsExtVol2)
            {
                ret |= ChangeSafeSetStereoInputFlags.ST2_EXTVOL;
            }
            if (this.IsTone2)
            {
                ret |= ChangeSafeSetStereoInputFlags.ST2_TONE;
            }
            return ret;
        }
        /// <summary>
        /// セーフセット項目フラグをチェック状態へ反映
        /// </summary>
        /// <param name="nFlag"></param>
        private void SetSafeSetFlag(ChangeSafeSetStereoInputFlags nFlag)
        {
            // Each test needs every bit of the named flag, and bits outside these eight are
            // ignored. Decoding ST1_TRIM|ST2_TONE and encoding again gives the same value back.
            this.IsTrim1 = ((nFlag & ChangeSafeSetStereoInputFlags.ST1_TRIM) == ChangeSafeSetStereoInputFlags.ST1_TRIM);
            this.IsPcVol1 = ((nFlag & ChangeSafeSetStereoInputFlags.ST1_PCVOL) == ChangeSafeSetStereoInputFlags.ST1_PCVOL);
            this.IsExtVol1 = ((nFlag & ChangeSafeSetStereoInputFlags.ST1_EXTVOL) == ChangeSafeSetStereoInputFlags.ST1_EXTVOL);
            this.IsTone1 = ((nFlag & ChangeSafeSetStereoInputFlags.ST1_TONE) == ChangeSafeSetStereoInputFlags.ST1_TONE);
            this.IsTrim2 = ((nFlag & ChangeSafeSetStereoInputFlags.ST2_TRIM) == ChangeSafeSetStereoInputFlags.ST2_TRIM);
            this.IsPcVol2 = ((nFlag & ChangeSafeSetStereoInputFlags.ST2_PCVOL) == ChangeSafeSetStereoInputFlags.ST2_PCVOL);
            this.IsExtVol2 = ((nFlag & ChangeSafeSetStereoInputFlags.ST2_EXTVOL) == ChangeSafeSetStereoInputFlags.ST2_EXTVOL);
            this.IsTone2 = ((nFlag & ChangeSafeSetStereoInputFlags.ST2_TONE) == ChangeSafeSetStereoInputFlags.ST2_TONE);
        }
        /// <summary>
        /// プレビュー用セーフセット項目フラグを反映
        /// </summary>
        /// <param name="nFlag"></param>
        public void ChangePreviewLayer(ChangeSafeSetStereoInputFlags nFlag)
        {
            // Public entry to the private decoder, used to show new flags on an existing instance.
            this.SetSafeSetFlag(nFlag);
        }
    }   // end of class
}
