// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    public partial interface ICommandRegistry
    {
        void RegisterActionItem(IActionItem actionItem, UXSiteSetup setup);

        IActionItem FindItem(string id);

        /// <summary>Every action item registered with the host.</summary>
        IEnumerable<IActionItem> Actions { get; }

        /// <summary>Opens the command panel action in the host's command panel (the panel named, or the default one for null).</summary>
        void StartCommandPanelAction(ICommandHostPanel panel, ICommandPanelAction action);

        /// <summary>The running command panel action of that type, if any.</summary>
        T FindCommandPanelAction<T>() where T : class, ICommandPanelAction;

        IEnumerable<ICommandHostPanel> CommandPanels { get; }

        /// <summary>Removes a registered command; the flag says whether its places in the UI are removed too.</summary>
        void UnRegisterActionItem(IActionItem actionItem, bool removeFromUi);

        /// <summary>Registers the command where its own setup (context filter, attach point) places it.</summary>
        void RegisterActionItem(IActionItem actionItem);
    }
}
