// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial class BusyScope
    {
        /// <summary>The text of the current step.</summary>
        public string ProgressMessage { get; private set; }

        /// <summary>The progress of the current step (0 to 100).</summary>
        public double Progress { get; private set; }

        /// <summary>Shows the step and its progress in the busy indicator.</summary>
        public void UpdateProgress(string message, double progress)
        {
            this.ProgressMessage = message;
            this.Progress = progress;
        }
    }
}
