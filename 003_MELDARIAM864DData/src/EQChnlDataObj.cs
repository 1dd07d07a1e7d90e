using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// EQチャンネルデータの基底クラス(Tone/FBS/PEQ/ARC)
    /// チャンネル内のEQポイントを保持し、ポイントの係数を合成した周波数特性を管理する
    /// </summary>
    [Serializable]
    public class EQChnlDataObj : DataModelBase, IBoxDataObjBase, ICopyPasteData, ICopyPasteEQChnlData
    {
        #region メンバ変数
        private readonly int _nPointNum;
        private List<EQPointDataObj> _lstEQPoint = new List<EQPointDataObj>();
        /// <summary>
        /// This field is not serialized, so it is null after deserialization. The FqQuals getter
        /// then rebuilds it from the points.
        /// </summary>
        [NonSerialized]
        private FqQuals _FqQuals;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entBox">このオブジェクトが保持するBoxEntity</param>
        /// <param name="nPointNum">EQポイント数</param>
        protected EQChnlDataObj(BoxEntity entBox, int nPointNum)
        {
            try
            {
                BoxEntity = entBox;
                // This must be set before InitializeEQPoint, which loops over it.
                // InitializeEQPoint is virtual and called from this constructor, so an override
                // runs before the derived constructor body.
                _nPointNum = nPointNum;
                InitializeEQPoint();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // The error is logged and then rethrown, so a failed construction still fails.
                throw ex;
            }
        }
        #endregion

        #region プロパティ
        /// <summary>Boxエンティティ</summary>
        public BoxEntity BoxEntity { get; private set; }

        /// <summary>EQポイント一覧(Order順)</summary>
        public List<EQPointDataObj> EQPointList
        {
            get { return _lstEQPoint; }
        }

        /// <summary>
        /// 全ポイントを合成した周波数特性(シリアライズ後は再計算して作り直す)
        /// </summary>
        public FqQuals FqQuals
        {
            get
            {
                if (_FqQuals == null)
                {
                    _FqQuals = new FqQuals();
                    foreach (EQPointDataObj point in _lstEQPoint)
                    {
                        point.ApplyCoef(_FqQuals.Add);
                    }
                }
                return _FqQuals;
            }
        }

        /// <summary>グループ番号(全ポイント共通)</summary>
        public virtual int GroupingNo
        {
            // The getter reads only the first point, while the setter writes to all points. The
            // points are kept sharing one value, and an empty list reads as 0.
            get { return _lstEQPoint.Count > 0 ? _lstEQPoint[0].GroupingNo : 0; }
            set
            {
                foreach (EQPointDataObj point in _lstEQPoint)
                {
                    point.GroupingNo = value;
                }
            }
        }

        /// <summary>プロテクトレベル(全ポイント共通)</summary>
        public ProtectionLevel ProtectionLevel
        {
            get { return _lstEQPoint.Count > 0 ? _lstEQPoint[0].ProtectionLevel : (ProtectionLevel)0; }
            set
            {
                foreach (EQPointDataObj point in _lstEQPoint)
                {
                    point.ProtectionLevel = value;
                }
                // IsProtected is derived from ProtectionLevel, so both changes are announced.
                OnNotifyPropertyChanged("ProtectionLevel");
                OnNotifyPropertyChanged("IsProtected");
            }
        }

        /// <summary>ログオンレベルより高いプロテクトなら保護</summary>
        public bool IsProtected
        {
            // The check is strictly greater, so a level equal to the logon level is not protected.
            get { return ProtectionLevel > DataDynamic.UserLogonLevel; }
        }

        /// <summary>SafeDataかMainDataか</summary>
        public bool IsSafeTarget
        {
            get { return _lstEQPoint.Count > 0 && _lstEQPoint[0].IsSafeTarget; }
        }
        #endregion

        #region イベント
        /// <summary>アクティブなEQポイントの変更通知</summary>
        [field: NonSerialized]
        public event EventHandler<NotifyActiveEQPointChangedEventArgs> NotifyActiveEQPointChanged;
        #endregion

        #region EQポイント
        /// <summary>
        /// 各ポイントに該当するオブジェクトを返す
        /// </summary>
        protected virtual EQPointDataObj CreateEQPoint(int nOrder)
        {
            return new EQPointDataObj(this.BoxEntity, nOrder);
        }

        /// <summary>
        /// EQPointを作り直し、係数を再計算する
        /// </summary>
        protected virtual void InitializeEQPoint()
        {
            _lstEQPoint.Clear();
            for (int nOrder = 0; nOrder < _nPointNum; nOrder++)
            {
                EQPointDataObj point = CreateEQPoint(nOrder);
                // These handlers update FqQuals incrementally by removing or adding one point's
                // coefficients, instead of rebuilding from all points.
                point.NotifySubCoef += (sender, e) => SubCoef((EQPointDataObj)sender);
                point.NotifyAddCoef += (sender, e) => AddCoef((EQPointDataObj)sender);
                // Only the sender stays active and every other point is reset. The channel-level
                // event then reports which point became active.
                point.IsActiveChanged += (sender, e) =>
                {
                    // 選んだポイントだけをアクティブにする
                    foreach (EQPointDataObj other in _lstEQPoint)
                        if (other != sender) other.IsActive = false;
                    if (NotifyActiveEQPointChanged != null)
                        NotifyActiveEQPointChanged(this, new NotifyActiveEQPointChangedEventArgs((EQPointDataObj)sender));
                };
                point.PropertyChanged += eqPoint_PropertyChanged;
                _lstEQPoint.Add(point);
            }
            // Recalc runs once after all points exist, so the response reflects the full set.
            Recalc();
        }

        /// <summary>
        /// 指定したOrderのEQポイント(無ければnull)
        /// </summary>
        public EQPointDataObj GetEQPoint(int nOrder)
        {
            // Lookup is by Order, not by list index. The first match is returned, or null.
            return _lstEQPoint.Find(point => point.Order == nOrder);
        }

        /// <summary>
        /// EQPointのプロパティ変更内容を反映させるメソッド
        /// </summary>
        public virtual void eqPoint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only grouping, protection and safe-target changes are forwarded. Other point
                // properties raise nothing at channel level.
                switch (e.PropertyName)
                {
                    case "ProtectionLevel":
                    case "IsProtected":
                    case "GroupingNo":
                    case "IsSafeTarget":
                        OnNotifyPropertyChanged(e.PropertyName);
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region 係数
        /// <summary>
        /// ポイントの係数を特性に加える
        /// </summary>
        public virtual void AddCoef(EQPointDataObj eqPoint)
        {
            eqPoint.ApplyCoef(this.FqQuals.Add);
            // Only AddCoef raises the response change. A SubCoef is expected to be followed by an
            // AddCoef before views update.
            this.FqQuals.NotifyFreqRespChanged();
        }

        /// <summary>
        /// ポイントの係数を特性から除く
        /// </summary>
        public virtual void SubCoef(EQPointDataObj eqPoint)
        {
            eqPoint.ApplyCoef(this.FqQuals.Sub);
        }

        /// <summary>
        /// 特性を全ポイントから作り直す
        /// </summary>
        public virtual void Recalc()
        {
            // The existing FqQuals is cleared rather than replaced, so holders of the current
            // instance keep receiving notifications.
            this.FqQuals.Clear();
            foreach (EQPointDataObj point in _lstEQPoint)
            {
                point.ApplyCoef(this.FqQuals.Add);
            }
            this.FqQuals.NotifyFreqRespChanged();
        }
        #endregion

        #region ICopyPasteData / ICopyPasteEQChnlData
        public virtual void PasteData(object objClipBoardData)
        {
            // A protected channel ignores the paste silently.
            if (IsProtected)
            {
                return;
            }

            EQChnlDataObj objData = objClipBoardData as EQChnlDataObj;
            if (objData != null)
            {
                PasteEQChnlData(objData, true);
            }
        }

        public virtual void ClearData()
        {
            if (IsProtected)
            {
                return;
            }

            Recalc();
            foreach (EQPointDataObj point in _lstEQPoint)
            {
                point.ClearData();
            }
        }

        public bool IsEnablePaste(IDataObject objData)
        {
            if (IsProtected)
            {
                return false;
            }
            // Paste availability depends on the clipboard holding this box type's data format.
            return objData.GetDataPresent(DataConst.GetBoxDataFormats(BoxEntity.BoxType));
        }

        /// <summary>
        /// 同じOrderのポイントへ貼り付ける
        /// </summary>
        public virtual void PasteEQChnlData(ICopyPasteEQChnlData objSrcChnlData, bool bGroupingAction)
        {
            EQChnlDataObj objData = objSrcChnlData as EQChnlDataObj;
            if (objData != null)
            {
                // Points are matched by Order. Source points with no matching Order are skipped,
                // so only overlapping orders are pasted.
                foreach (EQPointDataObj srcPoint in objData.EQPointList)
                {
                    EQPointDataObj point = GetEQPoint(srcPoint.Order);
                    if (point != null)
                    {
                        point.PasteEQPointData(srcPoint, bGroupingAction);
                    }
                }
            }
        }
        #endregion
    }
}
