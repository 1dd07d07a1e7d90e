/*
 * Tracks which box is the active operation target and, separately, which meter box is active,
 * keeping the previous value of each. Every change goes through ChangeAciveTargetBox, which is
 * reached from box-selection notifications, from unit ARC execution and from InitializeTargetBox.
 * It raises NotifyTargetBoxChangedEvent with the new and previous box. The single instance wires
 * its handlers in the private constructor. InitializeTargetBox seeds placeholder boxes so that the
 * first real change has a current box to clone.
 */
using System;

using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// 操作対象のBoxViewへの参照を管理する
    /// </summary>
    public sealed class TargetBoxManager
    {
        private static TargetBoxManager _Instance = new TargetBoxManager();

        /// <summary>
        /// ボックス選択通知のハンドラ。
        /// </summary>
        public EventHandler<NotifyBoxSelectedEventArgs> _NotifyBoxSelectedEventHandler;

        /// <summary>
        /// ターゲットボックスマネージャのシングルトンなインスタンスを取得する。
        /// </summary>
        public static TargetBoxManager Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// TargetBoxManager.
        /// </summary>
        private TargetBoxManager()
        {
            try
            {
                // Box selection is routed through this public delegate field, which code holding
                // the instance can invoke directly; an exception here is logged and rethrown, so
                // the static instance fails to initialize.
                _NotifyBoxSelectedEventHandler += new EventHandler<NotifyBoxSelectedEventArgs>(objState_NotifyBoxSelectEvent);
                DataDynamic.Instance.NotifyUnitARCExecuted += new EventHandler<NotifyUnitARCExecutedEventArgs>(DataDynamic_NotifyUnitARCExecuted);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region Public members

        /// <summary>
        /// 直前のターゲットボックス情報を取得する。
        /// </summary>
        public BoxEntity PreTargetBox
        {
            get;
            private set;
        }

        /// <summary>
        /// 現在のターゲットボックス情報を取得する。
        /// </summary>
        public BoxEntity ActiveTargetBox
        {
            get;
            private set;
        }

        /// <summary>
        /// 直前のメーターボックス情報を取得する。
        /// </summary>
        public BoxEntity PreMeterBox
        {
            get;
            private set;
        }

        /// <summary>
        /// 現在のメーターボックス情報を取得する。
        /// </summary>
        public BoxEntity ActiveMeterBox
        {
            get;
            private set;
        }
        #endregion

        #region Public event

        /// <summary>
        /// ターゲットボックスが変更されたときに発生する。
        /// </summary>
        public event EventHandler<NotifyTargetBoxChangedEventArgs> NotifyTargetBoxChangedEvent;

        #endregion

        #region Event Handler

        private void objState_NotifyBoxSelectEvent(object sender, NotifyBoxSelectedEventArgs e)
        {
            try
            {
               // Exceptions from the change, including those thrown by listeners, are logged and
               // not passed back to the sender.
               ChangeAciveTargetBox(e.EntBox, e.OpenView);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// UnitARCが実行されたイベントハンドラ。
        /// </summary>
        private void DataDynamic_NotifyUnitARCExecuted(object sender, NotifyUnitARCExecutedEventArgs e)
        {
            try
            {
                //NotifyTargetBoxChanged発生
                int nCh = e.CHNO;
                // The ARC channel number is reduced by one to form the mono output channel; for
                // example CHNO 3 selects the ARC box of channel 2, and the view is opened.
                BoxEntity entBox = BoxEntity.GetBoxEntity(ChKind.MonoOutput, nCh - 1, BoxType.ARC);
               
                //アクティブターゲットボックスを変更
                ChangeAciveTargetBox(entBox, true);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion

        #region Helper method

        /// <summary>
        /// ターゲットボックスを初期化する。
        /// </summary>
        public void InitializeTargetBox()
        {
            //こちらで仮の設定をしておかないとアサイン系が正常に表示されない
            if (ActiveTargetBox == null)
            {
                // Placeholder with ChKind.None so the following call has an ActiveTargetBox to
                // clone into PreTargetBox.
                ActiveTargetBox = BoxEntity.GetBoxEntity(ChKind.None, 0, BoxType.NONE);
            }
            // Both initial changes pass false, so listeners are notified without a request to open
            // a view; each change raises the event only if the box differs from the current one.
            ChangeAciveTargetBox(BoxEntity.GetBoxEntity(ChKind.MonoInput, 0, BoxType.FADER), false);

            if (ActiveMeterBox == null)
            {
                ActiveMeterBox = BoxEntity.GetBoxEntity(ChKind.None, 0, BoxType.NONE);
            }
            ChangeAciveTargetBox(BoxEntity.GetBoxEntity(ChKind.MonoInput, 0, BoxType.METER), false);
            
        }

        /// <summary>
        /// アクティブターゲットボックスを変更する。
        /// </summary>
        /// <param name="boxTarget">アクティブにするターゲットボックス情報</param>
        /// <param name="bOpenView">Viewも起動するならtrue、アクティブ状態を変更するのみならfalseを指定する</param>
        /// <returns>ターゲットボックス変更がされたか否かを返す。</returns>
        public bool ChangeAciveTargetBox(BoxEntity boxTarget, bool bOpenView)
        {
            if(boxTarget != null)
            {
                // Meter以外
                if (!boxTarget.IsMeter && !boxTarget.Equals(ActiveTargetBox))
                {
                    // The old value is saved before the new one is set; if ActiveTargetBox were
                    // still null here, the Clone call would throw.
                    PreTargetBox = ActiveTargetBox.Clone() as BoxEntity;
                    ActiveTargetBox = boxTarget.Clone() as BoxEntity;
                    if(NotifyTargetBoxChangedEvent != null)
                    {
                        // Listeners run synchronously after both properties are updated and
                        // receive the stored boxes.
                        NotifyTargetBoxChangedEvent(this, new NotifyTargetBoxChangedEventArgs(ActiveTargetBox, PreTargetBox, bOpenView));
                    }

                    return true;
                }
                // Meter
                else if (boxTarget.IsMeter && !boxTarget.Equals(ActiveMeterBox))
                {
                    PreMeterBox = ActiveMeterBox.Clone() as BoxEntity;
                    ActiveMeterBox = boxTarget.Clone() as BoxEntity;
                    if (NotifyTargetBoxChangedEvent != null)
                    {
                        NotifyTargetBoxChangedEvent(this, new NotifyTargetBoxChangedEventArgs(ActiveMeterBox, PreMeterBox, bOpenView));
                    }

                    return true;
                }
            }

            // False for null, or for a box equal to the active one of its kind; in those cases no
            // event is raised.
            return false;
        }
        #endregion
    }
}
