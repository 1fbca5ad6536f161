using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServicesInterfaces.PhysicalObjectServices
{
    /// <summary>
    /// This interface provides services for the physical objects.
    /// </summary>
    public interface IPhysicalObjectServices
    {
        /// <summary>
        /// Defines a new geometric position that attached to the parent frame
        /// </summary>
        /// <param name="parentFrame">parent frame</param>
        /// <param name="position">position that should be defined</param>
        IGeometricPosition DefineGeometricPosition(IGeometricFrame parentFrame, Frame position);

        /// <summary>
        /// Sets the position in parent.
        /// </summary>
        /// <param name="geometricState">The geometric state.</param>
        /// <param name="frame">The frame.</param>
        void SetPositionInParent(IGeometricState geometricState, Frame frame);

        /// <summary>
        /// Gets the position in parent.
        /// </summary>
        /// <param name="geometricState">The geometric state.</param>
        Frame GetPositionInParent(IGeometricState geometricState);

        /// <summary>
        /// Gets the position of the frame of reference in next kinematic.
        /// </summary>
        /// <param name="frameReference">The frame reference.</param>
        Frame GetPositionInNextKinematic(IFrameReference frameReference);
    }
}
