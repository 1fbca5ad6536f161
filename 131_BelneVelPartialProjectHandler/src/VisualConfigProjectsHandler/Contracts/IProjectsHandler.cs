using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;
using System.Collections.Generic;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// Represents the projects handler
    /// </summary>
    public interface IProjectsHandler
    {
        /// <summary>
        /// Gets the list of connections.
        /// </summary>
        IList<IConnection<ISignal>> ConnectionsList { get; }

        /// <summary>
        /// Gets the first AI index.
        /// </summary>
        int FirstAiIndex { get; }

        /// <summary>
        /// Gets the first AO index.
        /// </summary>
        int FirstAoIndex { get; }

        /// <summary>
        /// Gets the first DI index.
        /// </summary>
        int FirstDiIndex { get; }

        /// <summary>
        /// Gets the first DO index.
        /// </summary>
        int FirstDoIndex { get; }

        /// <summary>
        /// Gets the list of groups.
        /// </summary>
        IEnumerable<IGroup> GroupsList { get; }

        /// <summary>
        /// Adapts new KRC offsets.
        /// </summary>
        /// <param name="krcGroups">krc groups</param>
        void AdaptNewKrcOffsets(IList<IKrcGroup> krcGroups);
    }
}
