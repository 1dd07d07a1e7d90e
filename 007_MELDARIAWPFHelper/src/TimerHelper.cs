using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// キーごとの DispatcherTimer を管理する。
    /// ハンドラーの sender は DispatcherTimer で、その Tag に登録時のキーが入る。
    /// </summary>
    public class TimerHelper
    {
        #region Fields
        private readonly Dictionary<object, DispatcherTimer> m_dicTimer = new Dictionary<object, DispatcherTimer>();
        #endregion

        #region Methods
        /// <summary>
        /// タイマー登録
        /// </summary>
        public void RegisterTimer(object objKey, EventHandler dlgHandler)
        {
            // Stops any timer already registered under the key before replacing it. Its Tick
            // handler stays attached to the old instance. Registering never starts the timer.
            Stop(objKey);
            // A DispatcherTimer raises Tick on the dispatcher of the thread that creates it, so
            // register on the thread that should handle it.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Tag = objKey;
            timer.Tick += dlgHandler;
            // The indexer replaces a duplicate key. A null key throws here.
            m_dicTimer[objKey] = timer;
        }

        /// <summary>
        /// タイマー開始（ミリ秒）。動作中なら間隔を計り直す。
        /// </summary>
        public void Start(object objKey, int nInterval)
        {
            DispatcherTimer timer;
            // An unregistered key is ignored. Stopping before setting the interval restarts the
            // full interval even if the timer was running.
            if (m_dicTimer.TryGetValue(objKey, out timer))
            {
                timer.Stop();
                timer.Interval = TimeSpan.FromMilliseconds(nInterval);
                timer.Start();
            }
        }

        /// <summary>
        /// タイマー停止
        /// </summary>
        public void Stop(object objKey)
        {
            DispatcherTimer timer;
            // A null key is tolerated here. Start and IsEnabled throw on a null key because
            // Dictionary rejects it.
            if (objKey != null && m_dicTimer.TryGetValue(objKey, out timer))
            {
                timer.Stop();
            }
        }

        /// <summary>
        /// タイマー動作中か
        /// </summary>
        public bool IsEnabled(object objKey)
        {
            DispatcherTimer timer;
            return m_dicTimer.TryGetValue(objKey, out timer) && timer.IsEnabled;
        }

        /// <summary>
        /// 全タイマーを停止して登録を解除する
        /// </summary>
        public void Close()
        {
            foreach (DispatcherTimer timer in m_dicTimer.Values)
            {
                timer.Stop();
            }
            // Handlers are not detached. The cleared timers are just stopped and no longer
            // reachable through this class.
            m_dicTimer.Clear();
        }
        #endregion
    }
}
