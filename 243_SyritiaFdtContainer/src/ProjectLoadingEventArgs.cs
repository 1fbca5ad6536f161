using System;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Raised before a project is taken as the open project (after the previous one is closed).
    /// </summary>
    public class ProjectLoadingEventArgs : EventArgs
    {
    }
}
