using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines a contract to detect if it make a difference to generated KRC code if a certain LANDALIA.Sim object is
    /// changed or not. This can be used to detect differences on usual property objects or in the 3D world.
    /// </summary>
    public interface ICodeGenerationDetector
    {
        /// <summary>
        /// The unique id of this detector.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets or calculates a checksum based on the <see cref="ISimComponent"/> influence the KRC code generation.
        /// </summary>
        /// <param name="simComponent">Component which influence the KRC code generation.</param>
        /// <returns>Calculates checksum.</returns>
        string GetCurrentGenerationChecksum( ISimComponent simComponent);
    }
}
