/*
 * Carries no data; the event being raised is all it signals.
 */
using System;

namespace Syritia.Fdt.Container
{
    public class ProjectClosingEventArgs : EventArgs
    {
    }
}
