/*
 * Declares the operations on one kinematic node. They cover attaching the node to a parent
 * physical object and adding base frames, tool frames and measurement-pin TCPs at frame offsets.
 * They also read and set the node's flange frame and transformation, and answer axis queries such
 * as its machine-data index and ramp-stop group.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    using Atoms.Kinematic;
    using Atoms.KinematicMachine;
    using Atoms.PhysicalObject;

    public interface IKinematicNodeService
    {
        /// <summary>
        /// Returns true, if the kinematic node has at least one measurement pin
        /// </summary>
        bool HasMeasurementPin { get; }

        /// <summary>
        /// The name defaults to "Flange Base", the same default as GetBaseFrame and
        /// GetBaseGeometricFrame.
        /// </summary>
        IGeometricFrame AttachBaseFrame(Frame offset, string name = "Flange Base");

        IGeometricTcp AttachMeasurementPin(Frame offset);

        IGeometricTcp AttachMeasurementPin(Frame offset, string name);

        /// <summary>
        /// Attaches the kinematic node (and the complete kinematic structure that it root is) to 
        /// a parent physical object
        /// </summary>
        IGeometricState AttachToParent(IPhysicalObject parent, Frame? offset = null);

        IGeometricTcp AttachToolFrame(Frame offset, string name = "Tcp");

        /// <summary>
        /// Returns a nullable Frame, so callers must handle the case where no base frame is
        /// returned.
        /// </summary>
        Frame? GetBaseFrame(string name = "Flange Base");

        IGeometricFrame GetBaseGeometricFrame(string name = "Flange Base");

        Frame? GetFlangeFrame();

        void SetFlangeFrame(Frame frame);

        Frame GetMeasurementPin();

        IGeometricTcp GetMeasurementPinTcp();

        IGeometricTcp GetGeometricTcp(string name);

        Frame GetTransformation();

        IGeometricState GetDefaultState();

        bool IsRobotAxis();

        void SetTransformation(Frame offset);

        int GetMachineDatAxisIndex();

        [System.Obsolete("Use IKinematicNode.GetIdentifier() instead ! Will be removed in WorkVisual 3.1 or later")]
        string GetAxisIdentifier();

        /// <summary>
        /// Marked obsolete; the attribute names IKinematicNode.GetIndex() as its replacement.
        /// </summary>
        [System.Obsolete("Use IKinematicNode.GetIndex() instead ! Will be removed in WorkVisual 3.1 or later")]
        int GetAxisIndex(AxisIndexScope scope, int baseIndex = 0, bool ignoreRobot = false);

        bool IsKrcInterpolatorAxis();

        int GetRampStopGroup();
    }
}
