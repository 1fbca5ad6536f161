using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents a fieldbus.
    /// </summary>
    public interface IScriptingFieldbus : IScriptingFieldbusDevice
    {
        /// <summary>
        /// Returns the devices of the fieldbus.
        /// </summary>
        IReadOnlyList<IScriptingFieldbusDevice> Devices { get; }
    }
}
