// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial interface ICommandRegistry
    {
        /// <summary>Opens the command panel action in the host's command panel (the panel named, or the default one for null).</summary>
        void StartCommandPanelAction(ICommandHostPanel panel, ICommandPanelAction action);

        /// <summary>The running command panel action of that type, if any.</summary>
        T FindCommandPanelAction<T>() where T : class, ICommandPanelAction;
    }
}
