/*
 * A named virtual device that exposes its port names and a bool-returning CreatePort.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    public interface IScriptingVirtualDevice
    {
        string Name { get; set; }

        IEnumerable<string> Ports { get; }

        bool CreatePort();
    }
}
