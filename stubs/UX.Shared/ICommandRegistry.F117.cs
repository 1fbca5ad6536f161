// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial interface ICommandRegistry
    {
        /// <summary>Removes a registered command; the flag says whether its places in the UI are removed too.</summary>
        void UnRegisterActionItem(IActionItem actionItem, bool removeFromUi);
    }
}
