using System.Collections.Generic;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Describes a container which bundles a KRL module with possible files
    /// </summary>
    public interface IFileContainer
    {
        /// <summary>
        /// The name of the container
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The path to the container
        /// </summary>
        string Path { get; }

        /// <summary>
        /// The possible files
        /// </summary>
        IEnumerable<IFileSource> Files { get; }
    }
}
