using System;

namespace Syritia.Fdt.Container
{
    public class ProjectLoadedEventArgs : EventArgs
    {
    }
}
