using System;

namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// ビューモデルからビューへ送るメッセージの基底クラス
    /// </summary>
    public class ViewModelMessage
    {
        /// <summary>
        /// 送信元は Messenger.Send に渡すので、ここでは保持しない
        /// </summary>
        public ViewModelMessage(object sender)
        {
        }
    }
}
