namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// マトリクスの交点(入力チャンネル行とバス列)を表すエンティティ
    /// </summary>
    public class MatrixItemEntity
    {
        /// <summary>
        /// Fixed after construction. A crossing is identified by its input-channel row and bus
        /// column.
        /// </summary>
        public MatrixItemEntity(ChannelInfo infoRow, BusKind nBusKind)
        {
            this.InfoRow = infoRow;
            this.BusKind = nBusKind;
        }

        /// <summary>行(入力チャンネル)情報</summary>
        public ChannelInfo InfoRow { get; private set; }

        /// <summary>列(バス)</summary>
        public BusKind BusKind { get; private set; }
    }
}
