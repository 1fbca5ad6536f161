using System;

namespace BelneVel.Common.LogicalDisplays
{
    /// <summary>
    /// What closing a view includes.
    /// </summary>
    [Flags]
    public enum CloseOptions
    {
        None = 0,

        /// <summary>Only ask the view to close itself.</summary>
        RequestCloseView = 1,

        /// <summary>Disconnect the view from its view model and drop it.</summary>
        Disconnect = 2,

        /// <summary>Close a temporary display left empty.</summary>
        CloseDisplay = 4,

        /// <summary>Close the view model providing the view too.</summary>
        CloseProvider = 8
    }
}
