using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command for adding a geometric frame to a <see cref="IPhysicalObject"/>.
    /// </summary>
    public interface IAddGeometricFrameCommand : ICommand
    {
        /// <summary>
        /// Executes the specified physical object.
        /// </summary>
        /// <param name="physicalObject">The physical object the tcp is added to.</param>
        /// <param name="frameName">Name of the frame.</param>
        /// <param name="frame">The frame.</param>
        /// <returns>The created geometric frame</returns>
        IGeometricFrame Execute(IPhysicalObject physicalObject, string frameName, Frame frame);

        /// <summary>
        /// Executes the specified physical object.
        /// </summary>
        /// <param name="physicalObject">The physical object the frame is added to.</param>
        /// <param name="frameName">Name of the frame.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="createFrameReference">Set this to false if you do not want to create automatically a reference for each machine</param>
        /// <returns>The created geometric frame</returns>
        IGeometricFrame Execute(IPhysicalObject physicalObject, string frameName, Frame frame, bool createFrameReference);
    }
}
