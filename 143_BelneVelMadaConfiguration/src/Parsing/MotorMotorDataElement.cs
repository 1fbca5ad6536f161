namespace BelneVel.MadaConfiguration.Parsing
{
    using System;

    using System.Xml;
    using System.Xml.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Wrapper class for XML Element "MotorData" which gets used in MotorProto.
    /// </summary>
    public class MotorMotorDataElement
    {
        /// <summary>
        /// Xml or Dat file element
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// The KRC version.
        /// </summary>
        private readonly Version version;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorMotorDataElement" /> class
        /// </summary>
        /// <param name="element">
        /// Data which gets wrapped
        /// </param>
        /// <param name="version">
        /// The KRC version
        /// </param>
        public MotorMotorDataElement(XElement element, Version version)
        {
            // The version may be null; the version-gated properties then compare against null.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
            this.version = version;
        }

        /// <summary>
        /// Gets or sets the additional factor for the maximal current time model. (an.ia - ratio pause/Trefmax).
        /// This element only exists in a version 8.3 or higher!
        /// </summary>
        public double? MaximalCurrentTime
        {
            get
            {
                // With a null version, null < 8.3 is true, so this also throws when no version is
                // known.
                if (this.version < new Version(8, 3))
                {
                    // XmlException is thrown on read as well as write, so callers must check the
                    // version first.
                    throw new XmlException("A MaximalCurrentTime attribute only exists in a version 8.3 or higher.");
                }

                if (this.element.ContainsAttribute("MaximalCurrentTime"))
                {
                    return this.element.GetAttributeValue<double>("MaximalCurrentTime");
                }

                return null;
            }

            set
            {
                if (this.version < new Version(8, 3))
                {
                    throw new XmlException("A MaximalCurrentTime attribute only exists in a version 8.3 or higher.");
                }

                if (value.HasValue)
                {
                    this.element.SetAttributeValue("MaximalCurrentTime", value.Value);
                }
                else
                {
                    // Setting null removes the attribute, which is only allowed from version 8.3.
                    this.element.RemoveAttribute("MaximalCurrentTime");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Minimal holding current time factor from the server.
        /// This element only exists in a version 8.3 or higher!
        /// </summary>
        public double? HoldingCurrentTime
        {
            get
            {
                // The same 8.3 check as MaximalCurrentTime applies to both reading and writing.
                if (this.version < new Version(8, 3))
                {
                    throw new XmlException("A HoldingCurrentTime attribute only exists in a version 8.3 or higher.");
                }

                if (this.element.ContainsAttribute("HoldingCurrentTime"))
                {
                    return this.element.GetAttributeValue<double>("HoldingCurrentTime");
                }

                return null;
            }

            set
            {
                if (this.version < new Version(8, 3))
                {
                    throw new XmlException("A HoldingCurrentTime attribute only exists in a version 8.3 or higher.");
                }

                if (value.HasValue)
                {
                    this.element.SetAttributeValue("HoldingCurrentTime", value.Value);
                }
                else
                {
                    this.element.RemoveAttribute("HoldingCurrentTime");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Speed-proportional induced stator voltage.
        /// </summary>
        public double BackEMF
        {
            get
            {
                return this.element.GetAttributeValue<double>("BackEMF");
            }

            set
            {
                this.element.SetAttributeValue("BackEMF", value);
            }
        }

        /// <summary>
        /// Gets or sets the Holding current for the motor stand-still position.
        /// </summary>
        public double HoldingCurrent
        {
            get
            {
                return this.element.GetAttributeValue<double>("HoldingCurrent");
            }

            set
            {
                this.element.SetAttributeValue("HoldingCurrent", value);
            }
        }

        /// <summary>
        /// Gets or sets the ID of the motor type.
        /// </summary>
        public string ID
        {
            get
            {
                return this.element.GetAttributeValue("ID");
            }

            set
            {
                this.element.SetAttributeValue("ID", value);
            }
        }

        /// <summary>
        /// Gets or sets the Torque constant with 0 current.
        /// </summary>
        public double KT0Factor
        {
            get
            {
                // The attribute name contains a hyphen ("KT0-Factor"), unlike the property name.
                return this.element.GetAttributeValue<double>("KT0-Factor");
            }

            set
            {
                this.element.SetAttributeValue("KT0-Factor", value);
            }
        }

        /// <summary>
        /// Gets or sets the Torque constant in the rated load.
        /// </summary>
        public double KTFactor
        {
            get
            {
                // The attribute name is "KT-Factor", with a hyphen.
                return this.element.GetAttributeValue<double>("KT-Factor");
            }

            set
            {
                this.element.SetAttributeValue("KT-Factor", value);
            }
        }

        /// <summary>
        /// Gets or sets the Maximum motor current.
        /// </summary>
        public double MaximalCurrent
        {
            get
            {
                return this.element.GetAttributeValue<double>("MaximalCurrent");
            }

            set
            {
                this.element.SetAttributeValue("MaximalCurrent", value);
            }
        }

        /// <summary>
        /// Gets or sets the Motor limit temperature.
        /// </summary>
        public double MaximalTemperature
        {
            get
            {
                return this.element.GetAttributeValue<double>("MaximalTemperature");
            }

            set
            {
                this.element.SetAttributeValue("MaximalTemperature", value);
            }
        }

        /// <summary>
        /// Gets or sets the Nominal current.
        /// </summary>
        public double NominalCurrent
        {
            get
            {
                return this.element.GetAttributeValue<double>("NominalCurrent");
            }

            set
            {
                this.element.SetAttributeValue("NominalCurrent", value);
            }
        }

        /// <summary>
        /// Gets or sets the Number of pole pairs.
        /// </summary>
        public int PolePairNumber
        {
            get
            {
                // Read as an integer, so a decimal value in the file fails to parse.
                return this.element.GetAttributeValue<int>("PolePairNumber");
            }

            set
            {
                this.element.SetAttributeValue("PolePairNumber", value);
            }
        }

        /// <summary>
        /// Gets or sets the Fully brake time.
        /// </summary>
        public double RampUpTime
        {
            get
            {
                return this.element.GetAttributeValue<double>("RampUpTime");
            }

            set
            {
                this.element.SetAttributeValue("RampUpTime", value);
            }
        }

        /// <summary>
        /// Gets or sets the Rotor inertia factor (without brake, with 200W motor to read 0).
        /// </summary>
        public double TorqueOfInertia
        {
            get
            {
                return this.element.GetAttributeValue<double>("TorqueOfInertia");
            }

            set
            {
                this.element.SetAttributeValue("TorqueOfInertia", value);
            }
        }

        /// <summary>
        /// Gets or sets the Motor manufacturer.
        /// </summary>
        public string Vendor
        {
            get
            {
                return this.element.GetAttributeValue("Vendor");
            }

            set
            {
                this.element.SetAttributeValue("Vendor", value);
            }
        }

        /// <summary>
        /// Gets or sets the Coil inductance.
        /// </summary>
        public double WindingInductance
        {
            get
            {
                return this.element.GetAttributeValue<double>("WindingInductance");
            }

            set
            {
                this.element.SetAttributeValue("WindingInductance", value);
            }
        }

        /// <summary>
        /// Gets or sets the Winding resistance.
        /// </summary>
        public double WindingResistance
        {
            get
            {
                return this.element.GetAttributeValue<double>("WindingResistance");
            }

            set
            {
                this.element.SetAttributeValue("WindingResistance", value);
            }
        }
    }
}
