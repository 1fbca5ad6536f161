namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand
{
    /// <summary>
    ///     Container describing all information needed for performing synchronizations.
    /// </summary>
    public struct SyncConfiguration
    {
        /// <summary>
        ///     Gets or sets the bitmask containing the information about participating movements.
        /// </summary>
        /// <value>
        ///     The bitmask.
        /// </value>
        public int Bitmask { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this value can modify the sync mark and its own sync list or only the lists
        ///     of the children.
        /// </summary>
        /// <value>
        ///     The type of the sync command.
        /// </value>
        public CommandType CommandType { get; set; }

        /// <summary>
        ///     Gets or sets the string that is assigned to the comment value $Sync_List.
        /// </summary>
        /// <value>
        ///     The display sync list string.
        /// </value>
        public string DisplaySyncListString { get; set; }

        /// <summary>
        ///     Gets or sets the m_ sync list string.
        /// </summary>
        /// <value>The m_ sync list string.</value>
        public string SyncListString { get; set; }

        /// <summary>
        ///     Gets or sets the sync mark.
        /// </summary>
        /// <value>The sync mark.</value>
        public string SyncMark { get; set; }
    }
}
