/*
 * Abstract base for every module view model. It holds the box entity and derives the channel info,
 * channel name view model, activity state and brushes from it. The activity state comes from an
 * object that DataDynamic returns for the entity. Its IsActive changes are forwarded as IsActive
 * and IsActiveBrush notifications, so bound highlights refresh. Subclasses must pass the entity
 * through the base constructor, because every derived property reads BoxEntity.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.FaderCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.OperationMainView
{
    /// <summary>
    /// モジュールViewModelの抽象基底クラス
    /// </summary>
    public abstract class OperationModuleViewModelBase : ViewModelBase, IActiveExpressionViewModel
    {
        private FaderChNameViewModel _ChNameViewModel = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entBox">BOXエンティティ</param>
        protected OperationModuleViewModelBase(BoxEntity entBox)
        {
            try
            {
                // Must be set before the subscription on the next line, because ActiveObj looks up
                // its object by this entity.
                this.BoxEntity = entBox;
                // The subscription is made only here. ActiveObj queries DataDynamic on every read,
                // so if a later lookup returned a different object, its changes would not be
                // forwarded.
                this.ActiveObj.PropertyChanged += new PropertyChangedEventHandler(objActive_PropertyChanged);
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// BOXエンティティ
        /// </summary>
        public BoxEntity BoxEntity
        {
            get;
            private set;
        }

        /// <summary>
        /// チャンネル情報
        /// </summary>
        public ChannelInfo ChInfo
        {
            // Reads through BoxEntity on each access, so it throws if the entity was null.
            get { return this.BoxEntity.ChInfo; }
        }

        /// <summary>
        /// フェーダーチャンネル名ViewModel
        /// </summary>
        public FaderChNameViewModel ChNameViewModel
        {
            get
            {
                if (_ChNameViewModel == null)
                {
                    // Created on first read from the channel info and then reused by later reads.
                    _ChNameViewModel = new FaderChNameViewModel(this.ChInfo);
                }
                return _ChNameViewModel;
            }
        }

        /// <summary>
        /// 発音チェックオブジェクト
        /// </summary>
        public ActiveExpressionObj ActiveObj
        {
            get { return DataDynamic.Instance.GetActiveDataObj(this.BoxEntity); }
        }

        /// <summary>
        /// 発音中？
        /// </summary>
        public bool IsActive
        {
            get { return this.ActiveObj.IsActive; }
        }

        /// <summary>
        /// 発音中ブラシ
        /// </summary>
        public Brush IsActiveBrush
        {
            get
            {
                // Transparent when the module is inactive and the active-module brush otherwise.
                // It is evaluated on every read, so it follows ActiveObj once the IsActiveBrush
                // notification is raised.
                if (this.IsActive == false)
                {
                    return Brushes.Transparent;
                }
                else
                {
                    return ColorAttribute.GetFlowModuleActiveBrush();
                }
            }
        }

        /// <summary>
        /// チャンネル種別ブラシ
        /// </summary>
        public Brush ChKindBrush
        {
            // The brush is chosen by the channel kind and raises no change notification, so it is
            // read once by each binding.
            get { return ColorAttribute.GetChKindColorAttribute(this.ChInfo.ChKind); }
        }

        private void objActive_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only the IsActive property is forwarded, and other property changes on the
                // active object are ignored. Both names are raised, so bindings to either the flag
                // or the brush refresh.
                if (e.PropertyName == "IsActive")
                {
                    this.OnPropertyChanged("IsActive");
                    this.OnPropertyChanged("IsActiveBrush");
                }
            }
            catch (Exception err)
            {
                LoggingHelper.ErrorLog(err);
            }
        }
    }
}
