namespace BelneVel.MadaConfiguration.Parsing.SimuAxis
{
    using System;
    using System.Xml.Linq;

    using CoreUtil.ExtensionMethods;

    /// <summary>
    /// Defines an axis configuration element.
    /// </summary>
    public class AxisData
    {
        /// <summary>
        /// The element.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// The control data element.
        /// </summary>
        private ControlData controldata;

        /// <summary>
        /// The speed torque data element.
        /// </summary>
        private SpeedTorqueData speedtorquedata;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisData"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public AxisData(XElement element)
        {
            // Fails on construction when the AxisData element is missing from the file.
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets the AccelerationTime.
        /// </summary>
        public string AccelerationTime
        {
            // Most values are kept as raw attribute strings, so no unit or number format is
            // checked on read or write.
            get { return this.element.GetAttributeValue(nameof(this.AccelerationTime)); }
            set { this.element.SetAttributeValue(nameof(this.AccelerationTime), value); }
        }

        /// <summary>
        /// Gets or sets the AccelerationTimeUnderLoad.
        /// </summary>
        public string AccelerationTimeUnderLoad
        {
            get { return this.element.GetAttributeValue(nameof(this.AccelerationTimeUnderLoad)); }
            set { this.element.SetAttributeValue(nameof(this.AccelerationTimeUnderLoad), value); }
        }

        /// <summary>
        /// Gets or sets the Axis Mode.
        /// </summary>
        public string AxisMode
        {
            get { return this.element.GetAttributeValue(nameof(this.AxisMode)); }
            set { this.element.SetAttributeValue(nameof(this.AxisMode), value); }
        }

        /// <summary>
        /// Gets or sets the Axis Type.
        /// </summary>
        public string AxisType
        {
            get { return this.element.GetAttributeValue(nameof(this.AxisType)); }
            set { this.element.SetAttributeValue(nameof(this.AxisType), value); }
        }

        /// <summary>
        /// Gets or sets the Brake Holding Torque.
        /// </summary>
        public string BrakeHoldingTorque
        {
            get { return this.element.GetAttributeValue(nameof(this.BrakeHoldingTorque)); }
            set { this.element.SetAttributeValue(nameof(this.BrakeHoldingTorque), value); }
        }

        /// <summary>
        /// Gets or sets the BrakeOpenTime.
        /// </summary>
        public string BrakeOpenTime
        {
            get { return this.element.GetAttributeValue(nameof(this.BrakeOpenTime)); }
            set { this.element.SetAttributeValue(nameof(this.BrakeOpenTime), value); }
        }

        /// <summary>
        /// Gets the ControlData element.
        /// </summary>
        public ControlData ControlData
        {
            get
            {
                if (this.controldata == null)
                {
                    var controlData = this.element.Element("ControlData");
                    // A missing ControlData child is passed to the constructor as null.
                    this.controldata = new ControlData(controlData);
                }

                return this.controldata;
            }
        }

        /// <summary>
        /// Gets or sets the EmergencyStopTorque.
        /// </summary>
        public string EmergencyStopTorque
        {
            get { return this.element.GetAttributeValue(nameof(this.EmergencyStopTorque)); }
            set { this.element.SetAttributeValue(nameof(this.EmergencyStopTorque), value); }
        }

        /// <summary>
        /// Gets or sets the InertiaOfPowerTrain.
        /// </summary>
        public string InertiaOfPowerTrain
        {
            get { return this.element.GetAttributeValue(nameof(this.InertiaOfPowerTrain)); }
            set { this.element.SetAttributeValue(nameof(this.InertiaOfPowerTrain), value); }
        }

        /// <summary>
        /// Gets or sets the MaximalCurrent.
        /// </summary>
        public string MaximalCurrent
        {
            get { return this.element.GetAttributeValue(nameof(this.MaximalCurrent)); }
            set { this.element.SetAttributeValue(nameof(this.MaximalCurrent), value); }
        }

        /// <summary>
        /// Gets or sets the MaximalPositionLag.
        /// </summary>
        public string MaximalPositionLag
        {
            get { return this.element.GetAttributeValue(nameof(this.MaximalPositionLag)); }
            set { this.element.SetAttributeValue(nameof(this.MaximalPositionLag), value); }
        }

        /// <summary>
        /// Gets or sets the MotorHoldingTorque.
        /// </summary>
        public string MotorHoldingTorque
        {
            get { return this.element.GetAttributeValue(nameof(this.MotorHoldingTorque)); }
            set { this.element.SetAttributeValue(nameof(this.MotorHoldingTorque), value); }
        }

        /// <summary>
        /// Gets or sets the NominalSpeed.
        /// </summary>
        public string NominalSpeed
        {
            get { return this.element.GetAttributeValue(nameof(this.NominalSpeed)); }
            set { this.element.SetAttributeValue(nameof(this.NominalSpeed), value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [position lag monitoring].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [position lag monitoring]; otherwise, <c>false</c>.
        /// </value>
        public bool PosLagMonitoring
        {
            // Reads and writes the PosLagMonitoring attribute as a boolean, unlike the string
            // attributes around it.
            get { return this.element.GetAttributeValue<bool>(nameof(this.PosLagMonitoring)); }
            set { this.element.SetAttributeValue(nameof(this.PosLagMonitoring), value); }
        }

        /// <summary>
        /// Gets or sets the Position.
        /// </summary>
        public string Position
        {
            get { return this.element.GetAttributeValue(nameof(this.Position)); }
            set { this.element.SetAttributeValue(nameof(this.Position), value); }
        }

        /// <summary>
        /// Gets or sets the ServoOffTime.
        /// </summary>
        public string ServoOffTime
        {
            get { return this.element.GetAttributeValue(nameof(this.ServoOffTime)); }
            set { this.element.SetAttributeValue(nameof(this.ServoOffTime), value); }
        }

        /// <summary>
        /// Gets the SpeedTorqueData element.
        /// </summary>
        public SpeedTorqueData SpeedTorqueData
        {
            get
            {
                if (this.speedtorquedata == null)
                {
                    var speedTorqueData = this.element.Element("SpeedTorqueData");
                    // Cached on first access. A missing SpeedTorqueData child gives null to the
                    // constructor.
                    this.speedtorquedata = new SpeedTorqueData(speedTorqueData);
                }

                return this.speedtorquedata;
            }
        }

        /// <summary>
        /// Converts this instance to an XElement instance.
        /// </summary>
        /// <returns>An instance of the <see cref="XElement"/>.</returns>
        public XElement ToXElement()
        {
            // The live element is returned, so changes made through the setters appear in the
            // output of the owning file.
            return this.element;
        }
    }
}
