using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.WorkOnlineWorkVisual
{
    /// <summary>
    ///     Work online component configuration.
    /// </summary>
    public interface IWorkOnlineFactoryConfiguration : INotifyPropertyChanged
    {
        /// <summary>
        ///     Online root path.
        /// </summary>
        string RepositoriesRootPath { get; }

        /// <summary>
        ///     Repository name pattern.
        /// </summary>
        /// <remarks>
        ///     Use '[' and ']' as placeholders for the replacement pattern.
        ///     Use '()' to fetch the replacement characters (which are supposed to start with a digit).
        ///     Example: Device[(20)] would be a possible folder name replaceing the '$PATH$' variable
        ///         with the IPv4 address of a connection.
        /// </remarks>
        string RepositoryNamePattern { get; }

        /// <summary>
        ///     Filter list (new feature introduced with KRC4 compact and shared file memory).
        /// </summary>
        List<RepositoryFilter> Filters { get; set; }

        /// <summary>
        ///     List of supported KRC versions.
        /// </summary>
        List<SupportedKrcVersion> SupportedKrcVersions { get; set; }

        /// <summary>
        ///     List of supported Mirrors.
        /// </summary>
        List<SupportedMirror> SupportedMirrors { get; set; }

        /// <summary>
        ///     List of node factories.
        /// </summary>
        List<NodeFactory> NodeFactories { get; set; }

        /// <summary>
        ///     List of icons that can be used in the repository tree.
        /// </summary>
        List<RegisteredIcon> RegisteredIcons { get; set; }
    }
}
