/*
 * Describes one context menu entry that can hold nested entries, raise Click and carry caller data
 * in Tag.
 */
using System;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// An item of a context menu.
    /// </summary>
    public interface ISyritiaContextMenuItem
    {
        event EventHandler Click;

        string CommandName { get; }

        string DisplayName { get; set; }

        string IconName { get; set; }

        CommandStates Status { get; set; }

        ISyritiaContextMenuItemCollection SubItems { get; }

        object Tag { get; set; }
    }
}
