// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Asks the running interactive action (pick, snap ...) to stop.</summary>
    public class RequestActionAbortMessage
    {
        /// <summary>Who asks (for the log).</summary>
        public string RequestedBy { get; set; }
    }
}
