/*
 * Base view model for a box that offers copy, paste and clear over its data object, plus a
 * selection command created on first use. Paste has two steps. IsEnablePaste checks that the
 * control is enabled and that the clipboard holds this box type's format. For matrix boxes it also
 * checks that the matrix is a flow matrix. PasteBoxData then passes the clipboard object to the
 * data's ICopyPasteData implementation. The Func and Action properties hand out these same methods
 * as delegates, and change notifications from the data model pass through the base class, with any
 * exception logged.
 */
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows.Input;
using System.Windows;
using MELDARIA.WPFHelper;


namespace MELDARIA.M864D.Data
{
    public abstract class BoxViewModelBase : SPViewModelBase, IBoxViewModel, IDisposable, IChangeSafeSettableViewModel
    {
        /// <summary>
        /// Box選択用コマンド
        /// </summary>
        private ICommand _BoxSelectCmd;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">データオブジェクト</param>
        protected BoxViewModelBase(IBoxDataObjBase objData)
            : base(objData)
        {
        }

        /// <summary>
        /// Box部選択用コマンド
        /// </summary>
        public ICommand BoxSelectCmd
        {
            get
            {
                // The command is created on first access and cached, so every binding gets the
                // same BoxSelectCommand instance, tied to this view model.
                if (_BoxSelectCmd == null)
                {
                    _BoxSelectCmd = new BoxSelectCommand(this);
                }
                return _BoxSelectCmd;
            }
        }

        /// <summary>
        /// プロテクションレベル
        /// </summary>
        public ProtectionLevel ProtectionLevel
        {
            get
            {
                return (_data as ICopyPasteData).ProtectionLevel;
            }
            set
            {
                (_data as ICopyPasteData).ProtectionLevel = value;
            }
        }

        /// <summary>
        /// プロパティの変更通知用ハンドラ
        /// </summary>
        /// <param name="sender">Senderオブジェクト</param>
        /// <param name="e">通知があったイベント引数</param>
        public override void DataModel_NotifyPropertyChanged(
             object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // An exception from the base relay is logged and not rethrown, so it does not
                // propagate back into the data model that raised the event.
                base.DataModel_NotifyPropertyChanged(sender, e);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// ペースト可能判定
        /// </summary>
        public Func<IDataObject, bool> IsEnablePasteFunc
        {
            // Each of these properties returns a method-group delegate over this instance, so
            // callers can run the paste check, serialization or paste without referencing this
            // class. Every access creates a new delegate.
            get { return IsEnablePaste; }
        }

        /// <summary>
        /// Box内のSerializeするデータを返すメソッド
        /// </summary>
        /// <returns>シリアライズするオブジェクト</returns>
        public Func<object> SerializeDataFunc
        {
            get { return SerializeData; }
        }

        /// <summary>
        /// Boxのペースト時に呼び出すこのBoxの貼り付け対応処理を返すメソッド
        /// </summary>
        public Action<object> PasteDataAction
        {
            get { return PasteBoxData; }
        }

        /// <summary>
        /// Box内のSerializeするデータを返すメソッド
        /// </summary>
        /// <returns>シリアライズするオブジェクト</returns>
        public object SerializeData()
        {
            // The data object itself is returned, not a copy, so the serializer sees its current
            // state.
            return _data;
        }

        /// <summary>
        /// Boxのペースト時に呼び出すこのBoxの貼り付け対応処理
        /// </summary>
        public void PasteBoxData(object objClipBoardData)
        {
            // A disabled box ignores the paste. A data object that does not implement
            // ICopyPasteData is also left unchanged.
            if (IsEnabledCtrl == false) return;

            if (_data is ICopyPasteData)
            {
                (_data as ICopyPasteData).PasteData(objClipBoardData);
            }
        }

        /// <summary>
        /// Boxのクリア時に呼び出すこのBoxのクリア対応処理
        /// </summary>
        public void ClearBoxData()
        {
            // Same guards as PasteBoxData: a disabled box, or data without ICopyPasteData, means
            // nothing is cleared.
            if (IsEnabledCtrl == false) return;

            if (_data is ICopyPasteData)
            {
                (_data as ICopyPasteData).ClearData();
            }
        }

        /// <summary>
        /// ペーストを実行が可能か判定
        /// </summary>
        /// <param name="objData">IDataObject</param>
        /// <returns>true:実行可能 false:実行不可能</returns>
        public bool IsEnablePaste(IDataObject objData)
        {
            // The checks run in this order, and the first failure returns false: enabled state,
            // then the clipboard format registered for this BoxType, then matrix compatibility.
            if (IsEnabledCtrl == false)
            {
                return false;
            }

            // 形式確認
            if (objData.GetDataPresent(DataConst.GetBoxDataFormats(BoxType)) == false)
            {
                return false;
            }

            // DATA MATRIXの同居に関して
            // FLOW ⇔ DATAの相性判定
            if (BoxType == BoxType.MATRIX)
            {
                // A matrix box accepts a paste only when MatrixDataObj.IsFlowMatrixBox says its
                // entity is a flow matrix.
                if (MatrixDataObj.IsFlowMatrixBox(BoxEntity) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Synchroniseに参加できるかどうか。
        /// Syncで処理に時間がかかるものはDefaultはFalseにしておくこと。
        /// </summary>
        /// <returns>Sync可能ならTrue</returns>
        public virtual bool IsSafeTarget { get { return false; } }
    }
}
