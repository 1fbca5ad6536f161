namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents an Krc Signal provider.
    /// </summary>
    public interface IScriptingKrcSignalProvider : IScriptingSignalProvider
    {
        /// <summary>
        /// Returns the collection of the AnalogInputs.
        /// </summary>
        IScriptingSignalCollection AnalogInputs { get; }

        /// <summary>
        /// Returns the collection of the AnalogOutputs.
        /// </summary>
        IScriptingSignalCollection AnalogOutputs { get; }

        /// <summary>
        /// Returns the collection of the DigitalInputs.
        /// </summary>
        IScriptingSignalCollection DigitalInputs { get; }

        /// <summary>
        /// Returns the collection of the DigitalOutputs.
        /// </summary>
        IScriptingSignalCollection DigitalOutputs { get; }
    }
}
