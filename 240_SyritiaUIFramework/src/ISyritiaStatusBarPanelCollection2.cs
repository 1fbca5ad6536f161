using System.Collections.Generic;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The panels of a status bar.
    /// </summary>
    public interface ISyritiaStatusBarPanelCollection2 : IEnumerable<ISyritiaStatusBarPanel2>
    {
        /// <summary>
        /// Adds a new empty panel to the end of the status bar.
        /// </summary>
        ISyritiaStatusBarPanel2 CreatePanel();

        /// <summary>
        /// Adds a new empty panel at the given position (the end where there are fewer panels).
        /// </summary>
        ISyritiaStatusBarPanel2 CreatePanel(int index);
    }
}
