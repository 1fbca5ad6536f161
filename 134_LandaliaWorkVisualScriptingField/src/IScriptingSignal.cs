namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents a signal.
    /// </summary>
    public interface IScriptingSignal
    {
        /// <summary>
        /// Returns the full signal name.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Returns the name of the signal.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Returns the provider of the signal.
        /// </summary>
        IScriptingSignalProvider Provider { get; }

        /// <summary>
        /// Returns the scripting IO type of this signal.
        /// </summary>
        string ScriptingIoType { get; }

        /// <summary>
        /// Indicates whether the signal can be connected to another signal.
        /// </summary>
        bool CanConnect(IScriptingSignal otherSignal);

        /// <summary>
        /// Connects the signal to another, if possible.
        /// </summary>
        void Connect(IScriptingSignal otherSignal);
    }
}
