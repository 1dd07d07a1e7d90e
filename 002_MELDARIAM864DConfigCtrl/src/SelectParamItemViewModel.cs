/*
 * Edits one parameter slot of an ExtCmdDataObj. ParamNo selects a byte in the object's StreamData,
 * and that byte is the selected position in ParamItems. ParamItems starts with an entry built from
 * null, followed by the supplied parameter items. The view model subscribes to the data object's
 * PropertyChanged and re-raises SelectedParamIndex when StreamData changes; the owner reassigns
 * DataObj, which moves the subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// パラメータ選択の各アイテムのViewModel
    /// </summary>
    public class SelectParamItemViewModel : ViewModelBase
    {
        #region フィールド
        /// <summary>
        /// データオブジェクト
        /// </summary>
        private ExtCmdDataObj _DataObj;

        // パラメータのリスト
        private ObservableCollection<ParamListItemViewModel> _ParamItems = new ObservableCollection<ParamListItemViewModel>();
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SelectParamItemViewModel(int nParamNo, ExtCmdDataObj objData, List<ExtCmdParamDataObj> colParamItems)
        {
            // DataObj is assigned after ParamItems is filled, so the SelectedParamIndex
            // notification raised by its setter comes when the list is already complete. Failures
            // are logged and rethrown.
            try
            {
                // フィールドに代入
                ParamNo = nParamNo;

                // 文字列部分生成
                _ParamItems.Add(new ParamListItemViewModel(null)); // 空白対応

                // パラメータ値
                foreach (ExtCmdParamDataObj item in colParamItems)
                {
                    // List position k holds colParamItems[k - 1]; position 0 is the blank entry.
                    _ParamItems.Add(new ParamListItemViewModel(item));
                }

                // データオブジェクトは最後ね
                DataObj = objData;
            }
            catch (Exception exp)
            {
                WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// データオブジェクト
        /// </summary>
        public ExtCmdDataObj DataObj
        {
            private get
            {
                // データオブジェクト返却
                return _DataObj;
            }
            // Swapping unsubscribes the previous object first, so only the current object can
            // trigger updates; null leaves it unsubscribed.
            set
            {
                // 前オブジェクトの
                // イベントハンドラを削除
                if (this._DataObj != null)
                {
                    this._DataObj.PropertyChanged
                     -= DataObj_PropertyChanged;
                }

                // オブジェクト代入
                this._DataObj = value;

                // イベントハンドラを追加
                if (this._DataObj != null)
                {
                    this._DataObj.PropertyChanged
                     += DataObj_PropertyChanged;
                }

                // 通知
                OnPropertyChanged("SelectedParamIndex");
            }
        }

        private int ParamNo { get; set; }

        /// <summary>
        /// タイトル(パラメータ⁕:)
        /// </summary>
        public string TitleText
        {
            // ParamNo 3 gives "Param 3 : ".
            get 
            {
                // パラメータ番号から生成
                return "Param " + ParamNo.ToString() + " : ";
            }
        }

        /// <summary>
        /// パラメータのリスト
        /// </summary>
        public ObservableCollection<ParamListItemViewModel> ParamItems
        {
            get
            {
                return _ParamItems;
            }
        }

        /// <summary>
        /// パラメータのインデックス(アサイン時点完了)
        /// </summary>
        public int SelectedParamIndex
        {
            // ParamNo is one-based: ParamNo 1 reads StreamData[0]. A byte of 0 selects the blank
            // entry and 2 selects the second supplied parameter.
            get
            {
                // パラメータが示す位置のインデックスを返却する
                return DataObj.StreamData[ParamNo - 1];
                
            }
            // The selected position is stored as a byte in this slot of StreamData and the change
            // is raised directly.
            set
            {
                // パラメータが示す位置のインデックスを代入
                DataObj.StreamData[ParamNo - 1] = (byte)value;

                // プロパティの動作を更新
                OnPropertyChanged("SelectedParamIndex");
            }
        }
        #endregion

        #region データ更新イベント
        /// <summary>
        /// 内部データ更新イベント発生時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Exceptions are logged and swallowed so they do not reach the data object's
            // notification.
            try
            {
                // 再計算
                if (e.PropertyName == "StreamData")
                {
                    OnPropertyChanged("SelectedParamIndex");
                }
            }
            catch (Exception exp)
            {
                WPFHelper.LoggingHelper.ErrorLog(exp);
            }
        }
        #endregion

		
    }
}
