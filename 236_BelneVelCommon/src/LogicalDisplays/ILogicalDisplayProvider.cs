using System;

namespace BelneVel.Common.LogicalDisplays
{
    /// <summary>
    /// Owner of logical displays (main window, floating display provider).
    /// </summary>
    public interface ILogicalDisplayProvider
    {
        event EventHandler<DisplayClosedItselfEventArgs> DisplayClosedItself;

        /// <summary>The display of the id, or null.</summary>
        LogicalDisplay GetDisplay(string id);
    }
}
