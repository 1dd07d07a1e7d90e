using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// 1チャンネル分のグラフ線の表示状態（非表示・バイパス表示）を保持するデータクラス
    /// </summary>
    public class GraphLineInfoDataObj : DataModelBase
    {
        private bool _IsLineHidden;
        private bool _IsLineBypass;

        public GraphLineInfoDataObj(int nChannel)
        {
            // The channel is fixed at construction and has no public setter.
            Channel = nChannel;
        }

        /// <summary>チャンネル（0 始まり）</summary>
        public int Channel { get; private set; }

        /// <summary>線を表示しない</summary>
        public bool IsLineHidden
        {
            get { return _IsLineHidden; }
            set
            {
                // An unchanged value returns early, so bindings are notified only on a real
                // change.
                if (_IsLineHidden == value) return;
                _IsLineHidden = value;
                OnNotifyPropertyChanged("IsLineHidden");
            }
        }

        /// <summary>EQ を掛けない（バイパス）特性で線を描く</summary>
        public bool IsLineBypass
        {
            get { return _IsLineBypass; }
            set
            {
                if (_IsLineBypass == value) return;
                _IsLineBypass = value;
                OnNotifyPropertyChanged("IsLineBypass");
            }
        }
    }
}
