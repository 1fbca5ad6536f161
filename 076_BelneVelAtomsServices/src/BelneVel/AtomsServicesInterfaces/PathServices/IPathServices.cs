using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Path;

namespace BelneVel.AtomsServicesInterfaces.PathServices
{
    /// <summary>
    /// This interface provides services da motion path.
    /// </summary>
    public interface IPathServices
    {
        /// <summary>
        /// Gets a value indicating whether a comment point should be added, if an additional path exist for the given path and does not have a point in this position
        /// </summary>
        bool AddAxPath { get; set; }

        /// <summary>
        /// Gets the motion nodes sorted by their appearance on the path.
        /// </summary>
        /// <value>
        /// The motion nodes.
        /// </value>
        IDomainObjectList<IMotionNode> MotionNodes { get; }

        /// <summary>
        /// Gets the path this interface services for.
        /// </summary>
        /// <value>The path.</value>
        IPath Path { get; }
    }
}
