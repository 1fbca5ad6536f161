/*
 * Wraps three XML elements of device data. Actuator data holds velocity, timing, scaling and ramp
 * values. Position data holds two ratio fractions and the position reference parameters. Torque
 * data holds a nominal torque, an accuracy, a ratio and two thresholds. Each class works the same
 * way: the constructor builds one reference per child, bound to the wrapped element, and the
 * properties read and write through those references, so the XML tree holds all the state.
 * Insertion delegates give each class a fixed child order, with the first child added by AddFirst
 * and each later one placed after all names declared before it.
 */
namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    using System.Xml.Linq;

    using Landalia.MachineConfig.Tools;

    /// <summary>
    /// The parameterless constructor names the element deviceActuatorData in the kinematics default
    /// namespace; the XName overload builds an empty element, and the XElement overload wraps an
    /// existing one.
    /// </summary>
    public class DeviceActuatorDataElement : XElementBase
    {
        /// <summary>
        /// This child is a signed int, unlike every other integer child in this file, which are all
        /// uint.
        /// </summary>
        private readonly XElementTypedValueReference<int> maxVelocity;

        private readonly XElementTypedValueReference<uint> monitoringTime;

        /// <summary>
        /// The two scaling velocities are fraction wrappers, produced by the factories passed in
        /// the constructor.
        /// </summary>
        private readonly XElementReference<ScalingStartVelocityFractionElement> scalingStartVelocity;

        private readonly XElementReference<ScalingEndVelocityFractionElement> scalingEndVelocity;

        private readonly XElementTypedValueReference<uint> softStopRampSlope;

        public DeviceActuatorDataElement()
            : this(KinematicsDocument.DefaultNamespace + "deviceActuatorData")
        {
        }

        public DeviceActuatorDataElement(XName name)
            : this(new XElement(name))
        {
        }

        public DeviceActuatorDataElement(XElement element)
            : base(element)
        {
            {
                // The declaration order here is the child order: maxVelocity, then monitoringTime,
                // scalingStartVelocity, scalingEndVelocity and softStopRampSlope; each AddAfter
                // list names every earlier child.
                XName maxVelocityElementName = this.Namespace + "maxVelocity";
                this.maxVelocity = new XElementTypedValueReference<int>(this.Element, maxVelocityElementName, (p, e) => p.AddFirst(e));
                XName monitoringTimeElementName = this.Namespace + "monitoringTime";
                this.monitoringTime = new XElementTypedValueReference<uint>(this.Element, monitoringTimeElementName, (p, e) => p.AddAfter(e, maxVelocityElementName));
                XName scalingStartVelocityElementName = this.Namespace + "scalingStartVelocity";
                this.scalingStartVelocity = new XElementReference<ScalingStartVelocityFractionElement>(this.Element, scalingStartVelocityElementName, x => new ScalingStartVelocityFractionElement(x), (p, e) => p.AddAfter(e, maxVelocityElementName, monitoringTimeElementName));
                XName scalingEndVelocityElementName = this.Namespace + "scalingEndVelocity";
                this.scalingEndVelocity = new XElementReference<ScalingEndVelocityFractionElement>(this.Element, scalingEndVelocityElementName, x => new ScalingEndVelocityFractionElement(x), (p, e) => p.AddAfter(e, maxVelocityElementName, monitoringTimeElementName, scalingStartVelocityElementName));
                XName softStopRampSlopeElementName = this.Namespace + "softStopRampSlope";
                // softStopRampSlope lists all four earlier names, so a child added before it must
                // be added to this list as well.
                this.softStopRampSlope = new XElementTypedValueReference<uint>(this.Element, softStopRampSlopeElementName, (p, e) => p.AddAfter(e, maxVelocityElementName, monitoringTimeElementName, scalingStartVelocityElementName, scalingEndVelocityElementName));
            }
        }

        /// <summary>
        /// Passes straight through to the reference with no range check; because the type is int,
        /// negative values are accepted here.
        /// </summary>
        public int? MaxVelocity
        {
            get
            {
                return this.maxVelocity.Value;
            }

            set
            {
                this.maxVelocity.Value = value;
            }
        }

        /// <summary>
        /// Because the type is unsigned, values from 0 to 4294967295 fit; no further bounds are
        /// enforced here.
        /// </summary>
        public uint? MonitoringTime
        {
            get
            {
                return this.monitoringTime.Value;
            }

            set
            {
                this.monitoringTime.Value = value;
            }
        }

        public ScalingStartVelocityFractionElement ScalingStartVelocity
        {
            get
            {
                return this.scalingStartVelocity.Value;
            }

            set
            {
                this.scalingStartVelocity.Value = value;
            }
        }

        public ScalingEndVelocityFractionElement ScalingEndVelocity
        {
            get
            {
                return this.scalingEndVelocity.Value;
            }

            set
            {
                this.scalingEndVelocity.Value = value;
            }
        }

        public uint? SoftStopRampSlope
        {
            get
            {
                return this.softStopRampSlope.Value;
            }

            set
            {
                this.softStopRampSlope.Value = value;
            }
        }

        /// <summary>
        /// Create methods exist only for the fraction children; the integer children are set
        /// through their nullable properties.
        /// </summary>
        public ScalingStartVelocityFractionElement CreateScalingStartVelocity()
        {
            return this.scalingStartVelocity.Create();
        }

        public ScalingEndVelocityFractionElement CreateScalingEndVelocity()
        {
            return this.scalingEndVelocity.Create();
        }
    }

    /// <summary>
    /// Position data holds the ratios between motor, encoder and axis, plus a nested position
    /// reference parameters element, all as typed child wrappers.
    /// </summary>
    public class DevicePositionDataElement : XElementBase
    {
        private readonly XElementReference<MotorEncoderRatioFractionElement> motorEncoderRatio;

        private readonly XElementReference<MotorAxisRatioFractionElement> motorAxisRatio;

        private readonly XElementReference<PositionReferenceParametersElement> positionReferenceParameters;

        public DevicePositionDataElement()
            : this(KinematicsDocument.DefaultNamespace + "devicePositionData")
        {
        }

        public DevicePositionDataElement(XName name)
            : this(new XElement(name))
        {
        }

        public DevicePositionDataElement(XElement element)
            : base(element)
        {
            {
                // The child order is motorEncoderRatio, motorAxisRatio,
                // positionReferenceParameters, set through the insertion lists below.
                XName motorEncoderRatioElementName = this.Namespace + "motorEncoderRatio";
                this.motorEncoderRatio = new XElementReference<MotorEncoderRatioFractionElement>(this.Element, motorEncoderRatioElementName, x => new MotorEncoderRatioFractionElement(x), (p, e) => p.AddFirst(e));
                XName motorAxisRatioElementName = this.Namespace + "motorAxisRatio";
                this.motorAxisRatio = new XElementReference<MotorAxisRatioFractionElement>(this.Element, motorAxisRatioElementName, x => new MotorAxisRatioFractionElement(x), (p, e) => p.AddAfter(e, motorEncoderRatioElementName));
                XName positionReferenceParametersElementName = this.Namespace + "positionReferenceParameters";
                this.positionReferenceParameters = new XElementReference<PositionReferenceParametersElement>(this.Element, positionReferenceParametersElementName, x => new PositionReferenceParametersElement(x), (p, e) => p.AddAfter(e, motorEncoderRatioElementName, motorAxisRatioElementName));
            }
        }

        public MotorEncoderRatioFractionElement MotorEncoderRatio
        {
            get
            {
                return this.motorEncoderRatio.Value;
            }

            set
            {
                this.motorEncoderRatio.Value = value;
            }
        }

        public MotorAxisRatioFractionElement MotorAxisRatio
        {
            get
            {
                return this.motorAxisRatio.Value;
            }

            set
            {
                this.motorAxisRatio.Value = value;
            }
        }

        /// <summary>
        /// Returns the wrapper made by the factory given in the constructor; that wrapper's own
        /// children are handled by PositionReferenceParametersElement.
        /// </summary>
        public PositionReferenceParametersElement PositionReferenceParameters
        {
            get
            {
                return this.positionReferenceParameters.Value;
            }

            set
            {
                this.positionReferenceParameters.Value = value;
            }
        }

        /// <summary>
        /// Each Create delegates to its reference, which was given the matching factory, so the
        /// result has the right wrapper type.
        /// </summary>
        public MotorEncoderRatioFractionElement CreateMotorEncoderRatio()
        {
            return this.motorEncoderRatio.Create();
        }

        public MotorAxisRatioFractionElement CreateMotorAxisRatio()
        {
            return this.motorAxisRatio.Create();
        }

        public PositionReferenceParametersElement CreatePositionReferenceParameters()
        {
            return this.positionReferenceParameters.Create();
        }
    }

    /// <summary>
    /// Torque data mixes value kinds: an unsigned nominal torque, a fixed-point accuracy wrapper, a
    /// fraction ratio and two thresholds held as raw text.
    /// </summary>
    public class DeviceTorqueDataElement : XElementBase
    {
        private readonly XElementTypedValueReference<uint> nominalTorque;

        private readonly XElementReference<TorqueAccuracyFixed64Element> torqueAccuracy;

        private readonly XElementReference<IncrementToTorqueRatioFractionElement> incrementToTorqueRatio;

        /// <summary>
        /// The thresholds use untyped value references, so they are strings and get no numeric
        /// parsing in this class.
        /// </summary>
        private readonly XElementValueReference crossCompareThreshold;

        private readonly XElementValueReference referenceThreshold;

        public DeviceTorqueDataElement()
            : this(KinematicsDocument.DefaultNamespace + "deviceTorqueData")
        {
        }

        public DeviceTorqueDataElement(XName name)
            : this(new XElement(name))
        {
        }

        public DeviceTorqueDataElement(XElement element)
            : base(element)
        {
            {
                // The child order is nominalTorque, torqueAccuracy, incrementToTorqueRatio,
                // crossCompareThreshold, referenceThreshold.
                XName nominalTorqueElementName = this.Namespace + "nominalTorque";
                this.nominalTorque = new XElementTypedValueReference<uint>(this.Element, nominalTorqueElementName, (p, e) => p.AddFirst(e));
                XName torqueAccuracyElementName = this.Namespace + "torqueAccuracy";
                this.torqueAccuracy = new XElementReference<TorqueAccuracyFixed64Element>(this.Element, torqueAccuracyElementName, x => new TorqueAccuracyFixed64Element(x), (p, e) => p.AddAfter(e, nominalTorqueElementName));
                XName incrementToTorqueRatioElementName = this.Namespace + "incrementToTorqueRatio";
                this.incrementToTorqueRatio = new XElementReference<IncrementToTorqueRatioFractionElement>(this.Element, incrementToTorqueRatioElementName, x => new IncrementToTorqueRatioFractionElement(x), (p, e) => p.AddAfter(e, nominalTorqueElementName, torqueAccuracyElementName));
                XName crossCompareThresholdElementName = this.Namespace + "crossCompareThreshold";
                this.crossCompareThreshold = new XElementValueReference(this.Element, crossCompareThresholdElementName, (p, e) => p.AddAfter(e, nominalTorqueElementName, torqueAccuracyElementName, incrementToTorqueRatioElementName));
                XName referenceThresholdElementName = this.Namespace + "referenceThreshold";
                // referenceThreshold comes last, so its list names all four earlier children.
                this.referenceThreshold = new XElementValueReference(this.Element, referenceThresholdElementName, (p, e) => p.AddAfter(e, nominalTorqueElementName, torqueAccuracyElementName, incrementToTorqueRatioElementName, crossCompareThresholdElementName));
            }
        }

        public uint? NominalTorque
        {
            get
            {
                return this.nominalTorque.Value;
            }

            set
            {
                this.nominalTorque.Value = value;
            }
        }

        public TorqueAccuracyFixed64Element TorqueAccuracy
        {
            get
            {
                return this.torqueAccuracy.Value;
            }

            set
            {
                this.torqueAccuracy.Value = value;
            }
        }

        public IncrementToTorqueRatioFractionElement IncrementToTorqueRatio
        {
            get
            {
                return this.incrementToTorqueRatio.Value;
            }

            set
            {
                this.incrementToTorqueRatio.Value = value;
            }
        }

        /// <summary>
        /// The text is returned and stored unchanged; callers convert it to a number themselves and
        /// have to handle text that does not parse.
        /// </summary>
        public string CrossCompareThreshold
        {
            get
            {
                return this.crossCompareThreshold.Value;
            }

            set
            {
                this.crossCompareThreshold.Value = value;
            }
        }

        public string ReferenceThreshold
        {
            get
            {
                return this.referenceThreshold.Value;
            }

            set
            {
                this.referenceThreshold.Value = value;
            }
        }

        /// <summary>
        /// Only the two wrapper children have Create methods; nominalTorque and the thresholds are
        /// plain values set through their properties.
        /// </summary>
        public TorqueAccuracyFixed64Element CreateTorqueAccuracy()
        {
            return this.torqueAccuracy.Create();
        }

        public IncrementToTorqueRatioFractionElement CreateIncrementToTorqueRatio()
        {
            return this.incrementToTorqueRatio.Create();
        }
    }
}
