namespace BelneVel.Trace.Config.ViewModels
{
    /// <summary>
    /// A trace configuration view model that reports its changes.
    /// </summary>
    public interface ITraceViewModel
    {
        event UpdateTraceConfigHandler UpdateTraceConfig;

        void OnUpdateTraceConfig(TraceConfigArgs args);
    }
}
