using System.Runtime.Serialization;

using BelneVel.CodeGeneration;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// A result for the configuration data provided by the build of a configuration file.
    /// </summary>
    public interface IConfigurationBuildResult : IBuildResult, ISerializable
    {
        /// <summary>
        /// Gets the directory where the generated file was written to.
        /// Can be null or an empty string for bus configurations in which case the configuration provider will decide itself where to write the file.
        /// </summary>
        string Directory { get; }

        /// <summary>
        /// Gets the file name of the generated file.
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Gets the file content.
        /// </summary>
        byte[] Content { get; }

        /// <summary>
        /// Gets the name of the signal provider that generated this document. Used to look up metadata for the signal provider.
        /// </summary>
        string SignalProvider { get; }

        /// <summary>
        /// Gets the category of the generated file.
        /// By agreement we use the pascal case name of the bus driver in case of fieldbus driver files (e.g. EtherNetIP, PROFINET, DeviceNet, EtherCat, Powerlink)
        /// and "MultiProg" in case of ProConOS/MultiProg files. Does not contain whitespace characters.
        /// </summary>
        string Category { get; }
    }
}
