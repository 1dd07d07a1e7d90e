using System;

namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// ビューモデルからビューへ送るメッセージの基底クラス
    /// </summary>
    public class ViewModelMessage
    {
        public ViewModelMessage(object sender)
        {
            this.Sender = sender;
        }

        /// <summary>送信元(ビューモデル)</summary>
        public object Sender { get; private set; }
    }
}
