namespace BelneVel.Merge.UI
{
    /// <summary>
    /// Severity of a merge status. None shows no icon.
    /// </summary>
    public enum NotificationType
    {
        None,
        Information,
        Warning,
        Error,
        Info = Information,

        Hint = Information
    }
}
