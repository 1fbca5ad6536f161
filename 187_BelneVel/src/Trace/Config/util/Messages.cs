namespace BelneVel.Trace.Config.util
{
    /// <summary>
    /// The info messages of the trace configuration; each name is the resource key of its text.
    /// </summary>
    public enum Messages
    {
    }
}
