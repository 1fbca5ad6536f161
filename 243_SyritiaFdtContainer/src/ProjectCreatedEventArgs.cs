/*
 * Field-less event data; handlers react to the event alone, nothing more.
 */
using System;

namespace Syritia.Fdt.Container
{
    public class ProjectCreatedEventArgs : EventArgs
    {
    }
}
