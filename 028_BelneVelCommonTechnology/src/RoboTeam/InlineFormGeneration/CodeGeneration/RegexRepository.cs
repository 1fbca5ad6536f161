namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration
{
    using System.Text.RegularExpressions;

    /// <summary>
    ///     Repository for <see cref="Regex" />.
    /// </summary>
    public static class RegexRepository
    {
        /// <summary>
        ///     Group identifier for a sync mark.
        /// </summary>
        public const string SyncMarkGroup = "SyncMark";

        /// <summary>
        ///     Regular expression finding a sync mark.
        /// </summary>
        private const string syncMarkReularExpression = @"Params SyncLabel=(?<SyncMark>\w*)";

        /// <summary>
        ///     Default motion synchronization command regex getter.
        /// </summary>
        private static Regex defaultMotionSyncCommand;

        /// <summary>
        ///     The spline synchronization list regex.
        /// </summary>
        private static Regex splineSyncList;

        /// <summary>
        ///     The spline synchronization mark regex.
        /// </summary>
        private static Regex splineSyncMark;

        /// <summary>
        ///     The synchronization list comment comment replacer.
        /// </summary>
        private static Regex syncListCommentReplacer;

        /// <summary>
        ///     The synchronization mark comment replacer.
        /// </summary>
        private static Regex syncMarkCommentReplacer;

        /// <summary>
        ///     The synchronization mark parameter extractor regex.
        /// </summary>
        private static Regex syncMarkParameterExtractor;

        /// <summary>
        ///     Gets the Regex for movement commands.
        /// </summary>
        /// <value>
        ///     The default motion synchronization command.
        /// </value>
        public static Regex DefaultMotionSyncCommand
        {
            get
            {
                // Built lazily on first access and cached. The check and assignment are not
                // locked, so two threads may each build an instance, but every instance matches
                // the same text. The pattern requires a whitespace after each comma and exactly
                // one digit for the last argument, so a bitmask of 10 or more is not matched.
                return defaultMotionSyncCommand ?? (defaultMotionSyncCommand = new Regex(@"SYNCCMD\(#MotionSync,\s\"".*\"",\s\d\)"));
            }
        }

        /// <summary>
        ///     Gets the spline synchronization list regex.
        /// </summary>
        /// <value>
        ///     The spline synchronization list.
        /// </value>
        public static Regex SplineSyncList
        {
            get
            {
                // Anchored at the start, so an assignment with leading text or whitespace is not
                // matched. The list must be a quoted B followed by at least one 0 or 1.
                return splineSyncList ?? (splineSyncList = new Regex(@"^\$Sync_List\s=\s\'B[0-1]+\'"));
            }
        }

        /// <summary>
        ///     Gets the spline synchronization mark regex.
        /// </summary>
        /// <value>
        ///     The spline synchronization mark.
        /// </value>
        public static Regex SplineSyncMark
        {
            get
            {
                // Anchored at the end and matches any value after the equals sign, so an empty
                // value still counts as a sync mark assignment.
                return splineSyncMark ?? (splineSyncMark = new Regex(@"\$Sync_Id\[\]\s=\s.*$"));
            }
        }

        /// <summary>
        ///     Gets the synchronization list comment replacer.
        /// </summary>
        /// <value>
        ///     The synchronization list comment replacer.
        /// </value>
        public static Regex SyncListParameterExtractor
        {
            get
            {
                // Matches R1 followed by optional groups such as _R2_R3, plus trailing whitespace.
                // Every later part must be R followed by a number without a leading zero.
                return syncListCommentReplacer ?? (syncListCommentReplacer = new Regex(@"R1(_(?:R[1-9][0-9]*)*)*\s*"));
            }
        }

        /// <summary>
        ///     Gets the synchronization mark comment replacer.
        /// </summary>
        /// <value>
        ///     The synchronization mark comment replacer.
        /// </value>
        public static Regex SyncMarkCommentReplacer
        {
            get
            {
                // Also consumes the whitespace around the Sync= entry, so removing a match leaves
                // no double spaces.
                return syncMarkCommentReplacer ?? (syncMarkCommentReplacer = new Regex(@"\s*Sync=\w*\s*"));
            }
        }

        /// <summary>
        ///     Gets the synchronization mark parameter extractor regex.
        /// </summary>
        /// <value>
        ///     The synchronization mark parameter extractor.
        /// </value>
        public static Regex SyncMarkParameterExtractor
        {
            get
            {
                // The named group must stay equal to SyncMarkGroup, because the extractor reads
                // the value by that name.
                return syncMarkParameterExtractor ?? (syncMarkParameterExtractor = new Regex(syncMarkReularExpression));
            }
        }
    }
}
