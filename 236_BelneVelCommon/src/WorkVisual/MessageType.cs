namespace BelneVel.Common.WorkVisual
{
    /// <summary>
    /// Kind (and pictogram) of a message shown to the user.
    /// </summary>
    public enum MessageType
    {
        None,
        Information,
        Question,
        Warning,
        Error,
        Pictogram_None,
        PictogramAdmin,
        PictogramCriticalError,
        PictogramCriticalWarning,
        PictogramCustom1,
        PictogramError,
        PictogramInformation,
        PictogramNote,
        PictogramWarning
    }
}
