using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents an signal provider.
    /// </summary>
    public interface IScriptingSignalProvider
    {
        /// <summary>
        /// Returns the DisplayName of the SignalProvider.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Returns the SystemName of the SignalProvider.
        /// </summary>
        string SystemName { get; }

        /// <summary>
        /// Returns the ability to group the signals into new collection.
        /// </summary>
        /// <param name="signalsToGroup">The signals wich should be grouped.</param>
        /// <param name="type">The type to group to.</param>
        bool CanGroup(IEnumerable<IScriptingSignal> signalsToGroup, SignalType type);

        /// <summary>
        /// Returns the ability to group the signals into new collection.
        /// </summary>
        /// <param name="startSignal">The first signal of the block to group.</param>
        /// <param name="type">The type to group to.</param>
        bool CanGroup(IScriptingSignal startSignal, SignalType type);

        /// <summary>
        /// Determines wether the signal exists
        /// </summary>
        /// <param name="name">The name of the signal.</param>
        bool ContainsSignal(string name);

        /// <summary>
        /// Returns a signal by its ID.
        /// </summary>
        /// <param name="name">The name of the signal to return.</param>
        IScriptingSignal GetSignal(string name);

        /// <summary>
        /// Gets all signals of this provider.
        /// </summary>
        IEnumerable<IScriptingSignal> GetSignals();

        /// <summary>
        /// Group the Signals of the SignalProvider to a defined Datatype (Group a single signal to an array).
        /// </summary>
        IScriptingSignal GroupSignals(IScriptingSignal startSignal, SignalType type);

        /// <summary>
        /// Group the Signals of the SignalProvider to a defined Datatype (Group a single signal to an array).
        /// </summary>
        /// <param name="signalsToGroup">The signals to group.</param>
        /// <param name="type">The type to group to.</param>
        IScriptingSignal GroupSignals(IEnumerable<IScriptingSignal> signalsToGroup, SignalType type);

        /// <summary>
        /// Returns a signal by its ID.
        /// </summary>
        bool TryGetSignal(string name, out IScriptingSignal signal);
    }
}
