using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Implementation with access to a collection of signals.
    /// </summary>
    /// <seealso cref="List{T}" />
    /// <seealso cref="IScriptingSignalCollection" />
    /// <seealso cref="List{T}" />
    internal class ScriptingSignalCollection : List<IScriptingSignal>, IScriptingSignalCollection
    {
        /// <summary>
        /// Gets the <see cref="IScriptingSignal"/> with the specified number.
        /// </summary>
        /// <param name="number">The number starts from 1.</param>
        /// <returns>The signal.</returns>
        public IScriptingSignal ByNumber(int number)
        {
            // The number is 1-based: number 1 is element 0. Zero or values above Count throw
            // ArgumentOutOfRangeException.
            return this[number - 1];
        }
    }
}
