// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public sealed partial class BusyScope
    {
        /// <summary>The message and percentage the busy dialog shows.</summary>
        public void UpdateProgress(string message, int percent)
        {
            this.ProgressMessage = message;
            this.ProgressPercent = percent;
        }

        public string ProgressMessage { get; private set; }

        public int ProgressPercent { get; private set; }
    }
}
