namespace BelneVel.AtomsServices.OptionHandling.Enums
{
    /// <summary>
    /// The possible restore operations for manipulated files.
    /// </summary>
    public enum HistoryRestoreType
    {
        /// <summary>
        /// No restore
        /// </summary>
        None,

        /// <summary>
        /// Restore/merge previous history
        /// </summary>
        RestoreHistory,

        /// <summary>
        /// Do not restore - Create empty history
        /// </summary>
        DoNotRestoreHistory,

        /// <summary>
        /// Keep the setting the controller already has
        /// </summary>
        DefaultValue,
        Default,
        KeepHistory,
        Optional,
        UseOurDefaultSettings,
        LoadExactlyAsItIs,
        NotSet = None,
        // Name used by the PLC merge: no history is restored.
        NoHistory = None,
    }
}
