namespace BelneVel.OnlineServicesFacade
{
    public enum OptionHistoryResult
    {
        /// <summary>
        /// NoHistory is a distinct outcome from Error: the download ran but found nothing.
        /// </summary>
        NoHistory,
        HistoryDownloaded,
        Error,

        // Names of the backup manager service for the same results.
        /// <summary>The option has no history; nothing was downloaded.</summary>
        LookForZkopOption = NoHistory,

        /// <summary>The option history was downloaded.</summary>
        ZipOptionDownloaded = HistoryDownloaded,

        /// <summary>The download failed; no history was stored.</summary>
        NoOptionHistory = Error,
    }
}
