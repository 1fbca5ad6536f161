using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Describes the EKO properties of the drivetrain.
    /// </summary>
    public class DrivetrainElement : XElementBase
    {
        /// <summary>
        /// The children are kept in the order Motor, Gear, Slave by the insert delegates below.
        /// </summary>
        private readonly XElementReference<MotorElement> motor;
        private readonly XElementReference<GearElement> gear;
        private readonly XElementReference<SlaveElement> slave;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrivetrainElement"/> class for building a new element hierarchy.
        /// </summary>
        public DrivetrainElement()
            : this(EkoDataDocument.DefaultNamespace + "Drivetrain")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DrivetrainElement"/> class over an existing element with the given element name.
        /// </summary>
        /// <param name="name">The element name to create.</param>
        public DrivetrainElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DrivetrainElement"/> class over an existing element.
        /// </summary>
        /// <param name="element">The element to encapsulate.</param>
        public DrivetrainElement(XElement element)
            : base(element)
        {
            // Motor is always inserted first.
            XName motorElementName = this.Namespace + "Motor";
            this.motor = new XElementReference<MotorElement>(
                this.Element,
                motorElementName,
                x => new MotorElement(x),
                (p, e) => p.AddFirst(e));
            // Gear is inserted after Motor.
            XName gearElementName = this.Namespace + "Gear";
            this.gear = new XElementReference<GearElement>(
                this.Element,
                gearElementName,
                x => new GearElement(x),
                (p, e) => p.AddAfter(e, motorElementName));
            // The names passed to AddAfter list the siblings Slave must follow. Slave therefore
            // stays behind Motor and Gear, whichever property is set first.
            XName slaveElementName = this.Namespace + "Slave";
            this.slave = new XElementReference<SlaveElement>(
                this.Element,
                slaveElementName,
                x => new SlaveElement(x),
                (p, e) => p.AddAfter(e, motorElementName, gearElementName));
        }

        /// <summary>
        /// The Motor element.
        /// </summary>
        public MotorElement Motor
        {
            get { return this.motor.Value; }
            set { this.motor.Value = value; }
        }

        /// <summary>
        /// The Gear element.
        /// </summary>
        public GearElement Gear
        {
            get { return this.gear.Value; }
            set { this.gear.Value = value; }
        }

        /// <summary>
        /// The Slave element.
        /// </summary>
        public SlaveElement Slave
        {
            get { return this.slave.Value; }
            set { this.slave.Value = value; }
        }

        /// <summary>
        /// Creates a Motor element if it does not already exist.
        /// </summary>
        /// <returns>The existing or new <see cref="MotorElement"/>.</returns>
        public MotorElement CreateMotor()
        {
            // Returns the existing Motor if present, otherwise creates one.
            return this.motor.Create();
        }

        /// <summary>
        /// Creates a Gear element if it does not already exist.
        /// </summary>
        /// <returns>The existing or new <see cref="GearElement"/>.</returns>
        public GearElement CreateGear()
        {
            // Returns the existing Gear if present, otherwise creates one.
            return this.gear.Create();
        }

        /// <summary>
        /// Creates a Slave element if it does not already exist.
        /// </summary>
        /// <returns>The existing or new <see cref="SlaveElement"/>.</returns>
        public SlaveElement CreateSlave()
        {
            // Returns the existing Slave if present; the converter assigns a new SlaveElement
            // instead.
            return this.slave.Create();
        }
    }
}
