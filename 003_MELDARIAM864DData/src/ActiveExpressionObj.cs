/*
 * Tracks whether one box or meter is the current target, and lets a box ask to be selected. A
 * target change comes in through the public _NotifyTargetBoxChangedEventHandler delegate, which
 * the constructor wires to the private handler. That handler compares the previous and new target
 * with this object's BoxEntity and sets IsActive, whose setter raises a property change.
 * ChangeBoxSelect works the other way, raising NotifyBoxSelectEvent with this object's BoxEntity.
 */
namespace MELDARIA.M864D.Data
{
    #region using

    using MELDARIA.M864D.Contents;
    using MELDARIA.WPFHelper;
    using System;

    #endregion

    #region ActiveExpressionObj クラス

    /// <summary>
    /// TargetBoxを表現するためのIsActiveプロパティを有したクラス
    /// </summary>
    public class ActiveExpressionObj : MELDARIA.MVVMHelper.DataModelBase
    {
        #region プロパティの宣言と定義

        #region BoxEntity プロパティ
        /// <summary>
        /// このオブジェクトが保持しているBoxEntity
        /// </summary>
        public BoxEntity BoxEntity { get; private set; }
        #endregion

        #region メーターチャンネルのChInfoを取得するためのShortCutプロパティ
        /// <summary>
        /// メーターチャンネルのChInfoを取得するためのShortCutプロパティ
        /// </summary>
        public ChannelInfo ChInfo
        {
            get
            {
                // Nothing checks BoxEntity, so an object built with a null BoxEntity throws
                // NullReferenceException here.
                return this.BoxEntity.ChInfo;
            }
        }
        #endregion

        #region Boxかどうか判定するプロパティ
        /// <summary>
        /// Boxかどうか判定するプロパティ
        /// </summary>
        public bool IsBox
        {
            get
            {
                // A BoxEntity whose BoxType is BoxType.NONE stands for a meter rather than a
                // box, and the change handler treats the two cases differently.
                return (this.BoxEntity.BoxType != BoxType.NONE);
            }
        }
        #endregion

        #region IsActive プロパティ
        /// IsActive プロパティ
        private bool _IsActive;
        /// <summary>
        /// TargetBoxかどうか
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this._IsActive;
            }
            set
            {
                // The setter notifies on every assignment, even when the value is unchanged. The
                // handler's false-then-true sequence for a repeated target therefore raises two
                // notifications.
                this._IsActive = value;
                // Call OnPropertyChanged whenever the property is updated
                this.OnNotifyPropertyChanged("IsActive");
            }
        }
        #endregion

       #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化を行うコンストラクタ。
        /// </summary>
        public ActiveExpressionObj(BoxEntity entBox)
        {
            this.BoxEntity = entBox;
            // Any code that invokes this public delegate field reaches this object's handler.
            // Nothing in this class removes the handler again.
            _NotifyTargetBoxChangedEventHandler += TargetBoxManager_NotifyTargetBoxChangedEvent;
        }

        #endregion

        #region NotifyBoxSelectEvent イベントの定義
        private EventHandler<NotifyBoxSelectedEventArgs> _NotifyBoxSelectEventHandler;

        /// <summary>
        /// NotifyBoxSelectEventを登録・解除するためのEventハンドラ。
        /// </summary>
        public event EventHandler<NotifyBoxSelectedEventArgs> NotifyBoxSelectEvent
        {
            add { this._NotifyBoxSelectEventHandler += value; }
            remove { this._NotifyBoxSelectEventHandler -= value; }
        }
        #endregion

        /// <summary>
        /// This is a public field, not an event, so outside code can invoke it directly with
        /// NotifyTargetBoxChangedEventArgs. Outside code can also overwrite it, which drops the
        /// handler the constructor attached.
        /// </summary>
        public System.EventHandler<NotifyTargetBoxChangedEventArgs> _NotifyTargetBoxChangedEventHandler;

        #region TargetBoxManager_NotifyTargetBoxChangedEventメソッド
        /// <summary>
        /// TargetBoxManager型のNotifyTargetBoxChangedEventのシンクメソッド。
        /// </summary>
        /// <param name="sender">イベントレイザ</param>
        /// <param name="e">NotifyTargetBoxChangedEventArgs型のイベント発生に関するデータを保持するインスタンス。</param>
        private void TargetBoxManager_NotifyTargetBoxChangedEvent(object sender, NotifyTargetBoxChangedEventArgs e)
        {
            try
            {
                BoxEntity boxActive = e.ActiveBox;
                BoxEntity boxPre = e.PreBox;

                // 自分がBoxなら
                if (this.IsBox)
                {
                    // 切り替える前のTargetBoxと同じなら、IsActiveをfalseに設定する。
                    if (this.BoxEntity.IsSameBoxParam(e.PreBox))
                    {
                        // The clear runs before the set. When the previous and new target are the
                        // same box, IsActive therefore ends up true.
                        this.IsActive = false;
                    }

                    // 切り替えた後のTargetBoxと同じなら、IsActiveをtrueに設定する。
                    if (this.BoxEntity.IsSameBoxParam(e.ActiveBox))
                    {
                        this.IsActive = true;
                    }
                }
                else
                {
                    // Meters react only when the new target is not itself a meter; switching to a
                    // meter leaves every meter's IsActive as it was. Meters match on ChInfo with
                    // == rather than on box parameters, so a meter is marked for any box on its
                    // channel.
                    if (!boxActive.IsMeter)
                    {
                        // 切り替える前のBoxと同じChInfoを持ったメーターなら、IsActiveをfalseに設定する。
                        if (this.ChInfo == e.PreBox.ChInfo)
                        {
                            // The order is the same as for boxes, false first and then true.
                            // Moving between two boxes on one channel leaves the meter active.
                            this.IsActive = false;
                        }

                        // 切り替えた後のBoxと同じChInfoを持ったメーターなら、IsActiveをtrueに設定する。
                        if (this.ChInfo == e.ActiveBox.ChInfo)
                        {
                            this.IsActive = true;
                        }
                    }
                }
            }
            catch (Exception stEX)
            {
                // Exceptions are logged and not rethrown, so the raiser goes on to its other
                // handlers. This includes a null PreBox or ActiveBox dereferenced in the meter
                // branch.
                LoggingHelper.ErrorLog(stEX);
            }
        }
        #endregion

        #region ChangeBoxSelectメソッド
        /// <summary>
        /// Meters never raise the selection. For a box with subscribers, the arguments carry this
        /// BoxEntity and the caller's bOpenView unchanged.
        /// </summary>
        public void ChangeBoxSelect(bool bOpenView)
        {
            if (this.IsBox && _NotifyBoxSelectEventHandler != null)
            {
                _NotifyBoxSelectEventHandler(this, new NotifyBoxSelectedEventArgs(this.BoxEntity, bOpenView));
            }
        }
        #endregion
    }
    #endregion
}
