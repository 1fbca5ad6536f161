/*
 * Declares the service surface for one configuration context. It exposes the database, the
 * environment context and the parameters factory. Its queries move between device controllers,
 * controller components (servos, supplies, position sensors, ballast resistors), drives, kinematic
 * nodes and kinematic machines. Most calls take one of these objects and return the related
 * objects or a value derived for it. Several overload pairs differ only in whether a voltage, a
 * resolver flag or an out connection is passed. Nullable results (int?, double?, the parameter
 * struct) let callers tell "no value" apart from zero.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IMadaServices
    {
        IMadaDataBase DataBase { get; }
        /// <summary>
        /// The same context type that IProperty.SetValue and IParametersFactory.GetParameters take,
        /// so callers can pass this one when writing through the returned parameters.
        /// </summary>
        IEnvironmentContext EnvironmentContext { get; }
        IParametersFactory ParametersFactory { get; }

        void BackToModel();
        /// <summary>
        /// Filters the field bus devices known for the controller by an interface id string; the
        /// result is lazy-typed as IEnumerable, so enumerate it once if it is reused.
        /// </summary>
        IEnumerable<Database.FullFieldBusDeviceInfo> FindDevicesByInterface(Atoms.Device.IDeviceController deviceController, string interfaceId);
        IEnumerable<Atoms.KinematicMachine.IDrive> GetAllDrives(Atoms.Device.IDeviceController deviceController);
        /// <summary>
        /// One overload takes the intermediate circuit voltage as an int; the other takes only the
        /// drive. IMotorExpression carries Voltage and Current, which are what such lists are
        /// compared on.
        /// </summary>
        IList<IMotorExpression> GetAvailableMotorExpressions(Atoms.KinematicMachine.IDrive drive, int intermediateCircuitVoltage);
        IList<IMotorExpression> GetAvailableMotorExpressions(Atoms.KinematicMachine.IDrive drive);
        /// <summary>
        /// Mirrors the motor expression overloads for servos. Here the explicit value is a supply
        /// voltage rather than an intermediate circuit voltage.
        /// </summary>
        IList<IServoExpression> GetAvailableServoExpressions(Atoms.KinematicMachine.IDrive drive, int supplyVoltage);
        IList<IServoExpression> GetAvailableServoExpressions(Atoms.KinematicMachine.IDrive drive);
        /// <summary>
        /// baseIndex is optional and defaults to 0 when omitted.
        /// </summary>
        int GetAxisIndex(Atoms.Device.IDeviceController controller, Atoms.KinematicMachine.IKinematicNode kinematicNode, int baseIndex = 0);
        IEnumerable<Atoms.Device.IControllerComponent> GetBallastResistors(Atoms.Device.IDeviceController controller);
        /// <summary>
        /// robot is annotated NotNull, so null must not be passed. The weight is a float, the same
        /// type IPedestal.Weight uses.
        /// </summary>
        float GetBaseFrameWeight([JetBrains.Annotations.NotNull] Atoms.KinematicMachine.IKinematicMachine robot);
        double? GetCapacity(Atoms.Device.IControllerComponent component);
        string GetClockingVoltage(Atoms.KinematicMachine.IKinematicMachine machine);
        IEnumerable<Connections.ConnectionDescriptor> GetCompatibleConnections(Atoms.INamedDomainObject rootObject);
        IEnumerable<Database.FullDeviceChannelInfo> GetComponentChannels(Atoms.Device.IControllerComponent controllerComponent);
        IList<Atoms.Device.IControllerComponent> GetConnectableComponents(Atoms.Device.IDeviceController controller, ICollection<Connections.ConnectionDescriptor> connections);
        Connections.ConnectionDescriptor GetConnectableObject(Atoms.Device.IControllerComponent component, string interfaceId, Connections.ConnectionRole connectionRole);
        IList<Connections.ConnectionDescriptor> GetConnectableObjects(Atoms.Device.IDeviceController controller, string interfaceId, Connections.ConnectionRole connectionRole);
        /// <summary>
        /// The result is annotated CanBeNull, so callers must check it, while the machine argument
        /// is annotated NotNull.
        /// </summary>
        [CanBeNull]
        Atoms.KinematicMachine.IKinematicMachine GetConnectedKinematicMachine([NotNull] Atoms.KinematicMachine.IKinematicMachine machine);
        Atoms.Device.IFieldBusNode GetControllerBus(Atoms.Device.IDeviceController deviceController);
        AtomsServices.Algorithms.Topology.IEtherCatTopology GetControllerBusTopology(Atoms.Device.IDeviceController deviceController);
        /// <summary>
        /// This overload lets the caller supply the device-family resolver handler; the other
        /// builds the topology from the controller alone.
        /// </summary>
        AtomsServices.Algorithms.Topology.IEtherCatTopology GetControllerBusTopology(Atoms.Device.IDeviceController theDeviceController, AtomsServices.Algorithms.Topology.ResolveDeviceFamilyEventHandler deviceFamilyResolver);
        int GetControllersSupplyVoltage(Atoms.Device.IDeviceController deviceController);
        Model.CouplingGroup GetCouplingGroup(Atoms.KinematicMachine.IKinematicNode node);
        string GetCouplingGroupId(Atoms.KinematicMachine.IKinematicNode node);
        IEnumerable<Model.CouplingGroup> GetCouplingGroups(IEnumerable<Atoms.KinematicMachine.IKinematicMachine> machines);
        /// <summary>
        /// GetCurrent reads one channel and may return null, while GetCurrents returns an array for
        /// all channels of the component.
        /// </summary>
        int? GetCurrent(Atoms.Device.IControllerComponent component, int channel);
        int[] GetCurrents(Atoms.Device.IControllerComponent component);
        string GetDriveControlId(Atoms.KinematicMachine.IDrive drive);
        int GetDriveNumber(Atoms.KinematicMachine.IDrive drive);
        /// <summary>
        /// The two GetDriveNumber overloads return different types: int without a scope, and uint
        /// when an IndexScope is given.
        /// </summary>
        uint GetDriveNumber(Atoms.KinematicMachine.IDrive drive, Atoms.KinematicMachine.IndexScope scope);
        IEnumerable<Atoms.KinematicMachine.IDrive> GetDrivesConnectedToSupply(Atoms.Device.IControllerComponent supply);
        IEnumerable<Atoms.KinematicMachine.IKinematicNode> GetExternalAxes(Atoms.Device.IDeviceController deviceController);
        int GetIntermediateCircuitVoltage(Atoms.KinematicMachine.IKinematicMachine machine);
        IEnumerable<Atoms.KinematicMachine.IKinematicMachine> GetKinematicMachines(Atoms.Device.IDeviceController controller);
        IList<Atoms.KinematicMachine.IKinematicMachine> GetKinematicMachineSequence(Atoms.Device.IDeviceController deviceController);
        IList<Atoms.KinematicMachine.IKinematicMachine> GetKinematicMachineSequence(Atoms.Device.IDeviceController deviceController, bool includeRobots);
        IKinematicMachineServices GetKinematicMachineServices(Atoms.KinematicMachine.IKinematicMachine machine);
        IKinematicMachineServices GetKinematicMachineServices(Atoms.KinematicMachine.IKinematicMachine machine, EnvironmentInfo environmentInfo);
        IEnumerable<Atoms.KinematicMachine.IKinematicNode> GetKinematicNodeSequence(Atoms.Device.IDeviceController deviceController);
        IKinematicNodeService GetKinematicNodeService(Atoms.KinematicMachine.IKinematicNode node);
        IEnumerable<Atoms.KinematicMachine.IKinematicMachine> GetMachinesConnectedToSupply(Atoms.Device.IControllerComponent supply);
        double GetMaxMotorSpeed(Atoms.KinematicMachine.IDrive drive);
        /// <summary>
        /// Returns int?, so null means no minimum could be given; the overloads follow the same
        /// voltage or no-voltage pattern as GetAvailableMotorExpressions.
        /// </summary>
        int? GetMinimumRequiredCurrent(Atoms.KinematicMachine.IDrive drive, int intermediateCircuitVoltage);
        int? GetMinimumRequiredCurrent(Atoms.KinematicMachine.IDrive drive);
        Atoms.KinematicMachine.IKinematicNode GetNode(Atoms.KinematicMachine.IDrive drive);
        /// <summary>
        /// The three GetPositionSensor overloads combine the considerExternalResolver flag with an
        /// out parameter that also hands back the interface connection found for the drive.
        /// </summary>
        Atoms.Device.IControllerComponent GetPositionSensor(Atoms.KinematicMachine.IDrive drive, bool considerExternalResolver);
        Atoms.Device.IControllerComponent GetPositionSensor(Atoms.KinematicMachine.IDrive drive, out Atoms.Device.IInterfaceConnection positionConnection);
        Atoms.Device.IControllerComponent GetPositionSensor(Atoms.KinematicMachine.IDrive drive, bool considerExternalResolver, out Atoms.Device.IInterfaceConnection positionConnection);
        int GetPositionTrackerId(Atoms.Device.IControllerComponent positionTrackerComponent);
        int GetRobotCount(Atoms.Device.IDeviceController controller);
        /// <summary>
        /// controller defaults to null, so the method can be called with no argument.
        /// </summary>
        IEnumerable<Atoms.KinematicMachine.IKinematicMachine> GetRobotsFromDeviceController(Atoms.Device.IDeviceController controller = null);
        Atoms.Device.IControllerComponent GetServo(Atoms.KinematicMachine.IDrive drive);
        /// <summary>
        /// Besides the component, these GetServo overloads report either the channel index or the
        /// servo interface connection through an out parameter.
        /// </summary>
        Atoms.Device.IControllerComponent GetServo(Atoms.KinematicMachine.IDrive drive, out int channelIndex);
        Atoms.Device.IControllerComponent GetServo(Atoms.KinematicMachine.IDrive drive, out Atoms.Device.IInterfaceConnection servoConnection);
        IEnumerable<Atoms.Device.IControllerComponent> GetServos(Atoms.Device.IDeviceController controller);
        IEnumerable<Atoms.Device.IControllerComponent> GetSupplies(Atoms.Device.IDeviceController controller);
        Atoms.Device.IControllerComponent GetSupply(Atoms.KinematicMachine.IDrive drive);
        Atoms.Device.IControllerComponent GetSupply(Atoms.KinematicMachine.IKinematicNode node);
        IEnumerable<Database.FullDeviceChannelInfo> GetSupplyChannels(Atoms.Device.IControllerComponent supply);
        /// <summary>
        /// component is annotated NotNull. The ballast power, voltage and clocking voltage
        /// arguments are the same inputs GetSupplyServoParameters takes, and GetClockingVoltage
        /// yields a string of the clocking voltage type.
        /// </summary>
        Database.SupplyCurrent GetSupplyCurrent([NotNull] Atoms.Device.IControllerComponent component, int ballastResistorPackPower, int voltage, string clockingVoltage);
        IList<Database.SupplyServoParameter> GetSupplyServoParameters(Atoms.Device.IControllerComponent supply, int ballastResistorPackPower, int voltage, string clockingVoltage);
        string GetSupplyType(Atoms.Device.IControllerComponent supply);
        int GetSupplyVoltage(Atoms.Device.IControllerComponent component);
        bool IsBallastResistor(Atoms.Device.IControllerComponent component);
        bool IsConveyor(Atoms.KinematicMachine.IKinematicMachine conveyorCandidate);
        bool IsConveyor6D(Atoms.KinematicMachine.IKinematicMachine conveyorCandidate);
        bool IsCouplingNode(Atoms.KinematicMachine.IKinematicNode node);
        bool IsFastMeasuringDevice(Atoms.Device.IControllerComponent component);
        bool IsFastMeasuringEnabled(Atoms.Device.IDeviceController controller);
        bool IsForceSensor(Atoms.Device.IControllerComponent component);
        bool IsLinearUnit([NotNull] Atoms.KinematicMachine.IKinematicMachine machine);
        bool IsPositionSensor(Atoms.Device.IControllerComponent component);
        bool IsServo(Atoms.Device.IControllerComponent component);
        bool IsSimulatedNode(Atoms.KinematicMachine.IKinematicNode node);
        bool IsSupply(Atoms.Device.IControllerComponent component);
        bool IsSupplyLinkRequired(Atoms.Device.IControllerComponent component);
        bool IsVectorMoveRequired(Atoms.Device.IDeviceController controller);
        /// <summary>
        /// There are two overloads: one answers for a whole controller and the other for a single
        /// machine.
        /// </summary>
        bool MustUseDynamicModel(Atoms.Device.IDeviceController controller);
        bool MustUseDynamicModel(Atoms.KinematicMachine.IKinematicMachine machine);
        /// <summary>
        /// Pairs with WasVectorMoveUsed, which reads the flag back for the same controller.
        /// IsVectorMoveRequired is a separate query.
        /// </summary>
        void SetVectorMoveUsed(Atoms.Device.IDeviceController controller, bool value);
        bool WasVectorMoveUsed(Atoms.Device.IDeviceController controller);

        /// <summary>
        /// Gets the are machine-specific Denavit-Hartenberg (DH) parameters provided for
        /// the specified kinematic machine.
        /// </summary>
        /// <param name="machine">The machine for which the DH parameters should be obtained.</param>
        /// <returns>
        /// The Denavit-Hartenberg parameters; <em>null</em> if the machine parameters
        /// are not available.
        /// </returns>
        KrcTypes.DenavitHartenbergParameters? GetDhParameters(Atoms.KinematicMachine.IKinematicMachine machine);

        void ImportDollarMachineDatMames();
    }
}
