/*
 * Empty event data; subscribers learn only that the event was raised.
 */
using System;

namespace Syritia.Fdt.Container
{
    public class ProjectChangedEventArgs : EventArgs
    {
    }
}
