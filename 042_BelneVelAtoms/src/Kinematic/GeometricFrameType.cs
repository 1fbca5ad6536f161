using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// The numeric values are explicit, so stored values stay stable if members are reordered.
    /// </summary>
    public enum GeometricFrameType
    {
        /// <summary>
        /// a non-robot related frame
        /// </summary>
        NormalFrame = 0,
        /// <summary>
        /// a new 1-3-5-6  robot base, must be =  0-2-4(-6)  - 2
        /// </summary>
        FlangeBase = 1,
        Default = NormalFrame,
        IsFlangeBaseGeometricFrame = FlangeBase,
        KinematicNode = 2
    }
}
