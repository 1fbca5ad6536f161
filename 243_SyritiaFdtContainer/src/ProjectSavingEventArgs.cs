using System;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Raised before the DTMs of the project save their data, so that a DTM can bring its data up to date first.
    /// </summary>
    public class ProjectSavingEventArgs : EventArgs
    {
    }
}
