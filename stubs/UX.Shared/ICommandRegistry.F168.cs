// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial interface ICommandRegistry
    {
        /// <summary>Registers the command where its own setup (context filter, attach point) places it.</summary>
        void RegisterActionItem(IActionItem actionItem);
    }
}
