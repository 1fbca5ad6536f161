namespace BelneVel.WorkVisual.Trace.Config.DataContracts.Enums
{
    /// <summary>
    /// Represents the action that should happen if a service is not responding anymore.
    /// </summary>
    public enum ServiceNotRespondingAction
    {
        /// <summary>
        /// Retry repeats the call. SkipCurrent skips only this call. SkipAll skips all remaining
        /// calls.
        /// </summary>
        None,
        Retry,
        SkipCurrent,
        SkipAll
    }
}
