/*
 * Holds the check states for one pair of mono outputs on the SAFE SET screen and converts them to
 * and from a ChangeSafeSetMonoOutputFlags value. The first output of the pair uses the ODD flags
 * and the second uses the EVEN flags; IsSecondHalf only changes the labels. Callers load the
 * states from a flag value, or start cleared in preview mode. Bindings then toggle the eight
 * properties, and GetSafeSetFlag reads back the combined value. ChangePreviewLayer reloads a
 * preview.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
	/// <summary>
	/// SAFE SET用 チャンネル選択用ビューモデル
	/// </summary>
	public class SafeSetMonoOutputViewModel : ViewModelBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="nSafeSetFlag">初期化に使用するチャンネルフラグ</param>
		/// <param name="bSecondHalf">後半信号か</param>
		public SafeSetMonoOutputViewModel(ChangeSafeSetMonoOutputFlags nSafeSetFlag, bool bSecondHalf)
		{
			// Flags are applied first, then the half and preview markers; any failure is logged
			// and rethrown.
			try
			{
				SetSafeSetFlag(nSafeSetFlag);
        IsSecondHalf           = bSecondHalf;
        IsPreview              = false;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="bSecondHalf">後半信号か</param>
		public SafeSetMonoOutputViewModel(bool bSecondHalf)
		{
			try
			{
				// Preview instances start with every check state cleared.
				SetSafeSetFlag((ChangeSafeSetMonoOutputFlags)0);
        IsSecondHalf           = bSecondHalf;
        IsPreview              = true;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

    /// <summary>
    /// プレビューか
    /// </summary>
    public bool IsPreview { get; private set; }

    /// <summary>
    /// 後半信号か
    /// </summary>
    private bool IsSecondHalf { get; set; }

    // EACH LAYERタブ：基本表示
    public string ChText1
    {
      // The first half labels the pair MonoOut 1 and 2, the second half MonoOut 3 and 4.
      get { return "MonoOut " +((IsSecondHalf == false) ? "1" : "3"); }
    }
    public string ChText2
    {
      get { return "MonoOut " + ((IsSecondHalf == false) ? "2" : "4"); }
    }

    #region チェック状態プロパティ
    /// <summary>
    /// Properties ending in 1 map to the ODD flags and those ending in 2 map to the EVEN flags;
    /// each setter raises its own change event.
    /// </summary>
    private bool	_IsPEQ1		= false;
    public bool IsPEQ1
    {
      get { return _IsPEQ1; }
      set { _IsPEQ1 = value; OnPropertyChanged("IsPEQ1"); }
    }
    
    private bool	_IsPcVol1	= false;
    public bool IsPcVol1
    {
      get { return _IsPcVol1; }
      set { _IsPcVol1 = value; OnPropertyChanged("IsPcVol1"); }
    }

    private bool _IsExtVol1 = false;
    public bool IsExtVol1
    {
      get { return _IsExtVol1; }
      set { _IsExtVol1 = value; OnPropertyChanged("IsExtVol1"); }
    }

    private bool _IsARC1 = false;
    /// <summary>
    /// Input Chチャンネル：ARC
    /// </summary>
    public bool IsARC1
    {
      get { return _IsARC1; }
      set { _IsARC1 = value; OnPropertyChanged("IsARC1"); }
    }

    private bool	_IsPEQ2		= false;
    public bool IsPEQ2
    {
      get { return _IsPEQ2; }
      set { _IsPEQ2 = value; OnPropertyChanged("IsPEQ2"); }
    }
    
    private bool	_IsPcVol2	= false;
    public bool IsPcVol2
    {
      get { return _IsPcVol2; }
      set { _IsPcVol2 = value; OnPropertyChanged("IsPcVol2"); }
    }

    private bool _IsExtVol2 = false;
    public bool IsExtVol2
    {
      get { return _IsExtVol2; }
      set { _IsExtVol2 = value; OnPropertyChanged("IsExtVol2"); }
    }

    private bool _IsARC2 = false;
    /// <summary>
    /// Input Chチャンネル：ARC
    /// </summary>
    public bool IsARC2
    {
      get { return _IsARC2; }
      set { _IsARC2 = value; OnPropertyChanged("IsARC2"); }
    }

    #endregion チェック状態プロパティ

    /// <summary>
    /// 各レイヤー設定
    /// ビットの変換を行い、入力チャンネル値を作成する。
    /// 
    /// [7]  INPUT CH 8 ARC    0
    /// [6]  INPUT CH 8 EXT VOL    0
    /// [5]  INPUT CH 8 PC VOL 0
    /// [4]  INPUT CH 8 PEQ    0
    /// [3]  INPUT CH 7 ARC    0
    /// [2]  INPUT CH 7 EXT VOL    0
    /// [1]  INPUT CH 7 PC VOL 0
    /// [0]  INPUT CH 7 PEQ    0
    /// </summary>
    /// <returns>入力チャンネル設定値</returns>
    public ChangeSafeSetMonoOutputFlags GetSafeSetFlag()
    {
      // Starts from zero and ORs in one flag for each checked box, so unchecked boxes add nothing.
      // With only IsPEQ1 and IsARC2 checked, the result is ODD_PEQ | EVEN_ARC.
      ChangeSafeSetMonoOutputFlags Res = (ChangeSafeSetMonoOutputFlags)0;
      if (IsPEQ1)
        Res = (ChangeSafeSetMonoOutputFlags)((byte)Res | (byte)ChangeSafeSetMonoOutputFlags.ODD_PEQ);
      if (IsPcVol1)
        Res = (ChangeSafeSetMonoOutputFlags)((byte)Res | (byte)ChangeSafeSetMonoOutputFlags.ODD_PCVOL);
      if (IsExtVol1)
        Res = (ChangeSafeSetMonoOutputFlags)((byte)Res | (byte)ChangeSafeSetMonoOutputFlags.ODD_EXTVOL);
      if (IsARC1)
        Res = (ChangeSafeSetMonoOutputFlags)((byte)Res | (byte)ChangeSafeSetMonoOutputFlags.ODD_ARC);

      if (IsPEQ2)
        Res = (ChangeSafeSetMonoOutputFlags)((byte)Res | (byte)ChangeSafeSetMonoOutputFlags.EVEN_PEQ);
      if (IsPcVol2)
        Res = (ChangeSafeSetMonoOutputFlags)((byte)Res | (byte)ChangeSafeSetMonoOutputFlags.EVEN_PCVOL);
      if (IsExtVol2)
        Res = (ChangeSafeSetMonoOutputFlags)((byte)Res | (byte)ChangeSafeSetMonoOutputFlags.EVEN_EXTVOL);
      if (IsARC2)
        Res = (ChangeSafeSetMonoOutputFlags)((byte)Res | (byte)ChangeSafeSetMonoOutputFlags.EVEN_ARC);

      return Res;
    }

    /// <summary>
    /// Inverse of GetSafeSetFlag. Each of the eight properties is overwritten, not merged, so bits
    /// outside these eight flags are dropped on a round trip.
    /// </summary>
    private void SetSafeSetFlag(ChangeSafeSetMonoOutputFlags nFlag)
    {
      // Going through the property setters raises change events, so bound check boxes follow the
      // new value.
      IsPEQ1  	= nFlag.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_PEQ);
      IsPcVol1	= nFlag.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_PCVOL);
      IsExtVol1	= nFlag.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_EXTVOL);
      IsARC1      = nFlag.HasFlag(ChangeSafeSetMonoOutputFlags.ODD_ARC);

      IsPEQ2  	= nFlag.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_PEQ);
      IsPcVol2	= nFlag.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_PCVOL);
      IsExtVol2	= nFlag.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_EXTVOL);
      IsARC2      = nFlag.HasFlag(ChangeSafeSetMonoOutputFlags.EVEN_ARC);
    }

    /// <summary>
    /// プレビューのレイヤー変更
    /// </summary>
    public void ChangePreviewLayer(ChangeSafeSetMonoOutputFlags nFlag)
    {
      // Replaces all eight states at once; the IsPreview flag is not checked here.
      SetSafeSetFlag(nFlag);
    }
  }
}
