using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.KrcTypes;
using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Provides service methods for kinematic machines.
    /// </summary>
    public interface IKinematicMachineServices
    {
        /// <summary>
        /// Gets a value indicating whether this instance is for base kinematic.
        /// </summary>
        bool IsBaseKinematic { get; }

        /// <summary>
        /// Gets the kinematic machine.
        /// </summary>
        IKinematicMachine KinematicMachine { get; }

        /// <summary>
        /// Checks if the kinematic machine Contains KRC Interpolator Axes.
        /// </summary>
        bool ContainsKrcInterpolatorAxes();

        /// <summary>
        /// Gets the axis index of the given kinematic node.
        /// </summary>
        /// <param name="kinematicNode">The kinematic node.</param>
        /// <param name="baseIndex">The base index.</param>
        /// <returns>The index of the axis.</returns>
        int GetAxisIndex(IKinematicNode kinematicNode, int baseIndex = 0);

        /// <summary>
        /// Gets the axis sequence without non axis technology nodes.
        /// </summary>
        IEnumerable<IKinematicNode> GetAxisSequence();

        /// <summary>
        /// Gets a sorted array of the axis nodes.
        /// </summary>
        /// <returns>A sorted array of the axis nodes.</returns>
        IEnumerable<IKinematicNode> GetAxisWithDrives();

        /// <summary>
        /// Gets a sorted array of the drives.
        /// </summary>
        IEnumerable<IDrive> GetDriveSequence();

        /// <summary>
        /// Gets the errors system frame.
        /// </summary>
        Frame GetErSysFrame();

        /// <summary>
        /// Gets the errors system frame.
        /// </summary>
        /// <param name="machine">The machine.</param>
        Frame GetErSysFrame(IKinematicMachine machine);

        /// <summary>
        /// Gets the type of the kinematic movements handler toolchanger ar7000.
        /// </summary>
        ExKinType GetExKinType();

        /// <summary>
        /// Gets the type of the kinematic movements handler toolchanger ar7000.
        /// </summary>
        ExKinType GetExKinType(IKinematicNode endNode);

        /// <summary>
        /// Gets the kinematic end node.
        /// </summary>
        IKinematicNode GetKinematicEndNode();

        /// <summary>
        /// Gets the kinematic node by axis index. The route leads through all possible transformation.
        /// </summary>
        /// <param name="axisIndex">Index of the axis.</param>
        IKinematicNode GetKinematicNode(int axisIndex);

        /// <summary>
        /// Gets the kinematic node group.
        /// </summary>
        /// <param name="groupType">The group type.</param>
        IKinematicNodeGroup GetKinematicNodeGroup(KinematicGroupType groupType);

        /// <summary>
        /// Returns an instance of IKinematicRelationsResolver.
        /// </summary>
        IKinematicRelationsResolver GetKinematicRelationsResolver();

        /// <summary>
        /// Gets the kinematic machine index.
        /// </summary>
        /// <param name="baseIndex">The index of the base kinematic.</param>
        /// <param name="ignoreRobot">Ignore index of a robot in the axis sequence.</param>
        int GetKrcMachineIndex(int baseIndex = 0, bool ignoreRobot = false);

        /// <summary>
        /// Gets the machine index, within the kinematic chain.
        /// </summary>
        /// <param name="baseIndex">The base index.</param>
        /// <param name="ignoreRobot">if set to <c>true</c> [ignore robot].</param>
        /// <returns>The index of the machine. -1 if not found.</returns>
        int GetMachineIndex(int baseIndex = 0, bool ignoreRobot = false);

        /// <summary>
        /// Gets the machine number.
        /// </summary>
        int GetMachineNumber();

        /// <summary>
        /// Gets the robot root frame.
        /// </summary>
        Frame GetRobRootFrame();

        /// <summary>
        /// Gets the robot root frame.
        /// </summary>
        /// <param name="machine">The machine.</param>
        Frame GetRobRootFrame(IKinematicMachine machine);

        /// <summary>
        /// Gets the root frame.
        /// </summary>
        Frame GetRootFrame();

        /// <summary>
        /// Gets the root frame.
        /// </summary>
        /// <param name="machine">The machine.</param>
        Frame GetRootFrame(IKinematicMachine machine);

        /// <summary>
        /// Returns true if dynamicmodel is configured.
        /// </summary>
        bool HasDynamicModelConfigured();

        /// <summary>
        /// Returns true if the initial robot is one of the manufacturer's own robots.
        /// </summary>
        bool IsLandaliaRobot();

        /// <summary>
        /// Returns true if Rempstop is approved.
        /// </summary>
        bool IsRampStopApproved();

        /// <summary>
        /// Determines whether this instance is robot.
        /// </summary>
        bool IsRobot();

        /// <summary>
        /// Determines whether this instance is the robot type.
        /// </summary>
        /// <param name="robotType">The type of the robot.</param>
        bool IsRobotType(RobotType robotType);

        /// <summary>
        /// Returns true if the kinematic has a rootbase.
        /// </summary>
        bool IsRobRootKinematic();
    }
}
