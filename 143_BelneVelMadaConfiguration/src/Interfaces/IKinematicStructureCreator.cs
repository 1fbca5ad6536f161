namespace BelneVel.MadaConfiguration.Interfaces
{
    using Atoms.Kinematic;
    using Atoms.KinematicMachine;
    using AtomsServices.AccessRights;
    using KrcTypes;
    using System.Collections.Generic;

    public interface IKinematicStructureCreator
    {
        /// <summary>
        /// The rootFrame places the root structure, and the access right entries are applied to the
        /// nodes that are created.
        /// </summary>
        void AddKinematicRootStructure(IKinematicMachine machine, Frame rootFrame, IList<AccessRightEntry> accessRightEntries);

        /// <summary>
        /// Builds the structure from a single transformation description.
        /// </summary>
        void AddKinematicStructure(IKinematicMachine machine, TrafoDescription kinematicDescription, IList<AccessRightEntry> accessRightEntries);

        /// <summary>
        /// Creates the main kinematic structure and advanced kinematic machines based on the TranfoDescription.
        /// If the machine is a standard kinematic e.g axis within a robot controller, the internal description is used!
        /// </summary>
        /// <param name="machine"></param>
        /// <param name="kinematicDescriptions"></param>
        /// <param name="accessRightEntries"></param>
        void AddKinematicStructure(IKinematicMachine machine, IList<TrafoDescription> kinematicDescriptions, IList<AccessRightEntry> accessRightEntries);

        /// <summary>
        /// The overload without a description relies on the machine's internal description.
        /// </summary>
        void AddKinematicStructure(IKinematicMachine machine, IList<AccessRightEntry> accessRightEntries);

        /// <summary>
        /// With isRobRootKinematic set, the node becomes the robot root base and not an ordinary
        /// base.
        /// </summary>
        IKinematicNode AddBaseToMachine(IKinematicMachine machine, Frame offset, IList<AccessRightEntry> accessRightEntries, bool isRobRootKinematic = false);

        /// <summary>
        /// With isMeasurementPin set, the TCP becomes a measurement pin, which
        /// IKinematicNodeService.HasMeasurementPin then reports.
        /// </summary>
        IKinematicNode AddTcpToMachine(IKinematicMachine machine, Frame offset, IList<AccessRightEntry> accessRightEntries, bool isMeasurementPin = false);

        /// <summary>
        /// Groups the nodes of the machine according to the kinematic type.
        /// </summary>
        void CreateNodeGroups(IKinematicMachine machine, KinematicTypeEnum kinematicType);
    }
}
