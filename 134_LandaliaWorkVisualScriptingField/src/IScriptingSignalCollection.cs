using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents a collection of signals.
    /// </summary>
    public interface IScriptingSignalCollection : IReadOnlyCollection<IScriptingSignal>
    {
        /// <summary>
        /// Returns the item at the specified index.
        /// </summary>
        /// <param name="index">The index of the item.</param>
        IScriptingSignal this[int index] { get; }

        /// <summary>
        /// Returns the signal with the corresponding number.
        /// </summary>
        /// <param name="number">Number of the signal.</param>
        IScriptingSignal ByNumber(int number);
    }
}
