namespace BelneVel.Trace.Config.ViewModels
{
    /// <summary>
    /// What changed in the trace configuration, passed with <see cref="TraceConfigArgs"/>.
    /// </summary>
    public enum EventType
    {
        New,
        Load,
        ValueChanged,
        Channel,
        FileChanged,
        FileCreated,
        Invalid
    }
}
