/*
 * Wraps a ToolMotor XML element. Scalar settings are read and written as attributes on the live
 * element, while the ExternalSensor, Limit, Monitoring and AdditionalBrake sections are wrapped
 * lazily from direct child elements and cached. AxisFile.LoadChildren resolves the file names in
 * ServoFile, MotorFile, ParameterFile and AdditionalFunctionFile and stores the loaded objects in
 * the matching properties whose names start with The. ToXElement rebuilds the children from the
 * cached sections in schema order. Section changes made through the setters therefore reach the
 * XML only then, except for ExternalSensor, whose setter edits the element at once.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using Landalia.MachineConfig.Tools;
using System;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class ToolMotor
    {
        private readonly XElement element;

        /// <summary>
        /// Section caches. Null means the child has not been read yet or does not exist.
        /// </summary>
        private ExternalSensor externalSensor;

        private Limit limit;

        private Monitoring monitoring;

        private AdditionalBrake additionalBrake;

        public ToolMotor()
        {
            this.element = new XElement("ToolMotor");
        }

        public ToolMotor(XElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Takes the already loaded servo, motor and parameter files instead of having
        /// AxisFile.LoadChildren resolve them. No additional-function file is set here.
        /// </summary>
        internal ToolMotor(ServoFile servoFile, MotorFile motorFile, NGCtrlFile parameterFile, XElement element) :
            this(element)
        {
            TheServoFile = servoFile;
            TheMotorFile = motorFile;
            TheParameterFile = parameterFile;
        }

        public string AdditionalFunctionFile
        {
            get { return element.GetAttributeValue("AdditionalFunctionFile", null); }
            set { element.SetAttributeValue("AdditionalFunctionFile", value); }
        }

        public double ExtTorqueOfInertia
        {
            get { return element.GetAttributeValue<double>("ExtTorqueOfInertia"); }
            set { element.SetAttributeValue("ExtTorqueOfInertia", value); }
        }

        public ExternalSensor ExternalSensor
        {
            get
            {
                if (this.externalSensor == null)
                {
                    XElement externalSensorElement = element.Element("ExternalSensor");
                    // Only the first direct ExternalSensor child is used. When none exists, null
                    // is returned and nothing is cached, so the child is looked for again on each
                    // read.
                    if (externalSensorElement == null) return null;
                    this.externalSensor = new ExternalSensor(externalSensorElement);
                }

                return this.externalSensor;
            }
            set
            {
                // An existing ExternalSensor child is replaced in place. Otherwise the new one
                // goes first among the children, which matches the position ToXElement gives it.
                XElement externalSensorElement = element.Element("ExternalSensor");
                if (externalSensorElement != null)
                {
                    externalSensorElement.ReplaceWith(value.ToXElement());
                }
                else
                {
                    element.AddFirst(value.ToXElement());
                }

                this.externalSensor = value;
            }
        }

        /// <summary>
        /// Nullable type: true, false or simply not existing in the axis xml file...
        /// </summary>
        public bool? KtCharacteristic
        {
            get
            {
                // A missing attribute gives null rather than false. The attribute name starts with
                // a lowercase k.
                if (element.Attribute("kTCharacteristic") is null) return null;
                return element.GetAttributeValue<bool>("kTCharacteristic");
            }
            // Assigning null removes the attribute, so all three states survive a write followed
            // by a read.
            set { element.SetAttributeValue("kTCharacteristic", value); }
        }

        public Limit Limit
        {
            get
            {
                if (this.limit == null)
                {
                    XElement limitElement = element.Element("Limit");
                    if (limitElement == null) return null;
                    this.limit = new Limit(limitElement);
                }

                return this.limit;
            }
            set
            {
                // Only the cache changes here. The XML keeps the old Limit child until ToXElement
                // replaces the children.
                this.limit = value;
            }
        }

        public double MaximalEnergy
        {
            get { return element.GetAttributeValue<double>("MaximalEnergy"); }
            set { element.SetAttributeValue("MaximalEnergy", value); }
        }

        public Monitoring Monitoring
        {
            get
            {
                if (this.monitoring == null)
                {
                    XElement monitoringElement = element.Element("Monitoring");
                    if (monitoringElement == null) return null;
                    this.monitoring = new Monitoring(monitoringElement);
                }

                return this.monitoring;
            }
            set
            {
                // As with Limit, the new value reaches the XML only when ToXElement runs.
                this.monitoring = value;
            }
        }

        public AdditionalBrake AdditionalBrake
        {
            get
            {
                if (this.additionalBrake == null)
                {
                    XElement additionalBrakeElement = element.Element("AdditionalBrake");
                    if (additionalBrakeElement == null) return null;
                    this.additionalBrake = new AdditionalBrake(additionalBrakeElement);
                }

                return this.additionalBrake;
            }
            set
            {
                this.additionalBrake = value;
            }
        }

        public string MotorFile
        {
            get { return element.GetAttributeValue("MotorFile", null); }
            set { element.SetAttributeValue("MotorFile", value); }
        }

        public string ParameterFile
        {
            get { return element.GetAttributeValue("ParameterFile", null); }
            set { element.SetAttributeValue("ParameterFile", value); }
        }

        public double RampStopTime
        {
            get { return element.GetAttributeValue<double>("RampStopTime"); }
            set { element.SetAttributeValue("RampStopTime", value); }
        }

        public double? SwbTrqFactor
        {
            // For these nullable values, assigning null removes the attribute through
            // XElement.SetAttributeValue.
            get { return element.GetAttributeValueOrNull<double>("SwbTrqFactor"); }
            set { element.SetAttributeValue("SwbTrqFactor", value); }
        }

        public double? RampStopTimeWithBrake
        {
            get { return element.GetAttributeValueOrNull<double>("RampStopTimeWithBrake"); }
            set { element.SetAttributeValue("RampStopTimeWithBrake", value); }
        }

        public double RampUpTimeUnderLoad
        {
            get { return element.GetAttributeValue<double>("RampUpTimeUnderLoad"); }
            set { element.SetAttributeValue("RampUpTimeUnderLoad", value); }
        }

        public double? ContinuousCurrent
        {
            get { return element.GetAttributeValueOrNull<double>("ContinuousCurrent"); }
            set { element.SetAttributeValue("ContinuousCurrent", value); }
        }

        public double? ContinuousCurrentTime
        {
            get { return element.GetAttributeValueOrNull<double>("ContinuousCurrentTime"); }
            set { element.SetAttributeValue("ContinuousCurrentTime", value); }
        }

        public string ServoFile
        {
            get { return element.GetAttributeValue("ServoFile", null); }
            set { element.SetAttributeValue("ServoFile", value); }
        }

        /// <summary>
        /// AxisFile.LoadChildren assigns this only when AdditionalFunctionFile names a file.
        /// </summary>
        public NGCtrlAdditionalFunctionsFile TheAdditionalFunctionFile { get; internal set; }

        public MotorFile TheMotorFile { get; set; }

        public NGCtrlFile TheParameterFile { get; internal set; }

        public ServoFile TheServoFile { get; set; }

        public XElement ToXElement()
        {
            // Load the sections into their caches before the child elements are cleared.
            _ = this.ExternalSensor;
            _ = this.Monitoring;
            _ = this.Limit;
            _ = this.AdditionalBrake;
            // This clears every child, including any that none of the four section properties
            // wraps; such children are not written back.
            this.element.Elements().Remove();
            // order is relevant for schema compliance
            if (this.ExternalSensor != null)
            {
                this.element.Add(this.ExternalSensor.ToXElement());
            }

            // Monitoring and Limit are added unconditionally, while ExternalSensor and
            // AdditionalBrake are added only when present.
            this.element.Add(this.Monitoring.ToXElement());
            this.element.Add(this.Limit.ToXElement());

            if (this.AdditionalBrake != null)
            {
                this.element.Add(this.AdditionalBrake.ToXElement());

            }

            // The same element is returned, now with its children in the order ExternalSensor,
            // Monitoring, Limit, AdditionalBrake.
            return this.element;
        }
    }
}
