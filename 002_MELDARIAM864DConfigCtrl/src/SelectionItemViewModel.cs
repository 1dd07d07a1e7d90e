using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// 選択リストの1項目 (番号、表示文字列、選択可否)
    /// </summary>
    public class SelectionItemViewModel : ViewModelBase
    {
        public SelectionItemViewModel(int nItemNo, string strText)
        {
            this.ItemNo = nItemNo;
            this.Text = strText;
        }

        public int ItemNo { get; private set; }

        public string Text { get; private set; }

        private bool _IsEnabledCtrl = true;
        public bool IsEnabledCtrl
        {
            get { return _IsEnabledCtrl; }
            set
            {
                _IsEnabledCtrl = value;
                OnPropertyChanged("IsEnabledCtrl");
            }
        }
    }
}
