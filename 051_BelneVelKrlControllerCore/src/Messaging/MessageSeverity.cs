namespace BelneVel.KrlController.Core.Messaging
{
    /// <summary>
    /// Info is the default value.
    /// </summary>
    public enum MessageSeverity
    {
        Info,
        State,
        Acknowledgment,
        Wait
    }
}
