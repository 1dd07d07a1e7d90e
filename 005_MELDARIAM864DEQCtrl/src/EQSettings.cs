using System.ComponentModel;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// EQ 画面の設定（ロック、Q 表示形式）。値はアプリケーション設定に保持し、変更を通知する
    /// </summary>
    public class EQSettings : INotifyPropertyChanged
    {
        private static EQSettings _Instance;

        private EQSettings()
        {
        }

        /// <summary>
        /// Created on the first call; every later caller shares that instance.
        /// </summary>
        public static EQSettings GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new EQSettings();
            }
            return _Instance;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds no state of its own. Every value is read from and written to M864DAppSettings.
        /// </summary>
        private M864DAppSettings AppSettings { get { return M864DAppSettings.GetInstance(); } }

        /// <summary>周波数ロック</summary>
        public bool IsFreqLock
        {
            get { return AppSettings.IsFreqLock; }
            set
            {
                // Notifies on every set, even when the value is unchanged.
                AppSettings.IsFreqLock = value;
                OnPropertyChanged("IsFreqLock");
            }
        }

        /// <summary>ゲインロック</summary>
        public bool IsGainLock
        {
            get { return AppSettings.IsGainLock; }
            set
            {
                AppSettings.IsGainLock = value;
                OnPropertyChanged("IsGainLock");
            }
        }

        /// <summary>Q 表示形式</summary>
        public QDispMode QDispMode
        {
            // Stored as an int. It is cast back as is, so any stored number becomes a QDispMode
            // value.
            get { return (QDispMode)AppSettings.QDispMode; }
            set
            {
                AppSettings.QDispMode = (int)value;
                OnPropertyChanged("QDispMode");
            }
        }

        private void OnPropertyChanged(string strPropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
        }
    }
}
