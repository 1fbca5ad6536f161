using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents a fieldbus device.
    /// </summary>
    public interface IScriptingFieldbusDevice
    {
        /// <summary>
        /// Returns the name of the fieldbus device.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets whether the fieldbus device has signals.
        /// </summary>
        bool ContainsSignals();

        /// <summary>
        /// Returns the input signals of the fieldbus device.
        /// </summary>
        IEnumerable<IScriptingSignal> GetInputSignals();

        /// <summary>
        /// Returns the output signals of the fieldbus device.
        /// </summary>
        IEnumerable<IScriptingSignal> GetOutputSignals();

        /// <summary>
        /// Returns the signal of the fieldbus device with the specified number.
        /// </summary>
        /// <param name="number">The number of the signal.</param>
        IScriptingSignal GetSignalByNumber(int number);

        /// <summary>
        /// Returns the signals of the fieldbus device.
        /// </summary>
        IEnumerable<IScriptingSignal> GetSignals();
    }
}
