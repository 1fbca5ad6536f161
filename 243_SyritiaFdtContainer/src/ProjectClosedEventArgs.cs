/*
 * Event data without fields; raising the event is the whole message.
 */
using System;

namespace Syritia.Fdt.Container
{
    public class ProjectClosedEventArgs : EventArgs
    {
    }
}
