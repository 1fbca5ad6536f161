/*
 * Wraps one Atoms drive so that it can serve as a safety drive: the domain-object and drive
 * members pass straight through to the wrapped drive, and the safety values are worked out on
 * demand from the drive's kinematic node and the machine data services. Nothing is cached, so
 * every getter calls drive.GetNode() or a parameter set again and always reflects the current
 * model. The only value this class writes is UsedDriveNumber, which lives in the drive's property
 * tree under the Safety node and is changed inside an object store transaction. NodeMasterDrive is
 * fixed at construction; AtomsElementAccess passes null for a drive that is its own node master.
 */
namespace BelneVel.SafetyConfig.Parameters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.AtomsServices;
    using BelneVel.MadaConfiguration.Interfaces;
    using BelneVel.SafetyConfig.Interfaces;

    /// <summary>
    /// Implements the drive interface of the media model class and provides access to safety parameters.
    /// </summary>
    /// <remarks>
    /// Uses the available interfaces where available and only
    /// casts when there is no other possibility.
    /// </remarks>
    public class SafetyDrive : ISafetyDrive
    {
        /// <summary>
        /// Name of the property-tree node that groups the safety values; joined with a property
        /// name it gives paths such as "Safety/UsedDriveNumber".
        /// </summary>
        private const string RootPath = "Safety";

        /// <summary>
        /// The wrapped drive, which is the target of every delegating member below.
        /// </summary>
        private readonly IDrive drive;
        /// <summary>
        /// Supplies axis index, drive numbers, maximum motor speed, parameter sets and machine or
        /// node services for the computed properties.
        /// </summary>
        private readonly IMadaServices madaServices;
        /// <summary>
        /// Needed only to open the transaction in the UsedDriveNumber setter.
        /// </summary>
        private readonly IObjectStore objectStore;

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyDrive"/> class.
        /// </summary>
        /// <param name="drive">The drive to wrap.</param>
        /// <param name="nodeMasterSafetyDrive"><see cref="NodeMasterDrive"/>.</param>
        /// <param name="objectStore">The Atoms <see cref="IObjectStore"/>.</param>
        /// <param name="madaServices">The machine data services.</param>
        public SafetyDrive(IDrive drive, ISafetyDrive nodeMasterSafetyDrive, IObjectStore objectStore, IMadaServices madaServices)
        {
            // The drive, object store and services must not be null; the node master may be null.
            this.drive = drive ?? throw new ArgumentNullException(nameof(drive));
            this.NodeMasterDrive = nodeMasterSafetyDrive;
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
            this.madaServices = madaServices ?? throw new ArgumentNullException(nameof(madaServices));
        }

        /// <inheritdoc />
        public int AxisIndex
        {
            // The index is computed by the machine data services from the node and the controller
            // of the node's kinematic machine, not from the drive itself.
            get
            {
                IKinematicNode node = this.drive.GetNode();
                IDeviceController controller = node.KinematicMachine.Controller;
                return this.madaServices.GetAxisIndex(controller, node);
            }
        }

        /// <inheritdoc />
        public bool AxisIsExternal
        {
            // An axis counts as external when the machine services of its kinematic machine do not
            // report a robot, so every drive of a robot machine gives false here.
            get
            {
                IKinematicNode kinematicNode = this.drive.GetNode();
                return !this.madaServices.GetKinematicMachineServices(kinematicNode.KinematicMachine).IsRobot();
            }
        }

        /// <inheritdoc />
        public string AxisName => this.drive.GetNode().GetIdentifier();

        /// <inheritdoc />
        public int DriveNumber => this.madaServices.GetDriveNumber(this.drive);

        /// <inheritdoc />
        public string CouplingGroupId => this.drive.GetNode().CouplingGroupId;

        /// <inheritdoc />
        public bool DecouplingPossible => this.drive.GetNode().DecouplingPossible;

        /// <inheritdoc />
        public AxisTypeEnum AxisType
        {
            // Read from the node's KRC parameter set for the current environment context; Value
            // unwraps the parameter object into the enum.
            get
            {
                IKinematicNode kinematicNode = this.drive.GetNode();
                return this.madaServices.ParametersFactory
                   .GetParameters<IKinematicNodeParametersKrc>(kinematicNode, this.madaServices.EnvironmentContext).AxisType
                   .Value;
            }
        }

        /// <inheritdoc />
        public uint NodeNumber => (uint)this.drive.GetNode().GetIndex(IndexScope.CurrentExec);

        /// <inheritdoc />
        public string MachineName => this.drive.GetNode().KinematicMachine.DisplayName;

        /// <inheritdoc />
        public ISafetyDrive NodeMasterDrive { get; }

        /// <inheritdoc />
        public bool RampStopApproved
        {
            // Asked of the kinematic machine's services, so the answer is decided per machine and
            // not per drive.
            get
            {
                IKinematicNode kinematicNode = this.drive.GetNode();
                return this.madaServices.GetKinematicMachineServices(kinematicNode.KinematicMachine).IsRampStopApproved();
            }
        }

        /// <inheritdoc />
        public int RampStopGroup
        {
            // Unlike the approval flag, the ramp stop group comes from the node's own service.
            get
            {
                IKinematicNode kinematicNode = this.drive.GetNode();
                return this.madaServices.GetKinematicNodeService(kinematicNode).GetRampStopGroup();
            }
        }

        /// <inheritdoc />
        public double RampStopTime => this.madaServices.ParametersFactory
           .GetParameters<IDriveParameters>(this.drive, this.madaServices.EnvironmentContext).RampStopTime.Value;

        /// <inheritdoc />
        public double MaxSpeedMotor => this.madaServices.GetMaxMotorSpeed(this.drive);

        /// <inheritdoc />
        public DriveSimulationMode SimulationMode => this.madaServices.ParametersFactory
           .GetParameters<IDriveParametersKrc>(this.drive, this.madaServices.EnvironmentContext)
           .MotionDriverSimulation.Value;

        /// <inheritdoc />
        public SlaveType SlaveType => this.madaServices.ParametersFactory
           .GetParameters<IDriveParametersKrc>(this.drive, this.madaServices.EnvironmentContext).SlaveType.Value;

        /// <inheritdoc />
        public uint UsedDriveNumber
        {
            // A drive whose property has never been written reads as 0.
            get
            {
                // Same path the setter writes, so a stored value round-trips between the two.
                string usedDriveNumber = RootPath + '/' + nameof(this.UsedDriveNumber);

                // Each check guards the next: no property root, no Safety node or no
                // UsedDriveNumber property each leads to 0, so GetValue is only called on an
                // existing path.
                if (this.drive.PropertiesRoot == null
                   || !this.drive.PropertiesRoot.ContainsNode(RootPath)
                   || !this.drive.PropertiesRoot.ContainsProperty(usedDriveNumber))
                {
                    return 0;
                }

                // The stored value is read back as uint, matching the type the setter writes.
                return this.drive.PropertiesRoot.GetValue<uint>(usedDriveNumber);
            }
            // The setter always writes the property, even when the Safety node or the property
            // does not exist yet.
            set
            {
                using (// Capsule the UpdateEvent such that the Atoms UI does not update and freezes
                    OsTrans transaction = new OsTrans(this.objectStore, "ChangeUsedDriveNumber"))
                {
                    // Writes the full path "Safety/UsedDriveNumber" with the uint value.
                    this.drive.PropertiesRoot.SetValue(RootPath + '/' + nameof(this.UsedDriveNumber), value);
                    // EndUpdate is called explicitly before the using block disposes the
                    // transaction.
                    transaction.EndUpdate();
                }
            }
        }

        /// <inheritdoc />
        public uint DriveNumberInController => this.madaServices.GetDriveNumber(this.drive, IndexScope.UniqueCurrentDevice);

        /// <inheritdoc />
        public void Remove()
        {
            // Removes the wrapped drive from the model; this wrapper keeps its reference and is
            // not updated.
            this.drive.Remove();
        }

        /// <inheritdoc />
        public string ToString(CultureInfo culture)
        {
            // All three ToString overloads ignore their arguments and return the wrapped drive's
            // DisplayName.
            return this.drive.DisplayName;
        }

        /// <inheritdoc />
        public string ToString(bool fullName)
        {
            return this.drive.DisplayName;
        }

        /// <inheritdoc />
        public string ToString(bool fullName, CultureInfo culture)
        {
            return this.drive.DisplayName;
        }

        /// <inheritdoc />
        public event EventHandler<ObjectChangedEventArgs> ObjectChanged;

        /// <inheritdoc />
        public event EventHandler<ObjectChangedEventArgs> ObjectChanging;

        /// <inheritdoc />
        public IDomainObject Parent => this.drive.Parent;

        /// <inheritdoc />
        public string Name
        {
            // Name, Description and DisplayName pass reads and writes straight through, so changes
            // land on the wrapped drive.
            get => this.drive.Name;

            set => this.drive.Name = value;
        }

        /// <inheritdoc />
        public Type InterfaceType => this.drive.InterfaceType;

        /// <inheritdoc />
        public IDomainObjectList<IAccessRight> AccessRights => this.drive.AccessRights;

        /// <inheritdoc />
        public string Description
        {
            get => this.drive.Description;

            set => this.drive.Description = value;
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public IDomainObjectList<ILanguageText> Descriptions => this.drive.Descriptions;

        /// <inheritdoc />
        public string DisplayName
        {
            get => this.drive.DisplayName;

            set => this.drive.DisplayName = value;
        }

        /// <inheritdoc />
        public IPropertiesNode PropertiesRoot => this.drive.PropertiesRoot;

        /// <inheritdoc />
        public IList<IDomainObject> GetCustomers()
        {
            return this.drive.GetCustomers();
        }

        /// <inheritdoc />
        public IList<IDomainObject> GetCustomers(Type type)
        {
            return this.drive.GetCustomers(type);
        }

        /// <inheritdoc />
        public string GetDescription(CultureInfo culture)
        {
            return this.drive.GetDescription(culture);
        }

        /// <inheritdoc />
        public string GetDescription(CultureInfo culture, bool fallBackToDefaultCulture)
        {
            return this.drive.GetDescription(culture, fallBackToDefaultCulture);
        }

        /// <inheritdoc />
        public void SetDescription(CultureInfo culture, string localizedVal)
        {
            this.drive.SetDescription(culture, localizedVal);
        }

        /// <inheritdoc />
        public IEnumerable<TO> GetConnectionOpposites<TO, TC>(string id = null)
            where TO : INamedDomainObject
            where TC : IDomainObjectConnection
        {
            return this.drive.GetConnectionOpposites<TO, TC>(id);
        }

        /// <inheritdoc />
        public IEnumerable<TO> GetConnectionSinks<TO, TC>(string id = null)
            where TO : INamedDomainObject
            where TC : IDomainObjectConnection
        {
            return this.drive.GetConnectionSinks<TO, TC>(id);
        }

        /// <inheritdoc />
        public IEnumerable<TO> GetConnectionSources<TO, TC>(string id = null)
            where TO : INamedDomainObject
            where TC : IDomainObjectConnection
        {
            return this.drive.GetConnectionSources<TO, TC>(id);
        }

        /// <inheritdoc />
        public IEnumerable<T> GetConnections<T>(string id = null)
            where T : IDomainObjectConnection
        {
            return this.drive.GetConnections<T>(id);
        }

        /// <inheritdoc />
        public IPropertiesNode GetProperties()
        {
            // Returns the same node as PropertiesRoot.
            return this.drive.PropertiesRoot;
        }

        /// <inheritdoc />
        public string GetObjectIdentifer()
        {
            // Member name kept as the interface spells it.
            return this.drive.GetObjectIdentifer();
        }

        #region Atoms drive

        /// <inheritdoc />
        public string SerialNumber
        {
            // Product identity strings in this region are forwarded both ways to the wrapped
            // drive.
            get => this.drive.SerialNumber;
            set => this.drive.SerialNumber = value;
        }

        /// <inheritdoc />
        public string ProductName
        {
            get => this.drive.ProductName;
            set => this.drive.ProductName = value;
        }

        /// <inheritdoc />
        public string ProductRevision
        {
            get => this.drive.ProductRevision;
            set => this.drive.ProductRevision = value;
        }

        /// <inheritdoc />
        public string MaterialNumber
        {
            get => this.drive.MaterialNumber;
            set => this.drive.MaterialNumber = value;
        }

        /// <inheritdoc />
        public string Vendor
        {
            get => this.drive.Vendor;
            set => this.drive.Vendor = value;
        }

        /// <inheritdoc />
        public IKinematicNode KinematicNode => this.drive.KinematicNode;

        /// <inheritdoc />
        [Obsolete("Obsolete since WoV 3.0")]
        public IDomainObjectList<IMadaParameter> MachineData => this.drive.MachineData;

        /// <inheritdoc />
        public IMotor Motor
        {
            // Assigning Motor, Sensor or Servo changes the wrapped drive's components directly.
            get => this.drive.Motor;
            set => this.drive.Motor = value;
        }

        /// <inheritdoc />
        public ISensor Sensor
        {
            get => this.drive.Sensor;
            set => this.drive.Sensor = value;
        }

        /// <inheritdoc />
        public IServo Servo
        {
            get => this.drive.Servo;
            set => this.drive.Servo = value;
        }

        /// <inheritdoc />
        public IDomainObjectList<IDrive> SlaveDrives => this.drive.SlaveDrives;

        /// <inheritdoc />
        public IKinematicNode GetNode()
        {
            // Returns the wrapped drive's node; the computed properties above call drive.GetNode()
            // directly rather than through this method.
            return this.drive.GetNode();
        }
        #endregion Atoms drive
    }
}
