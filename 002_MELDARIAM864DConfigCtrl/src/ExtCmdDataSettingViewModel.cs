/*
 * Binds an ExtCmdDataObj for editing. Name, interval and the selected send target pass straight
 * through to the data object, and a collection of SelectParamItemViewModel items edits its
 * parameter selections. The target list and each parameter choice list start with an entry built
 * from null, so a stored value of 0 selects that leading entry. The view model subscribes to the
 * data object's PropertyChanged and maps its property names onto its own. Assigning DataObj moves
 * that subscription and hands the new object to every parameter item, so they all edit the same
 * command.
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
    /// 外部コマンド設定のViewModel
    /// </summary>
    public class ExtCmdDataSettingViewModel : ViewModelBase
    {
        #region フィールド
        /// <summary>
        /// データ部
        /// </summary>
        private ExtCmdDataObj _DataObj;

        /// <summary>
        /// 送信先リスト
        /// </summary>
        private ObservableCollection<TargetListItemViewModel> _TargetViewModels = new ObservableCollection<TargetListItemViewModel>();

        /// <summary>
        /// パラメータリスト
        /// </summary>
        private ObservableCollection<SelectParamItemViewModel> _SelectParamViewModels = new ObservableCollection<SelectParamItemViewModel>();
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData"></param>
        /// <param name="listTargetItems"></param>
        /// <param name="listParamItems"></param>
        public ExtCmdDataSettingViewModel(ExtCmdDataObj objData, List<ExtCmdTargetDataObj> listTargetItems, List<ExtCmdParamDataObj> listParamItems)
        {
            // Any failure while building the lists is logged and rethrown to the caller.
            try
            {
                // 変数にデータを代入する
                this.DataObj = objData;

                // 対象のリストをセットする
                TargetViewModels.Add(new TargetListItemViewModel(null));

                // Target entries follow the leading null entry, so list position k holds
                // listTargetItems[k - 1]; a Target value of 3 selects the third supplied item.
                foreach (ExtCmdTargetDataObj item in listTargetItems)
                {
                    TargetViewModels.Add(new TargetListItemViewModel(item));
                }

                // パラメータの列挙分作成
                foreach (int n in DataConst.NoEnumeration(12))
                {
                    // パラメータ選択ビューモデルを作成
                    _SelectParamViewModels.Add(new SelectParamItemViewModel(n, this.DataObj, listParamItems));
                }
            }
            catch (Exception exp)
            {
                // Logged before rethrowing so the failure is recorded even if the caller handles
                // it.
                WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 内部データ部
        /// </summary>
        public ExtCmdDataObj DataObj
        {
            private get
            {
                return _DataObj;
            }
            // The old object is unsubscribed before the new one is subscribed, so a replaced
            // object no longer drives this view model and a null value leaves it unsubscribed.
            set
            {
                // 前オブジェクトの
                // イベントハンドラを削除
                if (this._DataObj != null)
                {
                    this._DataObj.PropertyChanged
                     -= DataModel_NotifyPropertyChanged;
                }

                // オブジェクト代入
                this._DataObj = value;

                // イベントハンドラを追加
                if (this._DataObj != null)
                {
                    this._DataObj.PropertyChanged
                     += DataModel_NotifyPropertyChanged;
                }

                // 通知
                OnPropertyChanged("CmdNo");
                // All bound properties are re-raised because each reads from the new object; CmdNo
                // has no mapping in the data handler and is refreshed only here.
                OnPropertyChanged("NameText");
                OnPropertyChanged("SelectedTargetIndex");
                OnPropertyChanged("IntervalTime");

                // 派生側の通知を発行
                foreach (SelectParamItemViewModel viewmodel in SelectParamViewModels)
                {
                    // During construction this loop runs before the parameter items exist and does
                    // nothing; the items receive the object through their own constructor instead.
                    viewmodel.DataObj = this.DataObj;
                }
            }
        }

        /// <summary>
        /// コマンド№
        /// </summary>
        public int CmdNo
        {
            // Like the other pass-through properties, this throws if DataObj is null.
            get
            {
                // 内部オブジェクト値を返却
                return DataObj.CmdNo;
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string NameText
        {
            get
            {
                // 内部オブジェクト値を返却
                return DataObj.NameText;
            }
            set
            {
                // 内部オブジェクト値を設定
                DataObj.NameText = value;
            }
        }


        /// <summary>
        /// 送信先選択インデックス
        /// </summary>
        public int SelectedTargetIndex
        {
            get
            {
                // The stored target number doubles as the position in TargetViewModels.
                return (Int32)DataObj.Target;
            }
            // WPF selectors report -1 when nothing is selected; ignoring negative values keeps
            // that from being written into the unsigned Target.
            set
            {
                // マイナス値のときは何もしない
                if (value < 0) { return; }

                // インデックスを置き換える
                DataObj.Target = (UInt32)value;

                // プロパティの動作を更新
                OnPropertyChanged("SelectedTargetIndex");
            }
        }

        /// <summary>
        /// インターバル
        /// </summary>
        public int IntervalTime
        {
            get
            {
                // コマンド間隔を返却
                return (Int32)DataObj.Interval;
            }
            // The view's int is stored as UInt32 in the data object, and this property's own
            // change is raised here.
            set
            {
                // 送りコマンド間隔を置き換える
                DataObj.Interval = (UInt32)value;

                // プロパティの動作を更新
                OnPropertyChanged("IntervalTime");
            }
        }

        /// <summary>
        /// 送信先リストの取得
        /// </summary>
        public ObservableCollection<TargetListItemViewModel> TargetViewModels
        {
            get
            {
                return _TargetViewModels;
            }
        }

        /// <summary>
        /// パラメータリストの取得
        /// </summary>
        public ObservableCollection<SelectParamItemViewModel> SelectParamViewModels
        {
            get
            {
                return _SelectParamViewModels;
            }
        }
        #endregion
        #region データ更新イベント

        /// <summary>
        /// データ更新イベント発生時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DataModel_NotifyPropertyChanged(object sender,
                                                           PropertyChangedEventArgs e)
        {
            // Data-object property names differ from this view model's names, so each is mapped to
            // the property the view binds and unmatched names are ignored. Exceptions are logged
            // and swallowed so they do not propagate back into the data object's notification.
            try
            {
                // 送り先変更
                if (e.PropertyName == "Target")
                {
                    OnPropertyChanged("SelectedTargetIndex");
                }

                // インターバル変更
                if (e.PropertyName == "Interval")
                {
                    OnPropertyChanged("IntervalTime");
                }
                
                // 名称変更
                if (e.PropertyName == "NameText")
                {
                    OnPropertyChanged("NameText");
                }

            }
            catch (Exception exp)
            {
                WPFHelper.LoggingHelper.ErrorLog(exp);
            }
            return;
        }
        #endregion

    }
}
