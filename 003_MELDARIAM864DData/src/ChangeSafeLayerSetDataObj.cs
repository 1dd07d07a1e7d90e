/*
 * Keeps the four per-layer flags of eight memories packed in one 32-bit word, four bits per
 * memory, and mirrors that word into one ChangeSafeLayerDataObj per memory. An instance covers
 * either memories up to 8 or those above 8, chosen once in the constructor. SetData and
 * PasteAllParameters store a word and then decode it into the per-memory objects. GetData goes the
 * other way: it rebuilds the word from those objects and caches it. Both halves use the same bit
 * layout, so the instance, not the word, tells which memories the bits belong to.
 */
using System;
using System.Collections.Generic;

// Add
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
  public class ChangeSafeLayerSetDataObj : DataModelBase, IConfigDialogData, System.ICloneable
  {
    #region メンバー
    /// <summary>
    /// Packed layer word: bit ((memory-1)%8)*4 + (layer value-1) is set when that memory's layer is
    /// checked. GetIsChecked reads it, and GetData rewrites it from the child objects.
    /// </summary>
    private UInt32 _LAYERSET;
    List<ChangeSafeLayerDataObj> _lstChangeSafeLayerDataObj = new List<ChangeSafeLayerDataObj>();
    #endregion メンバー

    #region プロパティ

    #region IsSecondHalf

    /// <summary>
    /// 後半Memory0～7
    /// </summary>
    public bool IsSecondHalf
    {
      get;
      private set;
    }
    #endregion IsSecondHalf

    #endregion プロパティ

    #region コンストラクタ

    /// <summary>
    /// Starting the word at 0 means every child object is created with all four layers unchecked.
    /// </summary>
    public ChangeSafeLayerSetDataObj(bool bSecondHalf)
    {
      try
      {
        // MemoryNoをビットにして渡し、該当ビットがonの場合チェックをオンにする
        // Memoryは前半後半の場合2つのインスタンスを使うので、どちらかを識別するための引数
        this.IsSecondHalf = bSecondHalf;

        _LAYERSET = 0;
        //　対象のビットが立っているかどうか確認しながらインスタンス
        ChangeSafeLayerDataObj objCSLDataObj;
        // Memories of 8 or less go to the first-half instance and memories above 8 go to the
        // second half, so each memory number lands in exactly one of the two instances.
        foreach (int nMemoryNo in DataConst.MemoryNoEnumeration())
        {
          // 前半、後半どっちのインスタンスを作りたいのか
          // それとメモリ番号の条件を満たすすべてのレイヤーのインスタンスを作成
          if ((!IsSecondHalf && (!(nMemoryNo > 8)))       // 前半は1～8までのため
            || (IsSecondHalf && (nMemoryNo > 8)))      // 後半は9～16のため
          {
            objCSLDataObj = new ChangeSafeLayerDataObj(nMemoryNo);
            objCSLDataObj.SetData(
              GetIsChecked(nMemoryNo, ChangeSafeLayer.Layer1),
              GetIsChecked(nMemoryNo, ChangeSafeLayer.Layer2),
              GetIsChecked(nMemoryNo, ChangeSafeLayer.Layer3),
              GetIsChecked(nMemoryNo, ChangeSafeLayer.Layer4));
            _lstChangeSafeLayerDataObj.Add(objCSLDataObj);
          }
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
        // Logs and rethrows, so a failed construction still reaches the caller.
        throw ex;
      }
    }

    /// <summary>
    /// Clone用
    /// </summary>
    /// <param name="org"></param>
    private ChangeSafeLayerSetDataObj(ChangeSafeLayerSetDataObj org)
    {
      try
      {
        this._lstChangeSafeLayerDataObj.Clear();
        this.IsSecondHalf = org.IsSecondHalf;
        this._LAYERSET = org._LAYERSET;
        foreach (ChangeSafeLayerDataObj objData in org._lstChangeSafeLayerDataObj)
        {
          // Fills the new list with each child's Clone() result instead of the source's
          // references. This keeps edits made through the clone off the original list's entries.
          this._lstChangeSafeLayerDataObj.Add(objData.Clone() as ChangeSafeLayerDataObj);
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
        throw ex;
      }
    }

    #endregion コンストラクタ

    #region メソッド

    /// <summary>
    /// 受け取ったデータを解析して反映を行う
    /// </summary>
    /// <param name="unData">通信，ファイルから受け取ったデータ</param>
    public void SetData(UInt32 unData)
    {
      // The word must be stored before the loop, because GetIsChecked reads _LAYERSET to decode
      // each child's four flags.
      this._LAYERSET = unData;
      foreach (ChangeSafeLayerDataObj objCSLDataObj in _lstChangeSafeLayerDataObj)
      {
        objCSLDataObj.SetData(
          GetIsChecked(objCSLDataObj.MemoryNo, ChangeSafeLayer.Layer1),
          GetIsChecked(objCSLDataObj.MemoryNo, ChangeSafeLayer.Layer2),
          GetIsChecked(objCSLDataObj.MemoryNo, ChangeSafeLayer.Layer3),
          GetIsChecked(objCSLDataObj.MemoryNo, ChangeSafeLayer.Layer4));
      }
    }

    /// <summary>
    /// 現在保持しているデータを返す
    /// </summary>
    /// <returns>データ</returns>
    public UInt32 GetData()
    {
      // ORs together each child's four-bit group. For example, memory 1 with Layer1 set and memory
      // 2 with Layer2 set give 0x1 | 0x20 = 0x21.
      UInt32 unData = 0;

      //下位から格納する ビットの単位に注意する　
      //Memory1-Layer1→Memory1-Layer2・・・Memory2における同様な動作。すなわち、0x1がビット0x10が4になるよう設定すること。
      UInt32 unData2;
      foreach (ChangeSafeLayerDataObj objCSLDataObj in LayerDataObjEnumeration())
      {
        unData2 = GetLayerShiftBitData(objCSLDataObj);
        unData |= unData2;
      }
      // Caches the rebuilt word so later GetIsChecked calls agree with the child objects.
      _LAYERSET = unData;
      return this._LAYERSET;
    }

    /// <summary>
    /// 該当のビットがONかどうか
    /// </summary>
    /// <param name="nMemoryNo"></param>
    /// <param name="memoryKind"></param>
    /// <returns></returns>
    private bool GetIsChecked(int nMemoryNo, ChangeSafeLayer nLayer)
    {
      UInt32 unShiftData = GetTargetShiftBitData(nMemoryNo, nLayer);

      UInt32 unBitData = this._LAYERSET & unShiftData;
      // Any nonzero masked value counts as checked.
      return (Convert.ToBoolean(unBitData));
    }

    /// <summary>
    /// 該当の桁だけ1をたてるためのビットマスク構成用int
    /// </summary>
    /// <param name="nMemoryNo"></param>
    /// <param name="nLayer"></param>
    /// <returns></returns>
    private static UInt32 GetTargetShiftBitData(int nMemoryNo, ChangeSafeLayer nLayer)
    {
      // Memory 9 maps to the same bits as memory 1, because of the modulo 8. With memory 10 and a
      // layer whose integer value is 3, the shift is (9%8)*4 + 2 = 6, giving 0x40. Memory 8 with
      // value 4 reaches bit 31, the top of the word.
      UInt32 nShiftLeft32bit = 0x1;

      // 引数で渡された値に準じた桁だけ1をたてる
      return nShiftLeft32bit << ((((nMemoryNo - 1) % 8) * 4) + ((int)nLayer - 1));
    }

    /// <summary>
    /// LayerDataObjから0bit目から4bitを使用しチェックボックスを表現
    /// </summary>
    /// <param name="bCheckBox"></param>
    /// <returns></returns>
    private static UInt32 GetLayerShiftBitData(ChangeSafeLayerDataObj objData)
    {
      // Sets bits only inside this memory's own four-bit group. Memory 2 with Layer1 and Layer4
      // set gives bits 4 and 7, which is 0x90.
      UInt32 unData = 0;
      if (objData.Layer1)
      {
        UInt32 unData2 = GetTargetShiftBitData(objData.MemoryNo, ChangeSafeLayer.Layer1);
        unData |= unData2;
      }
      if (objData.Layer2)
      {
        UInt32 unData2 = GetTargetShiftBitData(objData.MemoryNo, ChangeSafeLayer.Layer2);
        unData |= unData2;
      }
      if (objData.Layer3)
      {
        UInt32 unData2 = GetTargetShiftBitData(objData.MemoryNo, ChangeSafeLayer.Layer3);
        unData |= unData2;
      }
      if (objData.Layer4)
      {
        UInt32 unData2 = GetTargetShiftBitData(objData.MemoryNo, ChangeSafeLayer.Layer4);
        unData |= unData2;
      }

      return unData;
    }

    /// <summary>
    /// 指定プリセット番号のLayerDataObj返す
    /// </summary>
    /// <param name="nPresetNo"></param>
    /// <returns>ChangeSafeLayerDataObj</returns>
    public ChangeSafeLayerDataObj GetLayerDataObj(int nPresetNo)
    {
      // Linear search over this half only. It returns null for a memory held by the other
      // instance, for example 12 on a first-half object.
      foreach (ChangeSafeLayerDataObj layerData in _lstChangeSafeLayerDataObj)
      {
        if (layerData.MemoryNo == nPresetNo)
        {
          return layerData;
        }
      }
      return null;
    }

    /// <summary>
    /// nPresetNo must be a memory of this instance's half, because the lookup result is
    /// dereferenced without a null check. Any layer value other than Layer1 to Layer4 returns
    /// false.
    /// </summary>
    public bool IsAssignedLayer(int nPresetNo,ChangeSafeLayer nLayer)
    {
      ChangeSafeLayerDataObj nChangeSafeLayerDataObj =  GetLayerDataObj(nPresetNo);

      switch (nLayer)
      {
        case ChangeSafeLayer.Layer1:
          return nChangeSafeLayerDataObj.Layer1;
        case ChangeSafeLayer.Layer2:
          return nChangeSafeLayerDataObj.Layer2;
        case ChangeSafeLayer.Layer3:
          return nChangeSafeLayerDataObj.Layer3;
        case ChangeSafeLayer.Layer4:
          return nChangeSafeLayerDataObj.Layer4;
        default:
          return false;
      }
    }

    /// <summary>
    /// Layer設定を列挙
    /// </summary>
    /// <returns></returns>
    public IEnumerable<ChangeSafeLayerDataObj> LayerDataObjEnumeration()
    {
      // Yields the held child objects themselves, so changes made through them show up in the next
      // GetData.
      foreach (ChangeSafeLayerDataObj nLayerDataObj in this._lstChangeSafeLayerDataObj)
      {
        yield return nLayerDataObj;
      }
    }
    #endregion メソッド



    #region IConfigDialogData インターフェース
    /// <summary>
    /// 設定データ貼り付け
    /// もとは同じインスタンスだったものを参照して貼り付ける
    /// </summary>
    /// <param name="objConfigData"></param>
    public void PasteAllParameters(IConfigDialogData objConfigData)
    {
      // Objects of any other type are ignored. The source's word is copied and decoded into this
      // instance's existing children, so the child list and its memory numbers stay as they were
      // built here.
      if (objConfigData is ChangeSafeLayerSetDataObj)
      {
        ChangeSafeLayerSetDataObj org = objConfigData as ChangeSafeLayerSetDataObj;

        this.IsSecondHalf = org.IsSecondHalf;
        this._LAYERSET = org._LAYERSET;
        foreach (ChangeSafeLayerDataObj objData in this._lstChangeSafeLayerDataObj)
        {
          objData.SetData(
              GetIsChecked(objData.MemoryNo, ChangeSafeLayer.Layer1),
              GetIsChecked(objData.MemoryNo, ChangeSafeLayer.Layer2),
              GetIsChecked(objData.MemoryNo, ChangeSafeLayer.Layer3),
              GetIsChecked(objData.MemoryNo, ChangeSafeLayer.Layer4));
        }
      }
    }
    #endregion IConfigDialogData インターフェース

    #region ICloneable メンバー

    /// <summary>
    /// Goes through the private copy constructor, which copies the half flag and the word and fills
    /// a new child list.
    /// </summary>
    public object Clone()
    {
      return new ChangeSafeLayerSetDataObj(this);
    }

    #endregion ICloneable メンバー
  }
}
