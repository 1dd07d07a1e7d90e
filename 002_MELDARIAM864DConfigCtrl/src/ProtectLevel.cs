namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// 保護レベル選択肢 (コンボボックス項目)
    /// </summary>
    public class ProtectLevel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 説明
        /// </summary>
        public string Detail { get; set; }
    }
}
