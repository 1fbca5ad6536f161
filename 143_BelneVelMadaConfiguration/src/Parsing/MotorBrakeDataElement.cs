namespace BelneVel.MadaConfiguration.Parsing
{
    using System;

    using System.Xml.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Wrapper class for XML Element "MotorBrakeData".
    /// </summary>
    public class MotorBrakeDataElement : IMotorBrakeDataElement
    {
        /// <summary>
        /// Xml or Dat file element
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorBrakeDataElement" /> class
        /// </summary>
        /// <param name="element">
        /// Was gets wrapped
        /// </param>
        public MotorBrakeDataElement(XElement element)
        {
            // A wrapper without an element would throw on every property access, so null is
            // rejected here.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this element is available.
        /// </summary>
        public bool Available
        {
            get
            {
                // Every property reads and writes the wrapped XElement directly, so changes show
                // up in the document at once.
                return this.element.GetAttributeValue<bool>("Available");
            }

            set
            {
                // SetAttributeValue creates the attribute if it is missing; the text format of the
                // value comes from the extension method.
                this.element.SetAttributeValue("Available", value);
            }
        }

        /// <summary>
        /// Gets or sets the close time.
        /// </summary>
        public double CloseTime
        {
            get
            {
                return this.element.GetAttributeValue<double>("CloseTime");
            }

            set
            {
                this.element.SetAttributeValue("CloseTime", value);
            }
        }

        /// <summary>
        /// Gets or sets the 'Cool Off' coefficient.
        /// </summary>
        public double CoolOffCoeff
        {
            get
            {
                return this.element.GetAttributeValue<double>("CoolOffCoeff");
            }

            set
            {
                this.element.SetAttributeValue("CoolOffCoeff", value);
            }
        }

        /// <summary>
        /// Gets or sets the holding torque.
        /// </summary>
        public double HoldingTorque
        {
            get
            {
                return this.element.GetAttributeValue<double>("HoldingTorque");
            }

            set
            {
                this.element.SetAttributeValue("HoldingTorque", value);
            }
        }

        /// <summary>
        /// Gets or sets the maximal permanent voltage.
        /// </summary>
        public double MaxPermanentVoltage
        {
            get
            {
                return this.element.GetAttributeValue<double>("MaxPermanentVoltage");
            }

            set
            {
                this.element.SetAttributeValue("MaxPermanentVoltage", value);
            }
        }

        /// <summary>
        /// Gets or sets the maximal energy.
        /// </summary>
        public double MaximalEnergy
        {
            get
            {
                return this.element.GetAttributeValue<double>("MaximalEnergy");
            }

            set
            {
                this.element.SetAttributeValue("MaximalEnergy", value);
            }
        }

        /// <summary>
        /// Gets or sets the open time.
        /// </summary>
        public double OpenTime
        {
            get
            {
                return this.element.GetAttributeValue<double>("OpenTime");
            }

            set
            {
                this.element.SetAttributeValue("OpenTime", value);
            }
        }

        /// <summary>
        /// Gets or sets the power save delay.
        /// </summary>
        public double PowerSaveDelay
        {
            get
            {
                return this.element.GetAttributeValue<double>("PowerSaveDelay");
            }

            set
            {
                this.element.SetAttributeValue("PowerSaveDelay", value);
            }
        }

        /// <summary>
        /// Gets or sets the power save voltage.
        /// </summary>
        public double PowerSaveVoltage
        {
            get
            {
                return this.element.GetAttributeValue<double>("PowerSaveVoltage");
            }

            set
            {
                this.element.SetAttributeValue("PowerSaveVoltage", value);
            }
        }

        /// <summary>
        /// Gets or sets the holding torque from the server.
        /// </summary>
        public double Torque
        {
            get
            {
                // This attribute, "Torque", is separate from "HoldingTorque"; the two are stored
                // and edited independently.
                return this.element.GetAttributeValue<double>("Torque");
            }

            set
            {
                this.element.SetAttributeValue("Torque", value);
            }
        }
    }
}
