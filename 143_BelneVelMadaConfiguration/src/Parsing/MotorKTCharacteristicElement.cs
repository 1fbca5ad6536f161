namespace BelneVel.MadaConfiguration.Parsing
{
    using System;

    using System.Xml.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Wrapper class for XML Element "KT0Characteristic" or "KTCharacteristic".
    /// </summary>
    public class MotorKTCharacteristicElement
    {
        /// <summary>
        /// Xml or Dat file element
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorKTCharacteristicElement" /> class
        /// </summary>
        /// <param name="element">
        /// Was gets wrapped
        /// </param>
        public MotorKTCharacteristicElement(XElement element)
        {
            // A null element is rejected, so the properties can assume the element exists.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets the KT course adjustment.
        /// </summary>
        public double? Tref
        {
            get
            {
                // For the optional attributes, a missing one reads as null instead of a parsed
                // default.
                if (this.element.ContainsAttribute("T_ref"))
                {
                    return this.element.GetAttributeValue<double>("T_ref");
                }

                return null;
            }

            set
            {
                if (value.HasValue)
                {
                    this.element.SetAttributeValue("T_ref", value.Value);
                }
                else
                {
                    // Setting null removes the attribute, so a later read gives null again.
                    this.element.RemoveAttribute("T_ref");
                }
            }
        }

        /// <summary>
        /// Gets or sets the factor a0.
        /// </summary>
        public double? A0
        {
            get
            {
                if (this.element.ContainsAttribute("a0"))
                {
                    return this.element.GetAttributeValue<double>("a0");
                }

                return null;
            }

            set
            {
                if (value.HasValue)
                {
                    this.element.SetAttributeValue("a0", value.Value);
                }
                else
                {
                    this.element.RemoveAttribute("a0");
                }
            }
        }

        /// <summary>
        /// Gets or sets the factor a1.
        /// </summary>
        public double A1
        {
            get
            {
                // Unlike a0 and a2, a1 is treated as always present and has no null state.
                return this.element.GetAttributeValue<double>("a1");
            }

            set
            {
                this.element.SetAttributeValue("a1", value);
            }
        }

        /// <summary>
        /// Gets or sets the factor a2.
        /// </summary>
        public double? A2
        {
            get
            {
                if (this.element.ContainsAttribute("a2"))
                {
                    return this.element.GetAttributeValue<double>("a2");
                }

                return null;
            }

            set
            {
                if (value.HasValue)
                {
                    this.element.SetAttributeValue("a2", value.Value);
                }
                else
                {
                    this.element.RemoveAttribute("a2");
                }
            }
        }

        /// <summary>
        /// Gets or sets the factor a3.
        /// </summary>
        public double A3
        {
            get
            {
                return this.element.GetAttributeValue<double>("a3");
            }

            set
            {
                this.element.SetAttributeValue("a3", value);
            }
        }

        /// <summary>
        /// Gets or sets the factor b0.
        /// </summary>
        public double B0
        {
            get
            {
                return this.element.GetAttributeValue<double>("b0");
            }

            set
            {
                this.element.SetAttributeValue("b0", value);
            }
        }

        /// <summary>
        /// Gets or sets the factor b1.
        /// </summary>
        public double B1
        {
            get
            {
                return this.element.GetAttributeValue<double>("b1");
            }

            set
            {
                this.element.SetAttributeValue("b1", value);
            }
        }
    }
}
