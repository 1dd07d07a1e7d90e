/*
 * Holds the whole ChangeSafe setting as 23 UInt32 words and mirrors them in editable objects. The
 * words are an on/off word, two layer-set words, and twenty safe-set words (five sets for each of
 * four layers). The objects are two layer-set halves plus a dictionary of twenty safe-set objects.
 * SetData pushes the words into the objects, and ReflectsData pulls object values back into the
 * words; the on/off word has no object and is read and written directly. Read fills the words from
 * a stream and then runs SetData, while Write runs ReflectsData first and then writes the words in
 * the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    // ChangeSafe全体設定保存情報
    public class ChangeSafeConfigDataObj : MELDARIA.MVVMHelper.DataModelBase, IStaticData, IConfigDialogData, ICloneable
    {
        // ver2.3.8.0 WTF Compatibility
        private UInt32 _CHANGESAFEON;
        /// <summary>
        /// Packed words for the first and second layer-set halves; SetData passes each to its
        /// matching ChangeSafeLayerSetDataObj, and ReflectsData reads it back.
        /// </summary>
        private UInt32 _LAYERSET1;
        private UInt32 _LAYERSET2;
        /// <summary>
        /// Twenty safe-set words, ordered set 1 to 5 within layer 1 to 4. SAFESETDataEnumeration
        /// and the keys 0 to 19 used by SetData and ReflectsData assume this layer-major order, so
        /// the nth word belongs to dictionary key n; for example, _SAFESET3_LAYER2 is word 5 + 2 =
        /// 7.
        /// </summary>
        private UInt32 _SAFESET1_LAYER1;
        private UInt32 _SAFESET2_LAYER1;
        private UInt32 _SAFESET3_LAYER1;
        private UInt32 _SAFESET4_LAYER1;
        private UInt32 _SAFESET5_LAYER1;
        private UInt32 _SAFESET1_LAYER2;
        private UInt32 _SAFESET2_LAYER2;
        private UInt32 _SAFESET3_LAYER2;
        private UInt32 _SAFESET4_LAYER2;
        private UInt32 _SAFESET5_LAYER2;
        private UInt32 _SAFESET1_LAYER3;
        private UInt32 _SAFESET2_LAYER3;
        private UInt32 _SAFESET3_LAYER3;
        private UInt32 _SAFESET4_LAYER3;
        private UInt32 _SAFESET5_LAYER3;
        private UInt32 _SAFESET1_LAYER4;
        private UInt32 _SAFESET2_LAYER4;
        private UInt32 _SAFESET3_LAYER4;
        private UInt32 _SAFESET4_LAYER4;
        private UInt32 _SAFESET5_LAYER4;

        /// <summary>
        /// Object views of _LAYERSET1 and _LAYERSET2. InitializeData and the copy constructor
        /// replace these instances, while InitializeDataObj, Read and PasteAllParameters only
        /// refill the existing ones.
        /// </summary>
        private ChangeSafeLayerSetDataObj _LayerSetDataObjFirst;	// レイヤーセットデータ 前半               
        private ChangeSafeLayerSetDataObj _LayerSetDataObjSecond;	// レイヤーセットデータ 後半

        // セーフセットデータ
        private Dictionary<int, ChangeSafeSafeSetDataObjBase> _SafeSetDataObjDictionary
            = new Dictionary<int, ChangeSafeSafeSetDataObjBase>();

        // コンストラクタ
        public ChangeSafeConfigDataObj()
        {
            // Starts from all-zero words with freshly built objects; any failure is logged before
            // it is rethrown to the caller.
            try
            {
                // 初期化する
                InitializeData();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        // コピーコンストラクタ
        private ChangeSafeConfigDataObj(ChangeSafeConfigDataObj org)
        {
            // The safe-set objects are rebuilt from the source's stored words, not copied from its
            // objects, so safe-set edits the source holds that ReflectsData has not yet written
            // back do not reach the clone.
            try
            {
                // ver2.3.8.0 WTF Compatibility
                this._CHANGESAFEON = org._CHANGESAFEON;
                this._LAYERSET1 = org._LAYERSET1;
                this._LAYERSET2 = org._LAYERSET2;
                this._SAFESET1_LAYER1 = org._SAFESET1_LAYER1;
                this._SAFESET2_LAYER1 = org._SAFESET2_LAYER1;
                this._SAFESET3_LAYER1 = org._SAFESET3_LAYER1;
                this._SAFESET4_LAYER1 = org._SAFESET4_LAYER1;
                this._SAFESET5_LAYER1 = org._SAFESET5_LAYER1;
                this._SAFESET1_LAYER2 = org._SAFESET1_LAYER2;
                this._SAFESET2_LAYER2 = org._SAFESET2_LAYER2;
                this._SAFESET3_LAYER2 = org._SAFESET3_LAYER2;
                this._SAFESET4_LAYER2 = org._SAFESET4_LAYER2;
                this._SAFESET5_LAYER2 = org._SAFESET5_LAYER2;
                this._SAFESET1_LAYER3 = org._SAFESET1_LAYER3;
                this._SAFESET2_LAYER3 = org._SAFESET2_LAYER3;
                this._SAFESET3_LAYER3 = org._SAFESET3_LAYER3;
                this._SAFESET4_LAYER3 = org._SAFESET4_LAYER3;
                this._SAFESET5_LAYER3 = org._SAFESET5_LAYER3;
                this._SAFESET1_LAYER4 = org._SAFESET1_LAYER4;
                this._SAFESET2_LAYER4 = org._SAFESET2_LAYER4;
                this._SAFESET3_LAYER4 = org._SAFESET3_LAYER4;
                this._SAFESET4_LAYER4 = org._SAFESET4_LAYER4;
                this._SAFESET5_LAYER4 = org._SAFESET5_LAYER4;

                // レイヤーセットは無条件にクローンする
                CloneSetDataObjects(org);
                // SetData then writes the copied words into the clone's own safe-set objects.
                SetData();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region ChangeSafe全体のプロパティ

        // ver2.3.0 WTF Compatibility
        // ChangeSafeのオンオフ
        public UInt32 IsChangeSafeOn
        {
            get { return _CHANGESAFEON; }
            set
            {
                // The setter raises the notification itself; code that assigns _CHANGESAFEON
                // directly relies on SetData to raise it instead.
                _CHANGESAFEON = value;
                OnNotifyPropertyChanged("IsChangeSafeOn");
            }
        }
        #endregion

        //################################################################
        // セットデータオブジェクトを生成する
        private void CreateSetDataObjects()
        {
            // Layerセットのデータオブジェクトを生成
            _LayerSetDataObjFirst = new ChangeSafeLayerSetDataObj(false);
            // false selects the first half and true the second, the same flag GetLayerSetDataObj
            // takes.
            _LayerSetDataObjSecond = new ChangeSafeLayerSetDataObj(true);

            // セーフセットデータオブジェクトを生成
            _SafeSetDataObjDictionary.Clear();
            // The Clear above lets this method run again on the same instance; without it, Add
            // would throw ArgumentException on keys already present. Objects handed out earlier by
            // GetSafeSetDataObj stay detached after a rebuild.
            ChangeSafeSafeSetDataObjBase obj;
            int nIDIndex;

            // 4つのレイヤーについて
            foreach (ChangeSafeLayer nLayer in
                DataConst.ChangeSafeLayerEnumeration())
            {
                // 5つのセーフセットを生成
                foreach (ChangeSafeSet nSet in
                    DataConst.ChangeSafeSetEnumeration())
                {
                    // If nSet matches none of the five cases, obj stays null and a null entry is
                    // stored; SetData skips that entry, and GetSafeSetDataObj returns it as is.
                    obj = null;

                    // トータルのインデックスを キーにして生成
                    if (nSet == ChangeSafeSet.Set1)
                    {
                        // Sets 1 and 2 share one class; the bool is false for set 1 and true for
                        // set 2.
                        obj = new ChangeSafeSet1or2DataObj(nLayer, false);
                    }
                    else if (nSet == ChangeSafeSet.Set2)
                    {
                        obj = new ChangeSafeSet1or2DataObj(nLayer, true);
                    }
                    else if (nSet == ChangeSafeSet.Set3)
                    {
                        obj = new ChangeSafeSet3DataObj(nLayer);
                    }
                    else if (nSet == ChangeSafeSet.Set4)
                    {
                        obj = new ChangeSafeSet4DataObj(nLayer);
                    }
                    else if (nSet == ChangeSafeSet.Set5)
                    {
                        obj = new ChangeSafeSet5DataObj(nLayer);
                    }

                    // The key comes from GetTotalIndex, and Add throws ArgumentException if two
                    // layer/set pairs yield the same key.
                    nIDIndex = ChangeSafeSafeSetDataObjBase.GetTotalIndex(nLayer, nSet);
                    _SafeSetDataObjDictionary.Add(nIDIndex, obj);

                }
            }
        }

        // セットデータオブジェクトをクローンする
        private void CloneSetDataObjects(ChangeSafeConfigDataObj org)
        {
            // The safe-set objects are created anew, so the clone and the source do not share
            // them; SetData fills them from the copied words.
            CreateSetDataObjects();

            // レイヤーセットデータ
            _LayerSetDataObjFirst = org.GetLayerSetDataObj(false).Clone() as ChangeSafeLayerSetDataObj;
            // These clones replace the layer-set objects CreateSetDataObjects just made, so only
            // the safe-set objects are fresh. The clones then receive the copied _LAYERSET1 and
            // _LAYERSET2 through SetData.
            _LayerSetDataObjSecond = org.GetLayerSetDataObj(true).Clone() as ChangeSafeLayerSetDataObj;
        }

        // レイヤーセットオブジェクトを返す
        public ChangeSafeLayerSetDataObj GetLayerSetDataObj
            (bool bSecondHalf)
        {
            // false returns the first half and true the second. The returned instance is the live
            // object, so edits made to it reach the stored words only after ReflectsData or Write.
            if (bSecondHalf == false)
            {
                return _LayerSetDataObjFirst;
            }
            else
            {
                return _LayerSetDataObjSecond;
            }
        }

        // セーフセットオブジェクトを返す
        public ChangeSafeSafeSetDataObjBase GetSafeSetDataObj
            (ChangeSafeLayer nLayer, ChangeSafeSet nSet)
        {
            // Returns null rather than throwing when the computed key has no entry, and also when
            // the stored entry is null, so callers must check the result.
            int nIndex = ChangeSafeSafeSetDataObjBase.GetTotalIndex(nLayer, nSet);
            if (_SafeSetDataObjDictionary.ContainsKey(nIndex) == true)
            {
                return _SafeSetDataObjDictionary[nIndex];
            }
            return null;
        }

        // データをセットする
        private void SetData()
        {
            // Raised here because Read, the initializers and PasteAllParameters assign
            // _CHANGESAFEON without going through the property setter.
            OnNotifyPropertyChanged("IsChangeSafeOn");
            _LayerSetDataObjFirst.SetData(_LAYERSET1);
            _LayerSetDataObjSecond.SetData(_LAYERSET2);

            // nIndex counts words in SAFESETDataEnumeration order, so word n goes to key n. A
            // missing key throws KeyNotFoundException from the indexer before the null check is
            // reached.
            int nIndex = 0;
            foreach (UInt32 nData in SAFESETDataEnumeration())
            {
                // Skips the null entries that CreateSetDataObjects stores for an unmatched set
                // value.
                if (_SafeSetDataObjDictionary[nIndex] != null)
                {
                    _SafeSetDataObjDictionary[nIndex].SetData(nData);
                }
                nIndex++;
            }
        }

        // データに反映させる
        public void ReflectsData()
        {
            // Reverse of SetData: each object's GetData becomes its stored word. _CHANGESAFEON is
            // left alone because it has no object.
            _LAYERSET1 = _LayerSetDataObjFirst.GetData();
            _LAYERSET2 = _LayerSetDataObjSecond.GetData();

            // Keys 0 to 19 here pair with the positions SAFESETDataEnumeration yields, so Write
            // saves each object's value in the slot Read later assigns back to it.
            _SAFESET1_LAYER1 = _SafeSetDataObjDictionary[0].GetData();
            _SAFESET2_LAYER1 = _SafeSetDataObjDictionary[1].GetData();
            _SAFESET3_LAYER1 = _SafeSetDataObjDictionary[2].GetData();
            _SAFESET4_LAYER1 = _SafeSetDataObjDictionary[3].GetData();
            _SAFESET5_LAYER1 = _SafeSetDataObjDictionary[4].GetData();
            _SAFESET1_LAYER2 = _SafeSetDataObjDictionary[5].GetData();
            _SAFESET2_LAYER2 = _SafeSetDataObjDictionary[6].GetData();
            _SAFESET3_LAYER2 = _SafeSetDataObjDictionary[7].GetData();
            _SAFESET4_LAYER2 = _SafeSetDataObjDictionary[8].GetData();
            _SAFESET5_LAYER2 = _SafeSetDataObjDictionary[9].GetData();
            _SAFESET1_LAYER3 = _SafeSetDataObjDictionary[10].GetData();
            _SAFESET2_LAYER3 = _SafeSetDataObjDictionary[11].GetData();
            _SAFESET3_LAYER3 = _SafeSetDataObjDictionary[12].GetData();
            _SAFESET4_LAYER3 = _SafeSetDataObjDictionary[13].GetData();
            _SAFESET5_LAYER3 = _SafeSetDataObjDictionary[14].GetData();
            _SAFESET1_LAYER4 = _SafeSetDataObjDictionary[15].GetData();
            _SAFESET2_LAYER4 = _SafeSetDataObjDictionary[16].GetData();
            _SAFESET3_LAYER4 = _SafeSetDataObjDictionary[17].GetData();
            _SAFESET4_LAYER4 = _SafeSetDataObjDictionary[18].GetData();
            _SAFESET5_LAYER4 = _SafeSetDataObjDictionary[19].GetData();
        }

        // ChangeSafeセットの順序どおりに列挙する
        private IEnumerable<UInt32> SAFESETDataEnumeration()
        {
            // This order defines both the file layout written by Write and the dictionary key that
            // SetData pairs with each word.
            yield return _SAFESET1_LAYER1;
            yield return _SAFESET2_LAYER1;
            yield return _SAFESET3_LAYER1;
            yield return _SAFESET4_LAYER1;
            yield return _SAFESET5_LAYER1;

            yield return _SAFESET1_LAYER2;
            yield return _SAFESET2_LAYER2;
            yield return _SAFESET3_LAYER2;
            yield return _SAFESET4_LAYER2;
            yield return _SAFESET5_LAYER2;

            yield return _SAFESET1_LAYER3;
            yield return _SAFESET2_LAYER3;
            yield return _SAFESET3_LAYER3;
            yield return _SAFESET4_LAYER3;
            yield return _SAFESET5_LAYER3;

            yield return _SAFESET1_LAYER4;
            yield return _SAFESET2_LAYER4;
            yield return _SAFESET3_LAYER4;
            yield return _SAFESET4_LAYER4;
            yield return _SAFESET5_LAYER4;
        }

        // 初期化する
        public void InitializeDataObj()
        {
            // ver2.3.8.0 WTF Compatibility
            this._CHANGESAFEON = 0;
            this._LAYERSET1 = 0;
            this._LAYERSET2 = 0;

            this._SAFESET1_LAYER1 = 0;
            this._SAFESET2_LAYER1 = 0;
            this._SAFESET3_LAYER1 = 0;
            this._SAFESET4_LAYER1 = 0;
            this._SAFESET5_LAYER1 = 0;

            this._SAFESET1_LAYER2 = 0;
            this._SAFESET2_LAYER2 = 0;
            this._SAFESET3_LAYER2 = 0;
            this._SAFESET4_LAYER2 = 0;
            this._SAFESET5_LAYER2 = 0;

            this._SAFESET1_LAYER3 = 0;
            this._SAFESET2_LAYER3 = 0;
            this._SAFESET3_LAYER3 = 0;
            this._SAFESET4_LAYER3 = 0;
            this._SAFESET5_LAYER3 = 0;

            this._SAFESET1_LAYER4 = 0;
            this._SAFESET2_LAYER4 = 0;
            this._SAFESET3_LAYER4 = 0;
            this._SAFESET4_LAYER4 = 0;
            this._SAFESET5_LAYER4 = 0;

            // Unlike InitializeData, this keeps the existing objects and only resets them through
            // SetData, so references obtained earlier from GetLayerSetDataObj or GetSafeSetDataObj
            // stay valid.
            SetData();
        }

        // ChangeSafe設定ダイアログ用　ChangeSafeプリセット概要の列挙

        // レイヤーセットに使用されているメモリNo列挙
        public IEnumerable<int> LayerSetPresetNoEnumeration()
        {
            // Both the first-half and the second-half layer-set objects are scanned.
            foreach (ChangeSafeLayerDataObj nLayerDataObj in _LayerSetDataObjFirst.LayerDataObjEnumeration())
            {
                // The numbers come from the layer-set objects, not from _LAYERSET1 and _LAYERSET2.
                // The method is lazy, so each iteration sees the objects' state at the time it
                // runs.
                if (nLayerDataObj.IsLayerSet == true)
                {
                    yield return nLayerDataObj.MemoryNo;
                }
            }
            foreach (ChangeSafeLayerDataObj nLayerDataObj in _LayerSetDataObjSecond.LayerDataObjEnumeration())
            {
                if (nLayerDataObj.IsLayerSet == true)
                {
                    yield return nLayerDataObj.MemoryNo;
                }
            }
        }

        // 読み込み
        public void Read(Stream ms, uint nFileVersion)
        {
            // Reads 23 little-endian UInt32 values (92 bytes) in the order Write produces; the
            // reader is not disposed, so the stream stays open. If the stream ends early,
            // EndOfStreamException leaves the words read so far assigned, and SetData is not run.
            BinaryReader br = new BinaryReader(ms);
            this._CHANGESAFEON = br.ReadUInt32();

            this._LAYERSET1 = br.ReadUInt32();
            this._LAYERSET2 = br.ReadUInt32();

            this._SAFESET1_LAYER1 = br.ReadUInt32();
            this._SAFESET2_LAYER1 = br.ReadUInt32();
            this._SAFESET3_LAYER1 = br.ReadUInt32();
            this._SAFESET4_LAYER1 = br.ReadUInt32();
            this._SAFESET5_LAYER1 = br.ReadUInt32();

            this._SAFESET1_LAYER2 = br.ReadUInt32();
            this._SAFESET2_LAYER2 = br.ReadUInt32();
            this._SAFESET3_LAYER2 = br.ReadUInt32();
            this._SAFESET4_LAYER2 = br.ReadUInt32();
            this._SAFESET5_LAYER2 = br.ReadUInt32();

            this._SAFESET1_LAYER3 = br.ReadUInt32();
            this._SAFESET2_LAYER3 = br.ReadUInt32();
            this._SAFESET3_LAYER3 = br.ReadUInt32();
            this._SAFESET4_LAYER3 = br.ReadUInt32();
            this._SAFESET5_LAYER3 = br.ReadUInt32();

            this._SAFESET1_LAYER4 = br.ReadUInt32();
            this._SAFESET2_LAYER4 = br.ReadUInt32();
            this._SAFESET3_LAYER4 = br.ReadUInt32();
            this._SAFESET4_LAYER4 = br.ReadUInt32();
            this._SAFESET5_LAYER4 = br.ReadUInt32();

            // The objects are refilled only after every word is read, so they never see a partly
            // read record.
            SetData();
        }

        // 書き込み
        public void Write(Stream ms)
        {
            // ReflectsData runs first so that edits made in the layer-set and safe-set objects are
            // included in what is written.
            ReflectsData();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(this._CHANGESAFEON);

            bw.Write(this._LAYERSET1);
            bw.Write(this._LAYERSET2);

            // Writing through SAFESETDataEnumeration keeps the safe-set words in exactly the order
            // Read assigns them, so 92 bytes go out in total.
            foreach (UInt32 nData in
                SAFESETDataEnumeration())
            {
                bw.Write(nData);
            }
        }

        // ChangeSafe設定ダイアログ用　初期化
        public void InitializeData()
        {
            // ver2.3.8.0 WTF Compatibility
            this._CHANGESAFEON = 0;
            this._LAYERSET1 = 0;
            this._LAYERSET2 = 0;

            this._SAFESET1_LAYER1 = 0;
            this._SAFESET2_LAYER1 = 0;
            this._SAFESET3_LAYER1 = 0;
            this._SAFESET4_LAYER1 = 0;
            this._SAFESET5_LAYER1 = 0;

            this._SAFESET1_LAYER2 = 0;
            this._SAFESET2_LAYER2 = 0;
            this._SAFESET3_LAYER2 = 0;
            this._SAFESET4_LAYER2 = 0;
            this._SAFESET5_LAYER2 = 0;

            this._SAFESET1_LAYER3 = 0;
            this._SAFESET2_LAYER3 = 0;
            this._SAFESET3_LAYER3 = 0;
            this._SAFESET4_LAYER3 = 0;
            this._SAFESET5_LAYER3 = 0;

            this._SAFESET1_LAYER4 = 0;
            this._SAFESET2_LAYER4 = 0;
            this._SAFESET3_LAYER4 = 0;
            this._SAFESET4_LAYER4 = 0;
            this._SAFESET5_LAYER4 = 0;

            // Unlike InitializeDataObj, this builds new objects, so objects handed out earlier are
            // no longer connected to this instance.
            CreateSetDataObjects();

            // SetData has to follow CreateSetDataObjects: at construction the layer-set fields are
            // still null, and the dictionary is empty until it is filled.
            SetData();
        }

        // 設定を貼り付ける                                                                     
        public void PasteAllParameters(IConfigDialogData objConfigData)
        {
            // データの型が同じ場合のみ貼り付ける
            if (objConfigData is ChangeSafeConfigDataObj)
            {
                // Reached only when the argument is a ChangeSafeConfigDataObj; anything else, null
                // included, falls through and changes nothing.
                ChangeSafeConfigDataObj objData = objConfigData as ChangeSafeConfigDataObj;

                // 個々のデータを貼り付けていく
                this._CHANGESAFEON = objData._CHANGESAFEON;
                this._LAYERSET1 = objData._LAYERSET1;
                this._LAYERSET2 = objData._LAYERSET2;
                this._SAFESET1_LAYER1 = objData._SAFESET1_LAYER1;
                this._SAFESET2_LAYER1 = objData._SAFESET2_LAYER1;
                this._SAFESET3_LAYER1 = objData._SAFESET3_LAYER1;
                this._SAFESET4_LAYER1 = objData._SAFESET4_LAYER1;
                this._SAFESET5_LAYER1 = objData._SAFESET5_LAYER1;
                this._SAFESET1_LAYER2 = objData._SAFESET1_LAYER2;
                this._SAFESET2_LAYER2 = objData._SAFESET2_LAYER2;
                this._SAFESET3_LAYER2 = objData._SAFESET3_LAYER2;
                this._SAFESET4_LAYER2 = objData._SAFESET4_LAYER2;
                this._SAFESET5_LAYER2 = objData._SAFESET5_LAYER2;
                this._SAFESET1_LAYER3 = objData._SAFESET1_LAYER3;
                this._SAFESET2_LAYER3 = objData._SAFESET2_LAYER3;
                this._SAFESET3_LAYER3 = objData._SAFESET3_LAYER3;
                this._SAFESET4_LAYER3 = objData._SAFESET4_LAYER3;
                this._SAFESET5_LAYER3 = objData._SAFESET5_LAYER3;
                this._SAFESET1_LAYER4 = objData._SAFESET1_LAYER4;
                this._SAFESET2_LAYER4 = objData._SAFESET2_LAYER4;
                this._SAFESET3_LAYER4 = objData._SAFESET3_LAYER4;
                this._SAFESET4_LAYER4 = objData._SAFESET4_LAYER4;
                this._SAFESET5_LAYER4 = objData._SAFESET5_LAYER4;

                //データオブジェクト内データも貼り付け
                _LayerSetDataObjFirst.PasteAllParameters(objData.GetLayerSetDataObj(false));
                // The layer-set objects are pasted first, then SetData below pushes the pasted
                // words into every object. This instance's objects are kept rather than replaced,
                // so references a dialog holds stay live.
                _LayerSetDataObjSecond.PasteAllParameters(objData.GetLayerSetDataObj(true));

                // データをセットする
                SetData();
            }
        }

        //クローン作成
        public object Clone()
        {
            // Builds the copy with the private constructor, which gives the copy its own safe-set
            // objects and clones of the layer-set objects rather than sharing this instance's.
            return new ChangeSafeConfigDataObj(this);
        }
    }
}
