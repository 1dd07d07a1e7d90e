namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 名前・ログのターゲット番号。0～15 はチャンネル (ChannelInfo.GetChannelInfo(int))、
    /// LINE1 から 6 つがラインソース (LineSourceInfo.GetLineSourceInfo(int))。
    /// </summary>
    public enum TARGET
    {
        LINE1 = 16,
    }
}
