// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {
        /// <summary>Whether running the command leaves a running abortable action alone.</summary>
        public bool SkipAbortWhenExecuted { get; set; }
    }
}
