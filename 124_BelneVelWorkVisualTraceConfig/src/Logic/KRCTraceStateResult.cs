using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;

namespace BelneVel.WorkVisual.Trace.Config.Logic
{
    /// <summary>
    /// The trace state read from a controller, or, when the read failed, what the user chose to do
    /// about the service that did not respond.
    /// </summary>
    public class KRCTraceStateResult
    {
        /// <summary>Gets or sets the trace state; null when it could not be read.</summary>
        public KRCTraceState KrcTraceState { get; set; }

        /// <summary>Gets or sets the action chosen after the service did not respond.</summary>
        public ServiceNotRespondingAction ServiceNotRespondingAction { get; set; }
    }
}
