using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Gives the standard menu entries of project nodes.
    /// </summary>
    public partial interface IUiMenuManager
    {
        /// <summary>
        /// Each standard entry of <paramref name="projectNode"/> with whether it can be used; empty for a node without DTM.
        /// </summary>
        /// <param name="projectNode">The node.</param>
        /// <param name="onlyEnabled">Whether to give only the entries that can be used.</param>
        IDictionary<UIMenuItemID, IUIMenuItem> GetFdtStdFunctionMenu(IProjectNode projectNode, bool onlyEnabled);
    }
}
