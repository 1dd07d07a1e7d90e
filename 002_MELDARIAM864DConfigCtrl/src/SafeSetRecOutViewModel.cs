/*
 * Holds the PC-volume safe-set state of the two record output channels, L and R, as two bools. It
 * converts between these bools and ChangeSafeSetRecOutputFlags. The constructor that takes flags
 * loads the bools from them for a real view. The parameterless constructor starts with no flags
 * and marks the instance as a preview. GetSafeSetFlag rebuilds flags from the bools, and
 * ChangePreviewLayer reloads the bools; the property setters raise the change notifications.
 */
using System;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// SafeSetFlag ビューモデルクラス
    /// </summary>
    public class SafeSetRecOutViewModel : ViewModelBase
    {
        /// <summary>
        /// PCボリューム状態変数
        /// </summary>
        bool _IsPcVol1;

        /// <summary>
        /// PCボリューム状態変数
        /// </summary>
        bool _IsPcVol2;

        /// <summary>
        /// 実ビュー
        /// </summary>
        /// <param name="nSafeSetFlag"></param>
        public SafeSetRecOutViewModel(ChangeSafeSetRecOutputFlags nSafeSetFlag)
        {
            try
            {
                // The flags are loaded before IsPreview is set, and both constructors keep that
                // order.
                this.SetSafeSetFlag(nSafeSetFlag);
                this.IsPreview = false; // 実ビューなら
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// プレビュービューの場合
        /// </summary>
        public SafeSetRecOutViewModel()
        {
            try
            {
                // A value of 0 means no flag bits, so both channels start unticked in the preview.
                this.SetSafeSetFlag((ChangeSafeSetRecOutputFlags)0);
                this.IsPreview = true; // プレビュービューなら
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ

        /// <summary>
        /// プレビュー時にtrueのまま
        /// </summary>
        public bool IsPreview { get; private set; }
        #region Setting Item

        #region

        /// <summary>
        /// 記録出力ch 表示テキスト
        /// </summary>
        public string ChText1 { get { return ("RecOut L"); } }
        /// <summary>
        /// 記録出力ch 表示テキスト
        /// </summary>
        public string ChText2 { get { return ("RecOut R"); } }
        /// <summary>
        /// 記録出力ch PC音量
        /// </summary>
        public bool IsPcVol1
        {
            // The setter always raises a notification, even when the value is unchanged.
            get { return this._IsPcVol1; }
            set
            {
                this._IsPcVol1 = value;
                this.OnPropertyChanged("IsPcVol1");
            }
        }
        /// <summary>
        /// 記録出力ch PC音量
        /// </summary>
        public bool IsPcVol2
        {
            get { return this._IsPcVol2; }
            set
            {
                this._IsPcVol2 = value;
                this.OnPropertyChanged("IsPcVol2");
            }
        }

        /// <summary>
        /// SafeSetFlagの取得
        /// </summary>
        /// <returns></returns>
        public ChangeSafeSetRecOutputFlags GetSafeSetFlag()
        {
            // Starts from no flags and ORs in one bit per ticked channel. Only IsPcVol2 ticked
            // gives R_PCVOL; both ticked give L_PCVOL | R_PCVOL. Bits from other flags passed in
            // earlier are not carried over.
            ChangeSafeSetRecOutputFlags tmpSetFlag = (ChangeSafeSetRecOutputFlags)0;

            if (this.IsPcVol1)
                tmpSetFlag = tmpSetFlag | ChangeSafeSetRecOutputFlags.L_PCVOL;
            if (this.IsPcVol2)
                tmpSetFlag = tmpSetFlag | ChangeSafeSetRecOutputFlags.R_PCVOL;

            return (tmpSetFlag);
        }
        #endregion

        #endregion

        #endregion

        #region メソッド

        /// <summary>
        /// SafeSetFlagの設定
        /// </summary>
        /// <param name="nFlag"></param>
        private void SetSafeSetFlag(ChangeSafeSetRecOutputFlags nFlag)
        {
            // Each channel is tested for its own bit. The values go through the setters, so bound
            // controls refresh.
            this.IsPcVol1 = nFlag.HasFlag(ChangeSafeSetRecOutputFlags.L_PCVOL) ? true : false;
            this.IsPcVol2 = nFlag.HasFlag(ChangeSafeSetRecOutputFlags.R_PCVOL) ? true : false;
        }

        /// <summary>
        /// プレビュー状態を再設定
        /// </summary>
        /// <param name="nFlag"></param>
        public void ChangePreviewLayer(ChangeSafeSetRecOutputFlags nFlag)
        {
            // Only the channel states are reloaded here; IsPreview keeps the value its constructor
            // gave it.
            this.SetSafeSetFlag(nFlag);
        }

        #endregion
    }
}
