/*
 * Wraps an axis XML element, exposing its Number attribute and six optional child elements as
 * typed wrappers. Each child is held by an XElementReference built in the constructor from three
 * things: the child's name, a factory that wraps the found XElement, and a placement delegate used
 * when the child is added. The placement delegates keep the children in a fixed order: Geometry,
 * PassiveGeometry, Gear, Motor, AdditionalLoad, CBS. Properties read and write through these
 * references, and each Create method hands creation to its reference.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData
{
    /// <summary>
    /// Represents the XML element for an axis.
    /// </summary>
    public class AxisElement : XElementBase
    {
        /// <summary>
        /// Reference to the Geometry child; like the other reference fields, it is assigned once in
        /// the XElement constructor.
        /// </summary>
        private readonly XElementReference<RigidBodyTypeElement> geometry;
        /// <summary>
        /// Axis number, stored as the Number attribute on this element and read back as an int.
        /// </summary>
        public int Number
        {
            get
            {
                return Element.GetAttributeValue<int>("Number");
            }

            set
            {
                Element.SetAttributeValue("Number", value);
            }
        }

        /// <summary>
        /// Gets or sets the geometry element.
        /// </summary>
        public RigidBodyTypeElement Geometry
        {
            get
            {
                return geometry.Value;
            }

            set
            {
                geometry.Value = value;
            }
        }

        /// <summary>
        /// Creation goes through the reference, so the new child is placed by the delegate given in
        /// the constructor.
        /// </summary>
        public RigidBodyTypeElement CreateGeometry()
        {
            return geometry.Create();
        }

        private readonly XElementReference<PassiveGeometryTypeElement> passiveGeometry;

        /// <summary>
        /// Gets or sets the passive geometry element.
        /// </summary>
        public PassiveGeometryTypeElement PassiveGeometry
        {
            get
            {
                return passiveGeometry.Value;
            }

            set
            {
                passiveGeometry.Value = value;
            }
        }

        public PassiveGeometryTypeElement CreatePassiveGeometry()
        {
            return passiveGeometry.Create();
        }

        private readonly XElementReference<GearTypeElement> gear;

        /// <summary>
        /// Gets or sets the gear element.
        /// </summary>
        public GearTypeElement Gear
        {
            get
            {
                return gear.Value;
            }

            set
            {
                gear.Value = value;
            }
        }

        public GearTypeElement CreateGear()
        {
            return gear.Create();
        }

        private readonly XElementReference<MotorTypeElement> motor;

        /// <summary>
        /// Gets or sets the motor element.
        /// </summary>
        public MotorTypeElement Motor
        {
            get
            {
                return motor.Value;
            }

            set
            {
                motor.Value = value;
            }
        }

        public MotorTypeElement CreateMotor()
        {
            return motor.Create();
        }

        private readonly XElementReference<AdditionalLoadTypeElement> additionalLoad;

        /// <summary>
        /// Gets or sets the additional data element.
        /// </summary>
        public AdditionalLoadTypeElement AdditionalLoad
        {
            get
            {
                return additionalLoad.Value;
            }

            set
            {
                additionalLoad.Value = value;
            }
        }

        public AdditionalLoadTypeElement CreateAdditionalLoad()
        {
            return additionalLoad.Create();
        }

        private readonly XElementReference<CbsTypeElement> cbs;

        /// <summary>
        /// Gets or sets the counter balancing system element.
        /// </summary>
        public CbsTypeElement CounterBalancingSystem
        {
            get
            {
                return cbs.Value;
            }

            set
            {
                cbs.Value = value;
            }
        }

        public CbsTypeElement CreateCbs()
        {
            return cbs.Create();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisElement" /> class.
        /// </summary>
        public AxisElement()
            : this(AxisDataDocument.DefaultNamespace + "Axis")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisElement" /> class with the given name.
        /// </summary>
        public AxisElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisElement" /> class with the given
        /// XML element.
        /// </summary>
        public AxisElement(XElement element)
            : base(element)
        {
            // Child names are built from this element's namespace so the children share the
            // parent's namespace. Each name is also reused as a sibling anchor by the later
            // placement delegates.
            var geometryElementName = Namespace + "Geometry";

            // Geometry is always inserted as the first child.
            geometry = new XElementReference<RigidBodyTypeElement>(
                Element,
                geometryElementName,
                x => new RigidBodyTypeElement(x),
                (p, e) => p.AddFirst(e));

            var passiveGeometryElementName = Namespace + "PassiveGeometry";

            // AddAfter receives the names of every sibling that must precede the new child; for
            // PassiveGeometry that is only Geometry.
            passiveGeometry = new XElementReference<PassiveGeometryTypeElement>(
                Element,
                passiveGeometryElementName,
                x => new PassiveGeometryTypeElement(x),
                (p, e) => p.AddAfter(e, geometryElementName));

            var gearElementName = Namespace + "Gear";

            // Gear must follow Geometry and PassiveGeometry.
            gear = new XElementReference<GearTypeElement>(
                Element,
                gearElementName,
                x => new GearTypeElement(x),
                (p, e) => p.AddAfter(e, geometryElementName, passiveGeometryElementName));

            var motorElementName = Namespace + "Motor";

            // Motor must follow Geometry, PassiveGeometry and Gear.
            motor = new XElementReference<MotorTypeElement>(
                Element,
                motorElementName,
                x => new MotorTypeElement(x),
                (p, e) => p.AddAfter(e, geometryElementName, passiveGeometryElementName, gearElementName));

            var additionalLoadElementName = Namespace + "AdditionalLoad";

            // AdditionalLoad must follow all four earlier children.
            additionalLoad = new XElementReference<AdditionalLoadTypeElement>(
                Element,
                additionalLoadElementName,
                x => new AdditionalLoadTypeElement(x),
                (p, e)
                    =>
                p.AddAfter(e, geometryElementName, passiveGeometryElementName, gearElementName, motorElementName));

            var cbsElementName = Namespace + "CBS";
            // CBS lists all five other children as predecessors, so it belongs at the end of the
            // axis element.
            cbs = new XElementReference<CbsTypeElement>(
                Element,
                cbsElementName,
                x => new CbsTypeElement(x),
                (p, e)
                    =>
                p.AddAfter(
                    e,
                    geometryElementName,
                    passiveGeometryElementName,
                    gearElementName,
                    motorElementName,
                    additionalLoadElementName));
        }
    }
}
