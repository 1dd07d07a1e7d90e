/*
 * Holds one channel's gain settings: PAD state, phantom power, a separate stored gain for each PAD
 * state, and a low-cut filter switch with a frequency position. Public setters clamp values, raise
 * change notifications for the properties that depend on them, and set SendFlag. The same 16-byte
 * record is read from and written to files in one field order. Send, query and apply methods
 * exchange a shorter layout with the device. Paste and Clear do nothing while IsProtected is set.
 */
using System;
using System.IO;

// Add
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
  /// <summary>
  /// Marked serializable so the whole object, including its private gain fields, can be serialized.
  /// </summary>
  [Serializable]
  public class GainDataObj : SPDataObjBase, IBoxDataObjBase, IEncoderCtrlData
  {
    /// <summary>
    /// Stored inverted: IsPadOn is true when this byte is 0.
    /// </summary>
    private byte _PADOFF;               // PAD OFF
    private byte _PHANTOM;              // GAIN PHANTOM

    /// <summary>
    /// Both gains are kept at the same time; the PAD state only selects which one Gain reads and
    /// writes.
    /// </summary>
    private sbyte _PADONGAIN;           // GAIN PAD ON時
    private sbyte _PADOFFGAIN;          // GAIN PAD OFF時

    /// <summary>
    /// Also inverted: LCF is true when this byte is 0.
    /// </summary>
    private byte _LCFOFF;               // GAIN LCFON・OFF
    private byte _LCFFREQ;              // GAIN LCFFREQ
    /// <summary>
    /// Read and written only to keep the file record at 16 bytes.
    /// </summary>
    private ushort _DUMMY;              // ダミー

    /// <summary>
    /// Runs InitializeParamData before ChKind and Channel are set, so the address computed there
    /// uses their default values.
    /// </summary>
    public GainDataObj(BoxEntity entBox)
      : base(entBox)
    {
      try
      {
        InitializeParamData();
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
        throw ex;
      }
    }

    #region 基底クラス(MDataObjBase)のオーバーライドプロパティ

    #region DataAddress

    /// <summary>
    /// AD変換端子のデータアドレス
    /// </summary>
    public override int DataAddress
    {
      // Records sit back to back after the table's top address. For example, Channel 3 starts at
      // the top address + 16*3 = 48.
      get { return DataParam.GetBoxDataParamTopDataAddress(this.ChKind, BoxNo) + DataSize * Channel; }
    }

    #endregion DataAddress

    #region DataSize

    /// <summary>
    /// データサイズ
    /// </summary>
    public override int DataSize
    {
      // Matches the bytes handled by Read and Write: 2 + 6 + 2 + 2 + 2 + 2 = 16.
      get { return 16; }
    }

    #endregion DataSize

    #endregion 基底クラス(MDataObjBase)のオーバーライドプロパティ

    #region インターフェース(IBoxDataObjBase)の実装プロパティ

    #region ボックス独自データ

    #region PADON・OFF

    /// <summary>
    /// PADON・OFFにチェック
    /// 変更通知を行う
    /// </summary>
    public bool IsPadOn
    {
      get { return (!Convert.ToBoolean(_PADOFF)); }       // PAD ON
      set
      {
        //値が等しかったら引き返す
        if (IsPadOn == value) return;

        //値をセットして変更通知
        _PADOFF = Convert.ToByte(!value);
        // Gain and PosValue are notified too, because toggling PAD changes which stored gain and
        // which table they read.
        OnNotifyPropertyChanged("IsPadOn");
        OnNotifyPropertyChanged("Gain");        //ゲイン値再取得
        OnNotifyPropertyChanged("PosValue"); //ポジション値再取得

        //送信フラグを立てる
        SendFlag = true;
      }
    }
    #endregion PADON・OFF

    #region PHANTOM

    /// <summary>
    /// PHANTOMにチェック
    /// 変更通知を行う
    /// </summary>
    public bool IsPhantomOn
    {
      get { return Convert.ToBoolean(_PHANTOM); }
      set
      {
        //値が等しかったら引き返す
        if (IsPhantomOn == value) return;

        //値をセットして変更通知
        _PHANTOM = Convert.ToByte(value);
        OnNotifyPropertyChanged("IsPhantomOn");

        //送信フラグを立てる
        SendFlag = true;
      }
    }

    #endregion PHANTOM

    #region GAIN

    /// <summary>
    /// ゲイン値
    /// ゲイン値とスライダ値はキー（PAD ON・PAD OFF）で対になる
    /// </summary>
    public int Gain
    {
      get
      {
        // Returns the gain for the current PAD state; the other stored gain is left untouched.
        if (IsPadOn)
        {
          return (Convert.ToInt32(_PADONGAIN));
        }
        else
        {
          return (Convert.ToInt32(_PADOFFGAIN));
        }
      }
      set
      {
        int nValidatedValue;
        // Clamps to the current PAD state's range. With PAD off, 70 becomes 60; with PAD on, -3
        // becomes 0. There is no equality check, so every assignment notifies and sets SendFlag.
        ValidateGainValue(IsPadOn, value, out nValidatedValue);
        if (IsPadOn)
        {
          _PADONGAIN = Convert.ToSByte(nValidatedValue);  // PAD ON
        }
        else
        {
          _PADOFFGAIN = Convert.ToSByte(nValidatedValue);  // PAD OFF
        }
        OnNotifyPropertyChanged("Gain");
        OnNotifyPropertyChanged("PosValue"); //ポジション値再取得

        //送信フラグを立てる
        SendFlag = true;
      }
    }
    #endregion GAIN

    #region PosValue

    /// <summary>
    /// マイクレベル、ライン入力レベル　共通のスタイルで使用するスライダの値
    /// 0：MIN、10：MAXとして扱う
    /// </summary>
    public int PosValue
    {
      get
      {
        int nRet = -1;
        // Counts the table entries at or below the current gain, starting from -1. With PAD off
        // and gain 32, the entries 14, 15, 20, 25 and 30 pass before 35 stops the loop, so the
        // result is 4. Gain 60 gives 10.
        foreach (int nPosition in (IsPadOn) ? LineGainTable : MicGainTable)
        {
          if (nPosition > this.Gain)
            break;
          nRet++;
        }
        // マイナス値のガードは実装しない。要件の値上、マイナス値を返すことは無い。
        return nRet;
      }
      set
      {
        // Command-SublistのエンコーダサンプルではSetMicGainPositionValue関数としてコードフォーマットが違うだけ
        int nValidatedValue = value;
        // Clamped to 1..10, so index 0 (14 or -1), which lies below the valid gain range, is never
        // picked. For example, position 4 with PAD off gives MicGainTable[4] = 30, which Gain then
        // validates again.
        if (nValidatedValue < 1) nValidatedValue = 1;                      // 配列は0～10だが、12番目が1であるため、1始まりとした
        else if (nValidatedValue > 10) nValidatedValue = 10;
        this.Gain = (IsPadOn) ? LineGainTable[nValidatedValue] : MicGainTable[nValidatedValue];
      }
    }
    #endregion PosValue

    #region IsPosValueEnable

    /// <summary>
    /// ランダム指定である
    /// GAINは特殊なMAX_MIN値をもつためランダム指定である
    /// </summary>
    public bool IsPosValueEnable
    {
      // Always true.
      get { return true; }
    }
    #endregion PosValue

    #region loファン

    /// <summary>
    /// loファンに（ローカットフィルタ）チェック
    /// 変更通知を行う
    /// </summary>
    public bool LCF
    {
      // Clearing the field to 0 turns the filter on, because the getter reads the inverted byte.
      get { return (!Convert.ToBoolean(_LCFOFF)); }
      set
      {
        //値が等しかったら引き返す
        if (LCF == value) return;

        //値をセットして変更通知
        _LCFOFF = Convert.ToByte(!value);
        OnNotifyPropertyChanged("LCF");

        //送信フラグを立てる
        SendFlag = true;
      }
    }

    #endregion loファン

    #region LCFFREQ

    /// <summary>
    /// ローカットフィルタ周波数値
    /// 通信用
    /// 変更通知を行う
    /// </summary>
    public int LCFFREQ
    {
      get { return this._LCFFREQ; }
      set
      {
        //値をセットして変更通知
        _LCFFREQ = Convert.ToByte(Math.Max(DataDef.LCF_FREQ_POS_MIN, Math.Min(DataDef.LCF_FREQ_POS_MAX, value)));
        OnNotifyPropertyChanged("LCFFREQ");
        OnNotifyPropertyChanged("CutOffFreq");

        //送信フラグを立てる
        SendFlag = true;
      }
    }

    /// <summary>
    /// 周波数値
    /// </summary>
    public double CutOffFreq
    {
      // The stored value is a table position; this property converts it to and from a frequency in
      // Hz through LCFFrequencyPositionTable.
      get { return LCFFrequencyPositionTable.ToFreq(_LCFFREQ); }
      set
      {
        double dValidatedValue;
        // Clamps to 20–20000 Hz, then stores the mapped position directly in the field, without
        // going through the LCFFREQ setter.
        ValidateCutOffFreqValue(value, out dValidatedValue);
        _LCFFREQ = Convert.ToByte(LCFFrequencyPositionTable.ToPos(dValidatedValue));
        OnNotifyPropertyChanged("LCFFREQ");
        OnNotifyPropertyChanged("CutOffFreq");

        //送信フラグを立てる
        SendFlag = true;
      }
    }
    #endregion LCFFREQ
    #endregion インターフェース(IBoxDataObjBase)の実装プロパティ

    #region データ範囲の検証

    #region ゲイン補正

    /// <summary>
    /// ゲイン値範囲内限界を検証する
    /// </summary>
    /// <param name="nValue">検査したいゲイン値</param>
    /// <param name="nValidateValue">(ref)補正後の値格納先</param>
    /// <returns>補正メッセージ</returns>
    public static String ValidateGainValue(bool bPadOn, int nValue, out int nValidateValue)
    {
      // 補正後の値はデフォルトでは入力値
      nValidateValue = nValue;

      // 各機能の設定範囲内になることを保障する
      int nMaxValue = GetMaxGain(bPadOn);
      // The out value is always set. The return value is a correction message when the input was
      // clamped, and null when it was already in range. For example, PAD off with 10 gives 15 plus
      // a message.
      int nMinValue = GetMinGain(bPadOn);
      if (nValue < nMinValue)
      {
        nValidateValue = nMinValue;
        return (nMinValue.ToString() + "に補正します");
      }
      else if (nValue > nMaxValue)
      {
        nValidateValue = nMaxValue;
        return (nMaxValue.ToString() + "に補正します");
      }
      return null;
    }
    #endregion ゲイン補正

    #region ローカットフィルタ周波数値補正

    /// <summary>
    /// ローカットフィルタ周波数値範囲内限界を検証する
    /// </summary>
    /// <param name="dValue">検査したい値</param>
    /// <param name="dValidateValue">(ref)補正後の値格納先</param>
    /// <returns>補正メッセージ</returns>
    public static String ValidateCutOffFreqValue(double dValue, out double dValidateValue)
    {
      // 補正後の値はデフォルトでは入力値
      dValidateValue = dValue;

      // 各機能の設定範囲内になることを保障する
      int nMaxValue = 20000;
      // For example, 10 Hz becomes 20 with a message, and 1000 Hz is returned unchanged with null.
      int nMinValue = 20;
      if (dValue < nMinValue)
      {
        dValidateValue = nMinValue;
        return (nMinValue.ToString() + "に補正します");
      }
      else if (dValue > nMaxValue)
      {
        dValidateValue = nMaxValue;
        return (nMaxValue.ToString() + "に補正します");
      }
      return null;
    }
    #endregion ローカットフィルタ周波数値補正
    #endregion データ範囲の検証

    #region ゲイン最大値、最小値、デフォルト値取得

    /// <summary>
    /// ゲイン最大値取得
    /// </summary>
    /// <returns>ゲイン最大値</returns>
    public static int GetMaxGain(bool bPadOn)
    {
      // These limits match the last entries of LineGainTable and MicGainTable.
      if (bPadOn)
      {
        return 18;    // 最大+18dB : LINE入力レベル
      }
      else
      {
        return 60;    // 最大+60dB : マイクレベル
      }
    }
    #endregion 最大値取得

    #region ゲイン最小値取得

    /// <summary>
    /// ゲイン最小値取得
    /// </summary>
    /// <returns>ゲイン最小値</returns>
    public static int GetMinGain(bool bPadOn)
    {
      // These minimums equal index 1 of each table, the lowest entry PosValue's setter can pick.
      if (bPadOn)
      {
        return 0;     // 最小0dB : LINE入力レベル
      }
      else
      {
        return 15;    // 最小+15dB : マイクレベル
      }
    }
    #endregion ゲイン最小値取得

    #region ゲインデフォルト値取得

    /// <summary>
    /// ゲインデフォルト値取得
    /// </summary>
    /// <returns>ゲインデフォルト値</returns>
    public static int GetDefaultGain(bool bPadOn)
    {
      // Same values as GetMinGain.
      if (bPadOn)
      {
        return 0;     // デフォルト値0dB : LINE入力レベル
      }
      else
      {
        return 15;    // デフォルト値+15dB : マイクレベル
      }
    }
    #endregion ゲインデフォルト値取得
    #endregion ゲイン最大値、最小値、デフォルト値取得

    #region 値更新イベント

    #region ゲイン

    /// <summary>
    /// +1dB ゲイン値を上げる
    /// </summary>
    public void IncGain()
    {
      // Goes through the Gain setter, so 60 stays 60 at the top, yet it still notifies and sets
      // SendFlag.
      this.Gain += 1;
    }

    /// <summary>
    /// -1dB ゲイン値を下げる
    /// </summary>
    public void DecGain()
    {
      this.Gain -= 1;
    }
    #endregion ゲイン

    #region ローカットフィルタ周波数

    /// <summary>
    /// +1移動  カットオフ周波数を上げる
    /// </summary>
    public void IncCutOffFreq()
    {
      // Goes through LCFFREQ, so the step stops at DataDef's position limits.
      this.LCFFREQ += 1;
    }

    /// <summary>
    /// -1移動  カットオフ周波数を下げる
    /// </summary>
    public void DecCutOffFreq()
    {
      this.LCFFREQ -= 1;
    }
    #endregion ローカットフィルタ周波数
    #endregion 値更新イベント

    #region ＩＯ

    /// <summary>
    /// ファイル読み込み
    /// </summary>
    /// <param name="ms"></param>
    /// <param name="nFileVersion"></param>
    /// <param name="bSafeTarget"></param>
    public override void Read(Stream ms, uint nFileVersion, bool bSafeTarget)
    {
      // The BinaryReader is not disposed, so ms stays open for the next record.
      IsSafeTarget = bSafeTarget;

      //バイナリリーダ生成
      BinaryReader br = new BinaryReader(ms);

      //セーフ対象ならば読み飛ばすだけ
      if (IsSafeTarget)
      {
        // A safe target still consumes the same 16 bytes without storing them, so the stream stays
        // aligned for the records that follow.
        br.ReadUInt16();
        br.ReadByte();
        br.ReadByte();
        br.ReadByte();
        br.ReadByte();
        br.ReadByte();
        br.ReadByte();
        br.ReadByte();
        br.ReadByte();
        br.ReadSByte();
        br.ReadSByte();
        br.ReadByte();
        br.ReadByte();
        br.ReadInt16();
        return;
      }

      //各データ読み込み
      _ADDRESS = br.ReadUInt16();
      _BOXNO = br.ReadByte();
      _DISABLED = br.ReadByte();
      _PROTECTLEVEL = br.ReadByte();
      _ORDEROFBOX = br.ReadByte();
      _GROUPINGTYPE = br.ReadByte();
      _GROUPINGNO = br.ReadByte();
      _PADOFF = br.ReadByte();
      _PHANTOM = br.ReadByte();
      _PADONGAIN = br.ReadSByte();
      _PADOFFGAIN = br.ReadSByte();
      _LCFOFF = br.ReadByte();
      _LCFFREQ = br.ReadByte();
      _DUMMY = br.ReadUInt16();
      // Both notifications are raised, because Read replaces the status fields as well as the
      // parameters.
      NotifyInitializeParamDataPropertyChanged();
      NotifyClearParamDataPropertyChanged();
    }

    /// <summary>
    /// ファイル書き込み
    /// </summary>
    /// <param name="ms"></param>
    public override void Write(Stream ms)
    {
      //バイナリライタ生成
      BinaryWriter bw = new BinaryWriter(ms);

      //各データ書き込み
      bw.Write(_ADDRESS);
      // Same order as Read; the writer is left undisposed so ms stays open.
      bw.Write(_BOXNO);
      bw.Write(_DISABLED);
      bw.Write(_PROTECTLEVEL);
      bw.Write(_ORDEROFBOX);
      bw.Write(_GROUPINGTYPE);
      bw.Write(_GROUPINGNO);
      bw.Write(_PADOFF);
      bw.Write(_PHANTOM);
      bw.Write(_PADONGAIN);
      bw.Write(_PADOFFGAIN);
      bw.Write(_LCFOFF);
      bw.Write(_LCFFREQ);
      bw.Write(_DUMMY);
    }

    /// <summary>
    /// 編集データの作成
    /// </summary>
    public override void CreateSendEditData(BinaryWriter bw)
    {
      // Writes a three-byte lead (1, channel number, 0) followed by the fields; ApplyEditData
      // reads the fields back at offsets that match this layout.
      bw.BaseStream.WriteByte((byte)1);
      bw.Write(Convert.ToByte(ChNo));
      bw.BaseStream.WriteByte((byte)0);
      bw.Write(_DISABLED);
      bw.Write(_PROTECTLEVEL);
      bw.Write(_GROUPINGNO);
      bw.Write(_PADOFF);
      bw.Write(_PHANTOM);
      bw.Write(_PADONGAIN);
      bw.Write(_PADOFFGAIN);
      bw.Write(_LCFOFF);
      bw.Write(_LCFFREQ);
      base.CreateSendEditData(bw);
    }

    /// <summary>
    /// 編集データの取得
    /// </summary>
    public override void CreateQueryEditData(BinaryWriter bw)
    {
      // A query carries only the same three-byte lead that opens the send data.
      bw.BaseStream.WriteByte((byte)1);
      bw.Write(Convert.ToByte(ChNo));
      bw.BaseStream.WriteByte((byte)0);
    }

    #endregion ＩＯ

    #region ＤＬＬからきた受信データによってデータを編集する
    /// <summary>
    /// 編集データの適用
    /// </summary>
    /// <param name="aryData"></param>
    public override void ApplyEditData(byte[] aryData)
    {
      //グループ番号
      _GROUPINGNO = aryData[5];
      // Offset 5 holds the grouping number; offsets 0–4 are not read here. Bytes 3 and 4 would be
      // disabled and protect level in the send layout.
      OnNotifyPropertyChanged("GroupingNo");

      _PADOFF = aryData[6];
      _PHANTOM = aryData[7];
      // Convert.ToSByte throws OverflowException for bytes above 127, so only gains from 0 to 127
      // can be applied here.
      _PADONGAIN = Convert.ToSByte(aryData[8]);
      _PADOFFGAIN = Convert.ToSByte(aryData[9]);
      _LCFOFF = aryData[10];
      _LCFFREQ = aryData[11];
      // Assigns the fields directly, so no SendFlag is set for data that came from the device.
      NotifyClearParamDataPropertyChanged();

      //基底クラスのメソッドも呼び出す
      base.ApplyEditData(aryData);
    }
    #endregion

    #region 公開メソッド

    #region 初期化処理

    /// <summary>
    /// パラメータ初期化
    /// コンストラクタから呼ばれるときは、ChKind、Channelが設定されていないので注意する
    /// </summary>
    public override void InitializeParamData()
    {
      // The address depends on ChKind and Channel, which are not yet set when this runs from the
      // constructor.
      _BOXNO = Convert.ToByte(BOXNO.BT_GAIN);
      _ADDRESS = Convert.ToUInt16(DataParam.GetBoxAddress(BoxNo, ChKind, Channel, 0));

      //☆ステータス系のデータ

      //接続の状態
      _DISABLED = 0;

      //各種保護
      _PROTECTLEVEL = 0;

      //ボックス内での順番
      _ORDEROFBOX = 0;

      //グループ分けの種別
      _GROUPINGTYPE = 0;

      //グループ化のための番号
      _GROUPINGNO = 0;

      //初期化処理通知
      NotifyInitializeParamDataPropertyChanged();

      //初期化
      ClearParamData();
    }

    /// <summary>
    /// 新規データのみ使用
    /// </summary>
    public override void ClearParamData()
    {
      // Resets only the channel parameters; address, box number and status bytes stay as they are.
      _PADOFF = 0;                             // PAD OFF
      _PHANTOM = 0;                            // PHANTOM OFF   
      _PADONGAIN = Convert.ToSByte(0);         // PAD_ON GAIN_0dB
      _PADOFFGAIN = Convert.ToSByte(15);       // PAD_OFF GAIN_15dB
      _LCFOFF = Convert.ToByte(false);         // LCF_OFF LCF_NO
      _LCFFREQ = Convert.ToByte(56);           // LCFFREQ 62.5dB
      NotifyClearParamDataPropertyChanged();
    }

    /// <summary>
    /// ClearParamData 公開プロパティ更新通知
    /// </summary>
    public override void NotifyClearParamDataPropertyChanged()
    {
      //bPADON・OFF
      OnNotifyPropertyChanged("IsPadOn");
      //bPHATOM
      OnNotifyPropertyChanged("IsPhantomOn");
      //cGain
      OnNotifyPropertyChanged("Gain");
      // Raised alongside Gain because PosValue is derived from it.
      OnNotifyPropertyChanged("PosValue"); //ポジション値再取得
      // LCFON・OFF
      OnNotifyPropertyChanged("LCF");
      // LCFFREQ
      OnNotifyPropertyChanged("LCFFREQ");
      // Raised alongside LCFFREQ because both read the same byte.
      OnNotifyPropertyChanged("CutOffFreq");
    }

    #endregion 初期化処理

    #region PasteData（Paste時に向けて実装。新規ﾃﾞｰﾀﾊﾟﾗﾒｰﾀ作成(ﾄﾘｶﾞｰ)時ﾃﾞｰﾀもこちらを呼ぶ）
    /// <summary>
    /// Pasteで上書きされても、Queryリクエストを発行しないデータのみ貼りつける
    /// </summary>
    /// <param name="objData"></param>
    public void PasteData(object objClipBoardData)
    {
      //保護中ならば処理をしない
      if (IsProtected) return;

      // A null or non-GainDataObj argument is ignored. Only the parameter bytes are copied;
      // address, box and grouping fields are kept.
      GainDataObj objData = objClipBoardData as GainDataObj;
      if (objData != null)
      {
        _PADOFF = objData._PADOFF;              // PAD ON/OFF
        _PHANTOM = objData._PHANTOM;            // PHANTOM
        _PADONGAIN = objData._PADONGAIN;        // GAIN
        _PADOFFGAIN = objData._PADOFFGAIN;      // GAIN
        _LCFOFF = objData._LCFOFF;              // LCF ON/OFF
        _LCFFREQ = objData._LCFFREQ;            // LCFFREQ

        NotifyClearParamDataPropertyChanged();
        SendFlag = true;
      }
    }
    #endregion

    #region ClearData（Clear時に向けて実装）
    /// <summary>
    /// Clearで初期化される
    /// </summary>
    public void ClearData()
    {
      //保護中ならば処理をしない
      if (IsProtected) return;

      // Clears through ClearParamData and then marks the data for sending, unlike construction,
      // which does not set SendFlag.
      ClearParamData();
      SendFlag = true;
    }
    #endregion

    #endregion 公開メソッド

    #region メンバー変数
    #region マイク・ラインのゲイン、範囲

    /// <summary>
    /// マイク・ラインのゲイン、範囲
    /// </summary>
    private static readonly int[] MicGainTable = new int[]{
      //マイクレベル
      14,15,20,25,30,35,40,45,50,55,60
    };
    /// <summary>
    /// Index 0 of each table lies below that PAD state's minimum gain. It keeps PosValue's count at
    /// 0 for the lowest real value, for example line gain 0 gives position 1.
    /// </summary>
    private static readonly int[] LineGainTable = new int[]{
      //ラインレベル
      -1,0,2,4,6,8,10,12,14,16,18
    };
    #endregion マイク・ラインのゲイン、範囲
    #endregion メンバー変数

  }
}
