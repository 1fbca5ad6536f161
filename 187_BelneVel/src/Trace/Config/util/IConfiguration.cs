namespace BelneVel.Trace.Config.util
{
    /// <summary>
    /// The directory configuration of the trace configuration view.
    /// </summary>
    public interface IConfiguration
    {
    }
}
