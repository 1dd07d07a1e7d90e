using System;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 変更プレビュー項目
    /// </summary>
    public enum ChangeSafeSet: int
    {
        None = 0,

        Set1 = 1, //入力チャンネル１Ｂｕｓ奇数
        Set2 = 2, //入力チャンネル１Ｂｕｓ偶数
        Set3 = 3, //出力チャンネルＰＥQ、Ｆｌａｔ、
        Set4 = 4, //出力チャンネルＡＲＣ
        Set5 = 5, //最終段出力チャンネル
    }

    /// <summary>
    /// 変更プレビュー項目フラグ
    /// </summary>
    [Flags]
    public enum ChangeSafePreviewLayer: int
    {
        None = 0,

        /// <summary>
        /// These are powers of two so that layers can be combined; Set and Layer share numbering
        /// only for 1 and 2.
        /// </summary>
        Layer1 = 1, //入力チャンネル１Ｂｕｓ奇数
        Layer2 = 2, //入力チャンネル１Ｂｕｓ偶数
        Layer3 = 4, //出力チャンネルＰＥQ、Ｆｌａｔ
        Layer4 = 8, //出力チャンネルＡＲＣ
    }

    /// <summary>
    /// セーフレイヤータイプ
    /// </summary>
    public enum ChangeSafeLayer
    {
        Layer1 = 1,
        Layer2 = 2,
        Layer3 = 3,
        Layer4 = 4,
    }

    #region ChangeSafeSet関連フラグ
    /// <summary>
    /// Change Safe Set ステレオ入力 フラグ情報
    /// </summary>
    [Flags]
    public enum ChangeSafeSetStereoInputFlags : byte
    {
        ST1_TRIM = 0x01,
        ST1_PCVOL = 0x02,
        ST1_EXTVOL = 0x04,
        ST1_TONE = 0x08,
        ST2_TRIM = 0x10,
        ST2_PCVOL = 0x20,
        ST2_EXTVOL = 0x40,
        ST2_TONE = 0x80,
    }

    /// <summary>
    /// Change Safe Set ステレオ入力 Bus情報
    /// </summary>
    [Flags]
    public enum ChangeSafeSetStereoInputBusFlags : byte
    {
        BUS1 = 0x01,
        BUS2 = 0x02,
        BUS3 = 0x04,
        BUS4 = 0x08,
        STMONO = 0x10,
    }

    /// <summary>
    /// Change Safe Set モノ入力 フラグ情報
    /// </summary>
    [Flags]
    public enum ChangeSafeSetMonoInputFlags : byte
    {
        GAIN = 0x01,
        PCVOL = 0x02,
        EXTVOL = 0x04,
        TONE = 0x08,
        FBS = 0x10,
    }

    /// <summary>
    /// Change Safe Set モノ入力 Bus情報
    /// </summary>
    [Flags]
    public enum ChangeSafeSetMonoInputBusFlags : byte
    {
        /// <summary>
        /// The low nibble holds the odd-bus flags and the high nibble the even-bus flags.
        /// </summary>
        ODD_BUS1 = 0x01,
        ODD_BUS2 = 0x02,
        ODD_BUS3 = 0x04,
        ODD_BUS4 = 0x08,
        EVEN_BUS1 = 0x10,
        EVEN_BUS2 = 0x20,
        EVEN_BUS3 = 0x40,
        EVEN_BUS4 = 0x80,
    }

    /// <summary>
    /// Change Safe Set モノ出力 フラグ　情報
    /// </summary>
    [Flags]
    public enum ChangeSafeSetMonoOutputFlags : byte
    {
        ODD_PEQ = 0x01,
        ODD_PCVOL = 0x02,
        ODD_EXTVOL = 0x04,
        ODD_ARC = 0x08,
        EVEN_PEQ = 0x10,
        EVEN_PCVOL = 0x20,
        EVEN_EXTVOL = 0x40,
        EVEN_ARC = 0x80
    }

    /// <summary>
    /// Change Safe Set 記録出力 フラグ　情報
    /// </summary>
    [Flags]
    public enum ChangeSafeSetRecOutputFlags : byte
    {
        L_PCVOL = 0x01,
        /// <summary>
        /// L and R use bit 0 and bit 4, not adjacent bits.
        /// </summary>
        R_PCVOL = 0x10
    }

    /// <summary>
    /// Change Safe Set 記録出力 Bus情報
    /// </summary>
    [Flags]
    public enum ChangeSafeSetRecOutputBusFlags : byte
    {
        BUS1 = 0x01,
        BUS2 = 0x02,
        BUS3 = 0x04,
        BUS4 = 0x08
    }
    #endregion
}
