namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// Implicit values run from Idle = 0 to CompleteSync = 6; removing Idle or CheckedSlot would
    /// renumber every later member.
    /// </summary>
    public enum SyncStatus
    {
        /// <summary>
        /// Not used.
        /// </summary>
        Idle,

        /// <summary>
        /// This status is not used.
        /// </summary>
        CheckedSlot,

        /// <summary>
        /// Need to sync.
        /// </summary>
        NeedToSync,

        /// <summary>
        /// No need to sync.
        /// </summary>
        NoNeedToSync,

        /// <summary>
        /// Finalizing sync.
        /// </summary>
        FinalizingSync,

        /// <summary>
        /// Complete bulk rx.
        /// </summary>
        CompleteBulkRX,

        /// <summary>
        /// Complete sync.
        /// </summary>
        CompleteSync,
    }
}
