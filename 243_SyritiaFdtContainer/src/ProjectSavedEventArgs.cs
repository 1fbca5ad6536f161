/*
 * No fields here; subscribers only learn that the event was raised.
 */
using System;

namespace Syritia.Fdt.Container
{
    public class ProjectSavedEventArgs : EventArgs
    {
    }
}
