/*
 * Holds one channel's ARC points, passing 12 to the base constructor and building each point as an
 * ARCPointDataObj through CreateEQPoint. Besides the base coefficient handling, it keeps a
 * separate accumulated INIT response in ARCInitFqQuals. AddCoef and SubCoef update both, while
 * Recalc and InitializeINITData empty the accumulated response. SetDelegateAction must run after
 * NotifyGroupingParamChangedAction is assigned, because it copies that delegate into every point
 * and subscribes to each point's ARCFILTER change so it can pass those changes on through
 * NotifyARCFilterParamChangedAction. The bulk operations (gain, default, clear and paste) loop
 * over EQPointList and cast every entry to ARCPointDataObj.
 */
using System;
using System.Linq;
using System.Windows;
using MELDARIA.MVVMHelper;


namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// ARCポイントを管理するEQChnlDataObjクラスを継承したクラス
    /// 各ARCポイントのオーバーライドメソッドを管理する
    /// </summary>
    [Serializable]
    public class ARCChnlDataObj : EQChnlDataObj
    {
        /// <summary>
        /// ARCのINITに書き込むFqQualsクラスのインスタンス
        /// </summary>
        [NonSerialized]
        private FqQuals _ARCInitFqQuals;

        /// <summary>
        /// BoxEntityクラスのインスタンスを引数にとり、インスタンスを生成する
        /// </summary>
        /// <param name="entBox">BoxEntity</param>
        public ARCChnlDataObj(BoxEntity entBox) : base(entBox, 12) { }

        /// <summary>
        /// ARCのINITに書き込むFqQualsクラスのインスタンスを返すプロパティ
        /// </summary>
        public FqQuals ARCInitFqQuals
        {
            get
            {
                // The backing field is marked NonSerialized, so it is null after deserialization;
                // the getter then creates a fresh, empty FqQuals rather than returning null.
                if (this._ARCInitFqQuals == null)
                    this._ARCInitFqQuals = new FqQuals();

                return this._ARCInitFqQuals;
            }
        }

        /// <summary>
        /// 各ポイントのBOXON、OFF状態を切り替えるとき用のプロパティ
        /// </summary>
        public Boolean IsBoxOn
        {
            set
            {
                // The property is write-only: true sets IsDisabled to false on every point, and
                // false disables them all.
                foreach (ARCPointDataObj objARCPoint in this.EQPointList)
                {
                    // setterアクセスによる判定処理の簡略化
                    objARCPoint.IsDisabled = !value;
                }
            }
        }

        /// <summary>
        /// ペアリング動作の際に、MainWindowに通知するコールバック(getterを通じてセットする
        /// </summary>
        public Action NotifyGroupingParamChangedAction { get; set; }

        /// <summary>
        /// ARCFilterが変更されると、Boundグラフ通知用のデリゲードを実行するメソッド
        /// </summary>
        public Action NotifyARCFilterParamChangedAction { get; set; }

        /// <summary>
        /// 各ポインターのARCFILTERの変更時に、コールバックするメソッド
        /// </summary>
        /// <param name="sender">ARCPointDataObjクラスのインスタンス</param>
        /// <param name="e">EventArgs</param>
        private void objData_ARCFILTERChanged(object sender, EventArgs e)
        {
            // Does nothing when no handler has been assigned.
            if (this.NotifyARCFilterParamChangedAction != null) this.NotifyARCFilterParamChangedAction();
        }

        /// <summary>
        /// 指定した順番のARCポイントを生成するメソッド
        /// </summary>
        /// <param name="nOrder"></param>
        /// <returns></returns>
        protected override EQPointDataObj CreateEQPoint(int nOrder)
        {
            // Called with the point's order; the type created here is what the ARCPointDataObj
            // casts in the loops of this class rely on.
            return new ARCPointDataObj(this.BoxEntity, nOrder);
        }

        /// <summary>
        /// 各ポイントのパラメータを、自身のINITに書き込むメソッド
        /// </summary>
        /// <param name="eqPoint">EQPointDataObjクラスのインスタンス</param>
        public override void AddCoef(EQPointDataObj eqPoint)
        {
            // Base coefficients are updated first. The point's ARC INIT coefficients are then
            // added through the FqQuals.Add method group, and listeners are told the response
            // changed. Points that are not ARCPointDataObj only reach the base.
            base.AddCoef(eqPoint);
            ARCPointDataObj objARCEQPoint = eqPoint as ARCPointDataObj;
            if (objARCEQPoint != null)
            {
                objARCEQPoint.ApplyARCInitCoef(this.ARCInitFqQuals.Add);       // ARCに登録するINIT係数はAddを使用する
                this.ARCInitFqQuals.NotifyFreqRespChanged();
            }
        }

        /// <summary>
        /// 各ポイントのパラメータを、自身のINITから削除するメソッド
        /// </summary>
        /// <param name="eqPoint">EQPointDataObjクラスのインスタンス</param>
        public override void SubCoef(EQPointDataObj eqPoint)
        {
            // Mirror of AddCoef that subtracts the point's ARC INIT coefficients through
            // FqQuals.Sub; no change notification is raised here.
            base.SubCoef(eqPoint);
            ARCPointDataObj objARCEQPoint = eqPoint as ARCPointDataObj;
            if (objARCEQPoint != null)
            {
                objARCEQPoint.ApplyARCInitCoef(this.ARCInitFqQuals.Sub);
            }
        }

        /// <summary>
        /// 再演算用のメソッド
        /// </summary>
        public override void Recalc()
        {
            // After the base recalculation the ARC INIT accumulation is emptied and its listeners
            // notified, so accumulation starts again from zero.
            base.Recalc();
            this.ARCInitFqQuals.Clear();
            this.ARCInitFqQuals.NotifyFreqRespChanged();
        }

        /// <summary>
        /// メイン制御のデリゲードメソッドを、各メンバーメソッドに登録するメソッド
        /// </summary>
        public void SetDelegateAction()
        {
            foreach (ARCPointDataObj objARCPoint in this.EQPointList)
            {
                // Copies the delegate's current value, so assigning
                // NotifyGroupingParamChangedAction later does not reach points already wired, and
                // calling this method twice subscribes each handler twice.
                objARCPoint.NotifyGroupingParamChangedAction += this.NotifyGroupingParamChangedAction;
                objARCPoint.ARCFILTERChanged += objData_ARCFILTERChanged;
            }
        }

        /// <summary>
        /// デフォルトに戻す、ARC専用メソッド(対象チャンネルのみ)
        /// </summary>
        public void AdjustDefault()
        {
            foreach (ARCPointDataObj objARCPoint in this.EQPointList)
            {
                objARCPoint.AdjustDefault();
            }
        }

        /// <summary>
        /// GAINを変更する、ARC専用メソッド
        /// </summary>
        /// <param name="dChangeValue">変更する値</param>
        public void AdjustGain(Double dChangeValue)
        {
            foreach (ARCPointDataObj objARCPoint in this.EQPointList)
            {
                objARCPoint.AdjustGain(dChangeValue);
            }
        }

        /// <summary>
        /// 対象チャンネルのINIT値をクリアするメソッド
        /// </summary>
        public void InitializeINITData()
        {
            // プロテクトレベルの影響を受ける
            if (this.IsProtected) { return; }
            // Skipped entirely for a protected channel. Otherwise the shared INIT accumulation is
            // emptied before each point's own INIT data is cleared.
            this.ARCInitFqQuals.Clear();
            this.ARCInitFqQuals.NotifyFreqRespChanged();
            foreach (ARCPointDataObj objARCPoint in this.EQPointList)
            {
                objARCPoint.ClearINITParamData(true);
            }
        }

        /// <summary>
        /// データ初期化メソッド
        /// </summary>
        public override void ClearData()
        {
            if (this.IsProtected) { return; }
            // Calls base.Recalc rather than this class's override, so ARCInitFqQuals is not
            // cleared here; only the base state and each point's data are reset.
            base.Recalc();
            foreach (ARCPointDataObj objEQPoint in this.EQPointList) { objEQPoint.ClearData(); }
        }

        /// <summary>
        /// 各ポイントのペーストデータのインスタンスを引数にインスタンスを生成するメソッド
        /// </summary>
        /// <param name="objSrcChnlData">EQChnlDataObjのインスタンス</param>
        /// <param name="bGroupingAction">ペアリング動作</param>
        public override void PasteEQChnlData(ICopyPasteEQChnlData objSrcChnlData, Boolean bGroupingAction)
        {
            // ARCのパラメータと、パラメータタイプが一致した場合ペーストを行う
            EQChnlDataObj objData = objSrcChnlData as EQChnlDataObj;
            if (objData != null)
            {
                // Points are matched by Order rather than by position. A source point with no
                // matching order in this channel is skipped, and a source that is not an
                // EQChnlDataObj pastes nothing.
                foreach (ARCPointDataObj objEQPoint in objData.EQPointList)
                {
                    ARCPointDataObj objThisEQPoint = this.GetEQPoint(objEQPoint.Order) as ARCPointDataObj;
                    if (objThisEQPoint != null)
                    {
                        objThisEQPoint.PasteEQPointData(objEQPoint, bGroupingAction);
                    }
                }
            }
        }
    }
}
