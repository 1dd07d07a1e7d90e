using System;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// SAFE SET用 レイヤー設定ビューモデル
    /// 1レイヤー分のセーフセット項目（編集用）、または複数レイヤーを重ねたプレビューを保持する
    /// </summary>
    public class SafeSetLayerViewModel : DataViewModelBase
    {
        #region フィールド
        /// <summary>
        /// All eight children are replaced together by InitViewModels or InitPreviewViewModels, and
        /// NotifyViewModelsChanged tells the bindings about the new instances.
        /// </summary>
        private SafeSetStereoInputViewModel _StereoInputViewModel;
        private SafeSetMonoOutputViewModel _MonoOutputViewModel1;
        private SafeSetMonoOutputViewModel _MonoOutputViewModel2;
        private SafeSetRecOutViewModel _RecOutViewModel;
        private SafeSetMatrixRowStereoInputViewModel _MatrixStereoInputViewModel1;
        private SafeSetMatrixRowStereoInputViewModel _MatrixStereoInputViewModel2;
        private SafeSetMatrixRowRecOutViewModel _MatrixRecOutViewModelL;
        private SafeSetMatrixRowRecOutViewModel _MatrixRecOutViewModelR;

        /// <summary>
        /// プレビュー前に編集内容をDataObjへ反映させる処理
        /// </summary>
        private Action _dlgReflectDataObj;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 編集用（1レイヤー分）
        /// </summary>
        public SafeSetLayerViewModel(ChangeSafeLayer nLayer, ChangeSafeConfigDataObj objData)
            : base(objData)
        {
            try
            {
                // Layer must be set before InitViewModels, because that method reads this layer's
                // Set3 and Set5 data.
                this.Layer = nLayer;
                this.IsPreview = false;
                this.InitViewModels();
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
        public SafeSetLayerViewModel(ChangeSafeConfigDataObj objData, Action dlgReflectDataObj)
            : base(objData)
        {
            try
            {
                // Preview mode leaves Layer unset. This delegate lets the editing views push their
                // unsaved checks into DataObj before a preview is merged.
                this._dlgReflectDataObj = dlgReflectDataObj;
                this.IsPreview = true;
                this.InitPreviewViewModels();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region プロパティ
        private ChangeSafeConfigDataObj DataObj
        {
            get { return _data as ChangeSafeConfigDataObj; }
        }

        /// <summary>
        /// 対象レイヤー（プレビュー時は未使用）
        /// </summary>
        public ChangeSafeLayer Layer { get; private set; }

        /// <summary>
        /// プレビューか
        /// </summary>
        public bool IsPreview { get; private set; }

        public SafeSetStereoInputViewModel StereoInputViewModel { get { return _StereoInputViewModel; } }
        public SafeSetMonoOutputViewModel MonoOutputViewModel1 { get { return _MonoOutputViewModel1; } }
        public SafeSetMonoOutputViewModel MonoOutputViewModel2 { get { return _MonoOutputViewModel2; } }
        public SafeSetRecOutViewModel RecOutViewModel { get { return _RecOutViewModel; } }
        public SafeSetMatrixRowStereoInputViewModel MatrixStereoInputViewModel1 { get { return _MatrixStereoInputViewModel1; } }
        public SafeSetMatrixRowStereoInputViewModel MatrixStereoInputViewModel2 { get { return _MatrixStereoInputViewModel2; } }
        public SafeSetMatrixRowRecOutViewModel MatrixRecOutViewModelL { get { return _MatrixRecOutViewModelL; } }
        public SafeSetMatrixRowRecOutViewModel MatrixRecOutViewModelR { get { return _MatrixRecOutViewModelR; } }
        #endregion

        #region メソッド
        /// <summary>
        /// レイヤーのセーフセットDataObjからビューモデルを作り直す
        /// </summary>
        public void InitViewModels()
        {
            // Set3 holds the channel flags and Set5 holds the matrix row flags. Both must be
            // present as these types for the layer, because the results are used without a null
            // check.
            ChangeSafeSet3DataObj objSet3 = this.DataObj.GetSafeSetDataObj(this.Layer, ChangeSafeSet.Set3) as ChangeSafeSet3DataObj;
            ChangeSafeSet5DataObj objSet5 = this.DataObj.GetSafeSetDataObj(this.Layer, ChangeSafeSet.Set5) as ChangeSafeSet5DataObj;

            this._StereoInputViewModel = new SafeSetStereoInputViewModel(objSet3.STInFlag);
            this._MonoOutputViewModel1 = new SafeSetMonoOutputViewModel(objSet3.MonoOutFlagA, false);
            this._MonoOutputViewModel2 = new SafeSetMonoOutputViewModel(objSet3.MonoOutFlagB, true);
            this._RecOutViewModel = new SafeSetRecOutViewModel(objSet3.RECOutFlag);
            this._MatrixStereoInputViewModel1 = new SafeSetMatrixRowStereoInputViewModel(objSet5.STInFlagA);
            this._MatrixStereoInputViewModel2 = new SafeSetMatrixRowStereoInputViewModel(objSet5.STInFlagB);
            this._MatrixRecOutViewModelL = new SafeSetMatrixRowRecOutViewModel(objSet5.RECOutFlagL, StereoLR.ST_L);
            this._MatrixRecOutViewModelR = new SafeSetMatrixRowRecOutViewModel(objSet5.RECOutFlagR, StereoLR.ST_R);
            // Bound views keep the old instances until every property is raised again.
            this.NotifyViewModelsChanged();
        }

        /// <summary>
        /// プレビュー用ビューモデルを作り直す（全項目チェックなし）
        /// </summary>
        public void InitPreviewViewModels()
        {
            // Preview children start with no flags set. They are filled only through
            // ChangePreviewLayer.
            this._StereoInputViewModel = new SafeSetStereoInputViewModel();
            this._MonoOutputViewModel1 = new SafeSetMonoOutputViewModel(false);
            this._MonoOutputViewModel2 = new SafeSetMonoOutputViewModel(true);
            this._RecOutViewModel = new SafeSetRecOutViewModel();
            this._MatrixStereoInputViewModel1 = new SafeSetMatrixRowStereoInputViewModel();
            this._MatrixStereoInputViewModel2 = new SafeSetMatrixRowStereoInputViewModel();
            this._MatrixRecOutViewModelL = new SafeSetMatrixRowRecOutViewModel(StereoLR.ST_L);
            this._MatrixRecOutViewModelR = new SafeSetMatrixRowRecOutViewModel(StereoLR.ST_R);
            this.NotifyViewModelsChanged();
        }

        /// <summary>
        /// チェック状態をレイヤーのセーフセットDataObjへ反映する
        /// </summary>
        public void ReflectChangeSafeSetDataObjects()
        {
            // A preview shows several layers merged together, so it has nothing of its own to
            // write back.
            if (this.IsPreview) { return; }

            ChangeSafeSet3DataObj objSet3 = this.DataObj.GetSafeSetDataObj(this.Layer, ChangeSafeSet.Set3) as ChangeSafeSet3DataObj;
            ChangeSafeSet5DataObj objSet5 = this.DataObj.GetSafeSetDataObj(this.Layer, ChangeSafeSet.Set5) as ChangeSafeSet5DataObj;

            // The argument order must match AttatchFlags: stereo in, mono out A, mono out B, then
            // rec out. Set5 follows the same pattern: bus A, bus B, rec L, rec R.
            objSet3.AttatchFlags(this._StereoInputViewModel.GetSafeSetFlag(),
                                 this._MonoOutputViewModel1.GetSafeSetFlag(),
                                 this._MonoOutputViewModel2.GetSafeSetFlag(),
                                 this._RecOutViewModel.GetSafeSetFlag());
            objSet5.AttatchFlags(this._MatrixStereoInputViewModel1.GetSafeSetFlag(),
                                 this._MatrixStereoInputViewModel2.GetSafeSetFlag(),
                                 this._MatrixRecOutViewModelL.GetSafeSetFlag(),
                                 this._MatrixRecOutViewModelR.GetSafeSetFlag());
        }

        /// <summary>
        /// プレビュー対象レイヤーのセーフセット項目を重ねて表示する
        /// </summary>
        /// <param name="nPreviewLayer">表示するレイヤー（ビット和）</param>
        public void ChangePreviewLayer(ChangeSafePreviewLayer nPreviewLayer)
        {
            // 編集中の内容を先にDataObjへ反映
            if (this._dlgReflectDataObj != null)
            {
                // This runs first so the merge below reads the latest edits rather than stale
                // values in DataObj.
                this._dlgReflectDataObj();
            }

            // Each flag set starts empty and collects the bitwise OR of every selected layer. An
            // item therefore shows as set if any shown layer sets it.
            ChangeSafeSetStereoInputFlags nSTIn = 0;
            ChangeSafeSetMonoOutputFlags nMonoOutA = 0;
            ChangeSafeSetMonoOutputFlags nMonoOutB = 0;
            ChangeSafeSetRecOutputFlags nRecOut = 0;
            ChangeSafeSetStereoInputBusFlags nSTInBusA = 0;
            ChangeSafeSetStereoInputBusFlags nSTInBusB = 0;
            ChangeSafeSetRecOutputBusFlags nRecOutBusL = 0;
            ChangeSafeSetRecOutputBusFlags nRecOutBusR = 0;

            foreach (ChangeSafeLayer nLayer in Enum.GetValues(typeof(ChangeSafeLayer)))
            {
                // Layer1=1,Layer2=2,Layer3=4,Layer4=8
                ChangeSafePreviewLayer nBit = (ChangeSafePreviewLayer)(1 << ((int)nLayer - 1));
                // Layers whose bit is missing from the mask are skipped; for example, a mask of 5
                // merges Layer1 and Layer3 only. An empty mask leaves every flag at zero.
                if ((nPreviewLayer & nBit) != nBit) { continue; }

                ChangeSafeSet3DataObj objSet3 = this.DataObj.GetSafeSetDataObj(nLayer, ChangeSafeSet.Set3) as ChangeSafeSet3DataObj;
                ChangeSafeSet5DataObj objSet5 = this.DataObj.GetSafeSetDataObj(nLayer, ChangeSafeSet.Set5) as ChangeSafeSet5DataObj;
                nSTIn |= objSet3.STInFlag;
                nMonoOutA |= objSet3.MonoOutFlagA;
                nMonoOutB |= objSet3.MonoOutFlagB;
                nRecOut |= objSet3.RECOutFlag;
                nSTInBusA |= objSet5.STInFlagA;
                nSTInBusB |= objSet5.STInFlagB;
                nRecOutBusL |= objSet5.RECOutFlagL;
                nRecOutBusR |= objSet5.RECOutFlagR;
            }

            // The merged flags are pushed to the children only after all selected layers have been
            // combined.
            this._StereoInputViewModel.ChangePreviewLayer(nSTIn);
            this._MonoOutputViewModel1.ChangePreviewLayer(nMonoOutA);
            this._MonoOutputViewModel2.ChangePreviewLayer(nMonoOutB);
            this._RecOutViewModel.ChangePreviewLayer(nRecOut);
            this._MatrixStereoInputViewModel1.ChangePreviewLayer(nSTInBusA);
            this._MatrixStereoInputViewModel2.ChangePreviewLayer(nSTInBusB);
            this._MatrixRecOutViewModelL.ChangePreviewLayer(nRecOutBusL);
            this._MatrixRecOutViewModelR.ChangePreviewLayer(nRecOutBusR);
        }

        /// <summary>
        /// ビューモデル差し替えを通知
        /// </summary>
        private void NotifyViewModelsChanged()
        {
            OnPropertyChanged("StereoInputViewModel");
            OnPropertyChanged("MonoOutputViewModel1");
            OnPropertyChanged("MonoOutputViewModel2");
            OnPropertyChanged("RecOutViewModel");
            OnPropertyChanged("MatrixStereoInputViewModel1");
            OnPropertyChanged("MatrixStereoInputViewModel2");
            OnPropertyChanged("MatrixRecOutViewModelL");
            OnPropertyChanged("MatrixRecOutViewModelR");
        }
        #endregion
    }
}
