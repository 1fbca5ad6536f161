using Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    /// <summary>
    /// Interface for scripting mada configuration.
    /// </summary>
    /// <seealso cref="IScriptingObject" />
    public interface IScriptingMadaConfiguration : IScriptingObject
    {
        /// <summary>
        /// Imports a new machine to the mada configuration part of the active cell.
        /// </summary>
        /// <param name="path">The path to the imported machine file.</param>
        /// <param name="number">The number of the machine.</param>
        /// <param name="name">The name for the machine.</param>
        /// <returns>Returns the newly created machine</returns>
        IScriptingMachine ImportMachine(string path, int number, string name);
    }

    /// <summary>
    /// Represents modes about the exporting of a machine to mada configutation
    /// </summary>
    public enum MadaExportMode
    {
        /// <summary>
        /// Using default behaviour
        /// </summary>
        Default,

        /// <summary>
        /// Apply RCS correction
        /// </summary>
        Rcs
    }

    /// <summary>
    /// Represents axis types.
    /// </summary>
    public enum ScriptingAxisType
    {
        /// <summary>
        /// This is a linear axis (translation)
        /// </summary>
        Linear,

        /// <summary>
        /// This is a rotatory axis.
        /// </summary>
        Rotatory,

        /// <summary>
        /// This is an endless axis (like conveyor).
        /// </summary>
        Endless
    }

    /// <summary>
    /// Represents control parameters for drives.
    /// </summary>
    public enum ScriptingControlParameter
    {
        /// <summary>
        /// Control parameters will be using standard mode.
        /// </summary>
        Standard,

        /// <summary>
        /// Control parameters should be using model mode (model identification).
        /// </summary>
        Model
    }

    /// <summary>
    /// Represents drive simulation modes
    /// The possible settings are On (on) or Off (off).
    /// </summary>
    public enum ScriptingDriveSimulationMode
    {
        /// <summary>
        /// The simulation mode is on.
        /// </summary>
        On,

        /// <summary>
        /// The simulation mode is off.
        /// </summary>
        Off,
    }
}
