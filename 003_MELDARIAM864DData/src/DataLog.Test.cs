using System;

namespace MELDARIA.M864D.Data
{
    public partial class DataLog
    {
        /// <summary>
        /// 保持しているリアルタイムログで保守画面の表示を更新する（主画面の部品確認用）
        /// </summary>
        public void TestMethod()
        {
            // This only raises the refresh. RealTimeLogs itself is not changed.
            if (NotifyRefreshRealTimeLogView != null)
            {
                NotifyRefreshRealTimeLogView(this, EventArgs.Empty);
            }
        }
    }
}
