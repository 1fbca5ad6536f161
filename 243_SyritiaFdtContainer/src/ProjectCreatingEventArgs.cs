/*
 * Empty event data; the raised event itself carries all the information.
 */
using System;

namespace Syritia.Fdt.Container
{
    public class ProjectCreatingEventArgs : EventArgs
    {
    }
}
