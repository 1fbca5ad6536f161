using System.Collections.Generic;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The panels of a status bar.
    /// </summary>
    public interface ISyritiaStatusBarPanelCollection2 : IEnumerable<ISyritiaStatusBarPanel2>
    {
        /// <summary>
        /// Adds a new empty panel to the status bar.
        /// </summary>
        ISyritiaStatusBarPanel2 CreatePanel();
    }
}
