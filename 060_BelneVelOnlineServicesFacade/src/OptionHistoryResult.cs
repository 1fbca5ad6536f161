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
    }
}
