namespace MELDARIA.M864D.Contents
{
    /// <summary>
    /// コンテンツ用ユーザーコントロールのビューモデルのインターフェース。
    /// </summary>
    public interface IContentsViewModel
    {
        // Contents Helpのローカル名を返す。
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        string HelpTopicName { get; }
    }
}
