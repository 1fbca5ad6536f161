/*
 * Defines an event-argument type that carries no data of its own.
 */
using System;

namespace Landalia.WorkVisual.ScriptingComponent
{
    /// <summary>
    /// Internal, so only code in this assembly can use it.
    /// </summary>
    internal class FileSystemChangedEventArgs : EventArgs
    {
    }
}
