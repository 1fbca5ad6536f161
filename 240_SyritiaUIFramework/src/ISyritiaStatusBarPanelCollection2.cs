using System.Collections.Generic;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The panels of a status bar.
    /// </summary>
    public interface ISyritiaStatusBarPanelCollection2 : IEnumerable<ISyritiaStatusBarPanel2>
    {
    }
}
