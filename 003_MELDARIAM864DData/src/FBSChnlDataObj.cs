/*
 * Holds EQ channel data whose points are FBSPointDataObj, adding a channel-wide dynamic-mode flag
 * and guard-aware paste and clear. IsDynamicModeOn is derived from the points on each read and
 * pushed to every point on write. Because of that, each path that changes point modes here (point
 * property changes, paste, clear, dynamic clear and re-initialisation) raises the IsDynamicModeOn
 * notification itself. ClearAllDynamicFilter sends a clear request through DataDynamic when
 * online, or clears non-guarded points locally.
 */
namespace MELDARIA.M864D.Data
{
    #region using
    using System;
    using System.Windows.Threading;
    using System.ComponentModel;
    using System.Linq;
    using MELDARIA.MVVMHelper;
    using MELDARIA.WPFHelper;
    using System.Windows;
    using System.Runtime.CompilerServices;
    #endregion

    #region FBS用EQデータクラス
    /// <summary>
    /// FBS用EQデータクラス
    /// </summary>
    [Serializable]
    public class FBSChnlDataObj : EQChnlDataObj
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ。
        /// </summary>
        /// <param name="entBox">このオブジェクトが保持するBoxEntity</param>
        public FBSChnlDataObj(BoxEntity entBox)
            : base(entBox,7)
        {
        }
        #endregion

        #region DynamicMode確認プロパティ
        /// <summary>
        /// DynamicModeが各ポイントどれか一つでもONならtrue
        /// </summary>
        public bool IsDynamicModeOn
        {
            get
            {
                // The getter returns true as soon as one point has dynamic mode on; with no points
                // it stays false. The cast assumes every point is an FBSPointDataObj, which
                // CreateEQPoint below supplies.
                bool isOn = false;

                foreach (var point in this.EQPointList)
                {
                    if (((FBSPointDataObj)point).IsDynamicModeOn == true)
                    {
                        isOn = true;
                        break;
                    }
                }

                return isOn;
            }
            set
            {
                // Writes the same value to every point, then notifies once for the channel.
                // Setting false turns every point off, so the getter then reads false.
                foreach (var point in this.EQPointList)
                {
                    ((FBSPointDataObj)point).IsDynamicModeOn = value;
                }

                this.OnNotifyPropertyChanged("IsDynamicModeOn");
            }
        }
        #endregion

        #region EQPointのプロパティ変更を反映するメソッド
        /// <summary>
        /// EQPointのプロパティ変更内容を反映させるメソッド
        /// </summary>
        /// <param name="sender">イベントレイザ</param>
        /// <param name="e">イベント発生に関するデータを保持するインスタンス</param>
        public override void eqPoint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The base handling runs first. The extra step only re-raises IsDynamicModeOn, so
                // listeners to the channel flag follow a single point's change.
                base.eqPoint_PropertyChanged(sender, e);

                // IsDynamicModeOnが変更されたとき
                if (e.PropertyName == "IsDynamicModeOn")
                {
                    // IsDynamicModeOnの変更を通知する
                    this.OnNotifyPropertyChanged("IsDynamicModeOn");
                }                
            }
            catch (Exception stEX)
            {
                // Errors from the base handler or a listener are logged and not rethrown.
                LoggingHelper.ErrorLog(stEX);
            }
        }

        #endregion

        #region EQPointを再設定する
        /// <summary>
        /// EQPointをリセットする
        /// </summary>
        protected override void InitializeEQPoint()
        {
            // 親クラスの処理を呼び出す
            base.InitializeEQPoint();

            // IsDynamicModeOnの変更を通知する
            this.OnNotifyPropertyChanged("IsDynamicModeOn");
        }

        #endregion

        #region CreateEQPointメソッド
        /// <summary>
        /// 各ポイントに該当するオブジェクトを返す
        /// </summary>
        /// <param name="nOrder">ポイント番号</param>
        /// <returns>FBSPointDataObject</returns>
        protected override EQPointDataObj CreateEQPoint(int nOrder)
        {
            // Every point this override creates is an FBSPointDataObj, and the casts throughout
            // this class depend on that.
            return new FBSPointDataObj(this.BoxEntity, nOrder);
        }

        #endregion

        #region メソッド

        #region  ClearAllDynamicFilterメソッド
        /// <summary>
        /// ダイナミックフィルタをクリアする。
        /// オンライン時はクリア要求を送り、オフライン時はデータを直接クリアする。
        /// </summary>
        public void ClearAllDynamicFilter()
        {
            // When online, the request goes out with this box's channel number, and the local
            // points are not touched here. When offline, guarded points are kept and the rest are
            // cleared.
            if (DataDynamic.IsOnline)
            {
                DataDynamic.Instance.FBSClearRequest(this.BoxEntity.ChInfo.ChNo);
            }
            else
            {
                ClearAllDynamicData();
            }
        }
        #endregion

        #region  HasParameterメソッド
        /// <summary>
        /// 各FBPointオブジェクトにパラメータが入っているかどうか
        /// </summary>
        /// <returns>パラメーターが入っているかどうか</returns>
        public bool HasParameter()
        {
            bool hasData = false;

            foreach (var point in this.EQPointList)
            {
                // Stops at the first point that has a parameter; with no points the result is
                // false.
                if (((FBSPointDataObj)point).HasParameterFBSFilterPoint)
                {
                    hasData = true;
                    break;
                }
            }

            return hasData;
        }
        #endregion

        #region PasteDataメソッドを再実装する

        #region 配置の貼り付けメソッド
        /// <summary>
        /// 配置の貼り付け
        /// </summary>
        /// <param name="objClipBoardData">IEQPointDataオブジェクトを派生するオブジェクト</param>
        public override void PasteData(object objClipBoardData)
        {
            // プロテクト状態なら処理を抜ける
            if (IsProtected)
            {
                // A protected channel ignores the paste entirely and raises no notification.
                return;
            }

            // Anything other than an FBSChnlDataObj, including null, is ignored.
            FBSChnlDataObj fcData = objClipBoardData as FBSChnlDataObj;

            // オブジェクトがnullでなかったら
            if (fcData != null)
            {
                // Points are matched by Order, not by position, and a source point with no
                // counterpart here is skipped. The loop's cast throws InvalidCastException if the
                // source holds a point of another type.
                foreach (FBSPointDataObj fbsPoint in fcData.EQPointList)
                {
                    // 同じ番号のEQPoint取得
                    FBSPointDataObj point = this.GetEQPoint(fbsPoint.Order) as FBSPointDataObj;

                    // A guarded source point pastes all its data. An unguarded one clears the
                    // target point and copies only its dynamic mode, so a paste never carries an
                    // unguarded point's filter values.
                    if (point != null)
                    {
                        // クリップボードの中にGUARDがONになっているのがあったら
                        if (fbsPoint.IsGuard)
                        {
                            // ポイントデータを貼り付ける
                            point.PasteEQPointData(fbsPoint, false);
                        }
                        else
                        {
                            // GUARDでないならクリアする。
                            point.ClearData();

                            // DynamicModeだけ貼り付ける
                            point.IsDynamicModeOn = fbsPoint.IsDynamicModeOn;
                        }
                    }
                }

                // IsDynamicModeOnの変更を通知する
                this.OnNotifyPropertyChanged("IsDynamicModeOn");
            }
        }

        #endregion
        #endregion

        #region ClearDataメソッドを再実装する
        /// <summary>
        /// 配置のクリアメソッド
        /// </summary>
        public override void ClearData()
        {
            // プロテクト状態なら処理を抜ける
            if (IsProtected)
            {
                // A protected channel is left exactly as it is.
                return;
            }

            // R計算を行う
            Recalc();
            // Unlike ClearAllDynamicData, this clears every point whatever its guard state.
            foreach (var point in this.EQPointList)
            {
                point.ClearData();
            }

            // IsDynamicModeOnの変更を通知する
            this.OnNotifyPropertyChanged("IsDynamicModeOn");
        }
        #endregion

        #endregion

        #region すべてのダイナミック設定値をクリアするメソッド
        /// <summary>
        /// すべてのダイナミック設定値をクリアする
        /// </summary>
        private void ClearAllDynamicData()
        {
            // プロテクト状態なら処理を抜ける
            if (IsProtected)
            {
                return;
            }
            // Recalc runs before any point is touched, the same order ClearData uses.
            Recalc();
            foreach (FBSPointDataObj fbsPoint in this.EQPointList)
            {
                // GUARDがONならクリアしない。
                if (fbsPoint.IsGuard)
                {
                    // A guarded point keeps its data and only has its coefficients recalculated;
                    // every other point is cleared.
                    fbsPoint.RecalcCoef();
                }
                else
                {
                    fbsPoint.ClearData();
                }
            }

            // One channel-level notification covers all the point changes made above.
            this.OnNotifyPropertyChanged("IsDynamicModeOn");
        }
        #endregion
    }
    #endregion
}
