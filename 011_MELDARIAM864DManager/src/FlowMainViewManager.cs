/*
 * Builds the flow main view model, with box labels and channel modules for each channel kind, and
 * keeps it showing the current contents view. The constructor walks every channel kind. For each
 * non-matrix kind it adds one label per box type of the flow view and one module view model per
 * channel. For the matrix kind it adds one MATRIX label and the matrix manager's box view model.
 * Box view models are fetched on demand through a delegate that calls the SPV view assistant. The
 * manager then subscribes to the contents view manager's change event and passes each new contents
 * view model on to the main view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using MELDARIA.M864D.Data;
using MELDARIA.M864D.Contents;
using MELDARIA.M864D.FlowMainView;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// フローメインビューマネージャ
    /// </summary>
    public class FlowMainViewManager : IMainViewManager
    {
        /// <summary>
        /// メインビューモデル
        /// </summary>
        private FlowMainViewModel _MainViewModel;
        //--------------------------------------------------------------------------------
        // 公開メソッド
        //--------------------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="assSPV"></param>
        public FlowMainViewManager(SPVViewAssistant assSPV)
        {
            try
            {
                // With a null assistant nothing is built or subscribed, and MainViewModel returns
                // null.
                if (assSPV != null)
                {
                    this._MainViewModel = new FlowMainViewModel();

                    // The module view models get this delegate instead of ready-made box view
                    // models, so a box view model is only requested from the assistant when a
                    // module asks for one by channel and box type.
                    Func<ChannelInfo, BoxType, IBoxViewModel> funcBoxViewModel =
                        (ChannelInfo nChInfo, BoxType nBoxType) =>
                            {
                                return assSPV.GetSPVBoxViewModel(nChInfo, nBoxType);
                            };
                    foreach (ChKind kind in DataConst.ChKindEnumeration())
                    {
                        
                        if (kind != ChKind.Matrix)
                        {
                            // Flow View ボックスラベル追加
                            List<BoxLabelViewModel> boxLabelViewModels = new List<BoxLabelViewModel>();

                            // Labels follow the order in which FlowViewModuleBoxTypeEnumeration
                            // yields the box types for this kind; they are added to the main view
                            // model as one label module per kind.
                            foreach (BoxType boxType in BoxSearchHelper.FlowViewModuleBoxTypeEnumeration(kind))
                            {
                                BoxLabelViewModel blvModel = new BoxLabelViewModel(boxType);
                                boxLabelViewModels.Add(blvModel);
                            }
                            this._MainViewModel.AddBoxLabelModuleViewModel(kind,
                                new BoxLabelModuleViewModel(boxLabelViewModels));

                            // モジュールビューモデル追加
                            foreach (ChannelInfo chInfo in ChannelInfo.ChannelInfoEnumeration(kind))
                            {
                                // Each module is built around the channel's GAIN box entity.
                                BoxEntity be = BoxEntity.GetBoxEntity(chInfo.ChKind, chInfo.Channel, BoxType.GAIN);

                                FlowModuleViewModelBase fmvModel = null;
                                // The module class follows the channel's kind; for a kind not
                                // listed here fmvModel keeps its null value and is passed on as
                                // such.
                                switch (chInfo.ChKind)
                                {
                                    case ChKind.MonoInput:
                                        fmvModel = new FlowModuleMonoInputViewModel(be, funcBoxViewModel);
                                        break;
                                    case ChKind.StereoInput:
                                        fmvModel = new FlowModuleStereoInputViewModel(be, funcBoxViewModel);
                                        break;
                                    case ChKind.MonoOutput:
                                        fmvModel = new FlowModuleMonoOutputViewModel(be, funcBoxViewModel);
                                        break;
                                    case ChKind.RecOutput:
                                        fmvModel = new FlowModuleRecOutputViewModel(be, funcBoxViewModel);
                                        break;
                                }
                                this._MainViewModel.AddModuleViewModel(kind, fmvModel);
                            }
                        }
                        else if(kind == ChKind.Matrix)
                        {
                            // Matrix ボックスラベル追加
                            List<BoxLabelViewModel> boxLabelViewModels = new List<BoxLabelViewModel>();

                            // The matrix section has a single MATRIX label, not one per box type.
                            BoxLabelViewModel blvModel = new BoxLabelViewModel(BoxType.MATRIX);
                            boxLabelViewModels.Add(blvModel);
                            this._MainViewModel.AddBoxLabelModuleViewModel(kind,
                                new BoxLabelModuleViewModel(boxLabelViewModels));

                            // モジュールビューモデル追加
                            var macMatManager = assSPV.GetMatrixManager();
                            // Without a matrix manager the main view model gets no matrix box view
                            // model.
                            if (macMatManager != null)
                            {
                                this._MainViewModel.SetMatrixBoxViewModel(macMatManager.BoxViewModel);
                            }
                        }
                    }
                    // コンテンツビューのイベントを、このビューで発生させる
                    assSPV.ContentsViewManager.NotifyContentsViewChangedEvent += new EventHandler<NotifyContentsViewChangedEventArgs>(ContentsViewManager_NotifyContentsChangedEvent);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        //--------------------------------------------------------------------------------
        // プロパティ
        //--------------------------------------------------------------------------------
        /// <summary>
        /// メインビューモデル
        /// </summary>
        public IMainViewModel MainViewModel
        {
            get
            {
                // Returns the concrete model as the IMainViewModel interface.
                return _MainViewModel;
            }
        }

        //--------------------------------------------------------------------------------
        // プライベートメソッド
        //--------------------------------------------------------------------------------
        /// <summary>
        /// コンテンツビュー　変更イベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentsViewManager_NotifyContentsChangedEvent(object sender, NotifyContentsViewChangedEventArgs e)
        {
            try
            {
                // Errors are only logged, so one failing update does not reach the code that
                // raises the event.
                this._MainViewModel.SetContentsView(e.ContentsViewModel);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
