/*
 * Reports whether GetSignals yields at least one signal, stopping the enumeration at the first one
 * found.
 */
using System.Linq;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    internal partial class ScriptingFieldbusDevice
    {
        /// <inheritdoc />
        public bool ContainsSignals()
        {
            return GetSignals().Any();
        }
    }
}
