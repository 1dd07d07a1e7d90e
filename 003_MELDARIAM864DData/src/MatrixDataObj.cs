/*
 * Groups the per-channel matrix data objects of one matrix box and presents them as a single box
 * for protection, paste and clear. The protection level is read from the mono channel 0 entry and
 * written to every entry. The constructor points each entry's NotifyProtectedAction back at this
 * object's setter and listens to channel 0's property changes, so ProtectionLevel and IsProtected
 * notifications reach bound views. Paste walks the clipboard box's entries and hands each one to
 * the entry here with the same type and channel number. Paste and clear return without changes
 * while the box is protected.
 */
using System;
using System.Collections.Generic;
using MELDARIA.MVVMHelper;
using System.ComponentModel;

using MELDARIA.WPFHelper;

using System.Windows;

namespace MELDARIA.M864D.Data
{
    //--------------------------------
    /// <summary>
    /// 特異点BOXデータ オブジェクト
    /// </summary>
    [Serializable]
    public class MatrixDataObj : ErrorCheckDataModelBase, IBoxDataObjBase, INotifyPropertyChanged, ICopyPasteData
    {
        #region 変数定義

        /// <summary>
        /// The constructor replaces this initial list with the caller's list, which is kept by
        /// reference, so later changes to that list are seen here.
        /// </summary>
        private List<IMatrixChDataObj> _lstMatrixChDataObj = new List<IMatrixChDataObj>();

        #endregion

        #region 構築/破棄

        //-----------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entBox">BOX定義</param>
        /// <param name="lstDataObj">マトリックスデータオブジェクト一覧</param>
        public MatrixDataObj(BoxEntity entBox, List<IMatrixChDataObj> lstDataObj)
        {
            try
            {
                //パラメータ保存

                this.BoxEntity = entBox;
                _lstMatrixChDataObj = lstDataObj;

                //プロパティ変更通知

                MatrixMonoChDataObj objMonoData = GetMatrixMonoChDataObj(0);

                // Only the mono channel 0 entry is observed; if the list has no such entry, no
                // handler is attached.
                if (objMonoData != null)
                {
                    objMonoData.PropertyChanged += new PropertyChangedEventHandler(objMonoData_PropertyChanged);
                }

                // Any entry whose level changes calls back into this setter, which then writes the
                // same level to every entry, so all channels of the box end up at one level. A
                // mono entry calls back only when its level actually differs, so this second pass
                // does not call back again.
                Action<ProtectionLevel> dlgProtectedAction = (ProtectionLevel nProtectionLevel) =>
                {
                    ProtectionLevel = nProtectionLevel;
                };

                foreach (IMatrixChDataObj obj in _lstMatrixChDataObj)
                {
                    obj.NotifyProtectedAction = dlgProtectedAction;
                }
            }
            catch (Exception e)
            {
                //ログ書き込み
                LoggingHelper.ErrorLog(e);

                throw e;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// BOX定義
        /// </summary>
        public BoxEntity BoxEntity
        {
            get;
            private set;
        }

        /// <summary>
        /// プロテクトレベル
        /// </summary>
        public ProtectionLevel ProtectionLevel
        {
            get
            {
                MatrixMonoChDataObj objMonoData = GetMatrixMonoChDataObj(0);
                // The box reports the level of its mono channel 0 entry, so that entry must exist
                // for this getter to work.
                return objMonoData.ProtectionLevel;
            }
            set
            {
                // The same level is written to every entry, whatever its type.
                foreach (IMatrixChDataObj byobj in _lstMatrixChDataObj)
                {
                    byobj.ProtectionLevel = value;
                }

                OnNotifyPropertyChanged("ProtectionLevel");
                OnNotifyPropertyChanged("IsProtected");
            }
        }

        /// <summary>
        /// プロテクトしているか
        /// </summary>
        public bool IsProtected
        {
            get
            {
                // Protected only when the box level is above the logged-on user's level; a level
                // equal to or below the user's, such as 2 against 2, leaves the box editable.
                if (ProtectionLevel <= DataDynamic.UserLogonLevel)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// マトリックスデータオブジェクト一覧
        /// </summary>
        public List<IMatrixChDataObj> MatrixChDataObjList
        {
            get
            {
                return _lstMatrixChDataObj;
            }
        }

        #endregion

        #region 通知ハンドラ

        //-----------
        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">e</param>
        private void objMonoData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only protection changes are forwarded, because ProtectionLevel and IsProtected
                // both read this channel 0 entry.
                if (e.PropertyName == "ProtectionLevel")
                {
                    OnNotifyPropertyChanged("ProtectionLevel");
                    OnNotifyPropertyChanged("IsProtected");
                }
            }
            catch (Exception ex)
            {
                //ログ書き込み
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// モノラル入力データオブジェクトを取得します
        /// </summary>
        /// <param name="nChannel">チャンネル</param>
        /// <returns>モノラル入力データオブジェクト</returns>
        public MatrixMonoChDataObj GetMatrixMonoChDataObj(int nChannel)
        {
            // Linear search returning the first mono entry with the given channel, or null when
            // none matches.
            foreach (IMatrixChDataObj obj in MatrixChDataObjList)
            {
                if (obj is MatrixMonoChDataObj)
                {
                    MatrixMonoChDataObj objMonoData = obj as MatrixMonoChDataObj;

                    if (objMonoData.Channel == nChannel)
                    {
                        return objMonoData;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// ステレオ入力データオブジェクトを取得します
        /// </summary>
        /// <param name="nChannel">チャンネル</param>
        /// <returns>ステレオ入力データオブジェクト</returns>
        public MatrixStereoChDataObj GetMatrixStereoChDataObj(int nChannel)
        {
            // Same search for stereo entries; entries of other types with an equal channel number
            // are skipped.
            foreach (IMatrixChDataObj obj in MatrixChDataObjList)
            {
                if (obj is MatrixStereoChDataObj)
                {
                    MatrixStereoChDataObj objStereoData = obj as MatrixStereoChDataObj;

                    if (objStereoData.Channel == nChannel)
                    {
                        return objStereoData;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// REC OUT入力データオブジェクトを取得します
        /// </summary>
        /// <param name="nChannel">チャンネル</param>
        /// <returns>REC OUT入力データオブジェクト</returns>
        public MatrixRecOutChDataObj GetMatrixRecOutChDataObj(int nChannel)
        {
            // Same search for REC OUT entries.
            foreach (IMatrixChDataObj obj in MatrixChDataObjList)
            {
                if (obj is MatrixRecOutChDataObj)
                {
                    MatrixRecOutChDataObj objMonoData = obj as MatrixRecOutChDataObj;

                    if (objMonoData.Channel == nChannel)
                    {
                        return objMonoData;
                    }
                }
            }

            return null;
        }

        #endregion

        #region 静的メソッド

        /// <summary>
        /// BoxタイプからMatrixBoxか判定する
        /// </summary>
        /// <param name="entBox">BOX定義</param>
        /// <returns>MatrixBoxならtrue</returns>
        public static bool IsFlowMatrixBox(BoxEntity entBox)
        {
            //旧BOXタイプがMATRIXでない場合はfalse
            if (entBox.BoxType != BoxType.MATRIX)
            {
                // Both the box type and the channel kind must be matrix; either one failing
                // returns false.
                return false;
            }

            //CHKINDがMatrixでない場合はfalse
            if (entBox.ChKind != ChKind.Matrix)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region ICopyPasteData メンバ

        //-----------
        /// <summary>
        /// ペースト処理
        /// </summary>
        /// <param name="objClipBoardData">クリップボードデータ</param>
        public void PasteData(object objClipBoardData)
        {
            //ロックされている場合はペーストさせない
            if (IsProtected)
            {
                return;
            }

            // Clipboard data of any other type is ignored.
            MatrixDataObj objSrcData = objClipBoardData as MatrixDataObj;

            if (objSrcData != null)
            {
                // Each source entry is matched by type and channel number to the entry here, and
                // that entry's own PasteData copies the values.
                foreach (IMatrixChDataObj obj in objSrcData.MatrixChDataObjList)
                {
                    if (obj is MatrixStereoChDataObj)
                    {
                        MatrixStereoChDataObj objSrcStereoData = obj as MatrixStereoChDataObj;
                        MatrixStereoChDataObj objDstStereoData = GetMatrixStereoChDataObj(objSrcStereoData.Channel);
                        objDstStereoData.PasteData(objSrcStereoData);
                    }
                    else if(obj is MatrixMonoChDataObj)
                    {
                        MatrixMonoChDataObj objSrcMonoData = obj as MatrixMonoChDataObj;
                        MatrixMonoChDataObj objDstMonoData = GetMatrixMonoChDataObj(objSrcMonoData.Channel);
                        // The typed overload is chosen for mono entries, and it does no protection
                        // check of its own; the box-level check above covers it.
                        objDstMonoData.PasteData(objSrcMonoData);
                    }
                    else if (obj is MatrixRecOutChDataObj)
                    {
                        MatrixRecOutChDataObj objSrcMonoData = obj as MatrixRecOutChDataObj;
                        MatrixRecOutChDataObj objDstMonoData = GetMatrixRecOutChDataObj(objSrcMonoData.Channel);
                        objDstMonoData.PasteData(objSrcMonoData);
                    }
                }
            }
        }

        //-----------
        /// <summary>
        /// クリア処理
        /// </summary>
        public void ClearData()
        {
            //ロックされている場合はクリアさせない
            if (IsProtected)
            {
                return;
            }

            foreach (IMatrixChDataObj byobj in MatrixChDataObjList)
            {
                // Each entry clears itself; a mono entry checks its own protection again and
                // raises SendFlag after clearing.
                byobj.ClearData();
            }
        }

        //-----------
        /// <summary>
        /// ペーストすることが出来るか否か
        /// </summary>
        /// <param name="objData">データ形式</param>
        /// <returns>ペースト出来る場合はtrue</returns>
        public bool IsEnablePaste(IDataObject objData)
        {
            //ロックされている場合はペーストさせない
            if (IsProtected)
            {
                return false;
            }

            //データ形式をチェックする
            if (!objData.GetDataPresent(DataConst.GetBoxDataFormats(BoxType.MATRIX)))
            {
                // The clipboard must offer the matrix box data format; only the format is checked
                // here, not the content.
                return false;
            }

            return true;
        }

        #endregion
    }
}
