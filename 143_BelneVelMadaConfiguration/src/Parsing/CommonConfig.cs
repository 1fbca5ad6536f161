using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// An representation of an CommnonConfig in the NextGenDriveTech file.
    /// </summary>
    /// <remarks>
    /// This class is equivalent to CommonConfig of mada-configuration-tools.
    /// </remarks>
    public class CommonConfig
    {
        /// <summary>
        /// The Element in MADA, which this class represents.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonConfig"/> class.
        /// </summary>
        /// <param name="element">
        /// The Element in MADA, which this class represents.
        /// </param>
        public CommonConfig(XElement element)
        {
            // A null element throws at once instead of failing on first attribute access.
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonConfig"/> class.
        /// </summary>
        public CommonConfig()
        {
            // A new, empty CommonConfig element with no attributes.
            this.element = new XElement("CommonConfig");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonConfig"/> class.
        /// </summary>
        /// <param name="sdoPollIntervall">
        /// The SDO Poll Intervall of the new element.
        /// </param>
        public CommonConfig(double sdoPollIntervall)
            : this()
        {
            // The property setter writes the attribute, so this constructor only adds
            // SdoPollIntervall.
            this.SdoPollIntervall = sdoPollIntervall;
        }

        /// <summary>
        /// Gets or Sets the SdoPollIntervall property of the embedded XElement.
        /// </summary>
        public double SdoPollIntervall
        {
            // Read through the shared helper, not the local nullable one.
            get => this.element.GetAttributeValue<double>("SdoPollIntervall");
            set => this.element.SetAttributeValue("SdoPollIntervall", value);
        }

        /// <summary>
        /// Gets or Sets the StopOnPhaseLoss property of the embedded XElement.
        /// </summary>
        public bool? StopOnPhaseLoss
        {
            // A missing attribute reads as null rather than false, so absent and false stay
            // distinct.
            get => GetAttributeValue<bool?>(this.element, "StopOnPhaseLoss", null);
            // Assigning null removes the attribute.
            set => this.element.SetAttributeValue("StopOnPhaseLoss", value);
        }

        /// <summary>
        /// Gets or Sets the TickTockActivated property of the embedded XElement.
        /// </summary>
        public bool? TickTockActivated
        {
            get => GetAttributeValue<bool?>(this.element, "TickTockActivated", null);
            set => this.element.SetAttributeValue("TickTockActivated", value);
        }

        /// <summary>
        /// Returns the XML element.
        /// </summary>
        /// <returns>
        /// Returns the containing <see cref="XElement"/>.
        /// </returns>
        public XElement ToXElement()
        {
            // Returns the live element, not a copy.
            return this.element;
        }

        /// <summary>
        /// Gets the attribute's value from the given element.
        /// Data conversion takes place for both, value types   and enums.
        /// If the attribute cannot be found, the 'defaulValue' is   returned.
        /// </summary>
        /// <typeparam name="T">
        /// Target type.
        /// </typeparam>
        /// <param name="element">
        /// The element from which the attribute is taken.
        /// </param>
        /// <param name="attributeName">
        /// Attribute name.
        /// </param>
        /// <param name="defaultValue">
        /// Default value to be used.
        /// </param>
        /// <returns>
        /// Returns the attribute's value, the default value or    the casted default value.
        /// </returns>
        private static T GetAttributeValue<T>(
            XElement element,
            string attributeName,
            T defaultValue)
        {
            // A missing attribute returns defaultValue without conversion.
            XAttribute attr = element.Attribute(attributeName);
            if (attr == null)
            {
                return defaultValue;
            }

            // Enums need special treatment
            if (typeof(T).IsEnum)
            {
                // Enum names are parsed ignoring case.
                return (T)Convert.ChangeType(
                    Enum.Parse(typeof(T), attr.Value, true),
                    typeof(T));
            }

            // Specify the type of the value we gonna return
            Type type = Nullable.GetUnderlyingType(typeof(T)) ??
                        typeof(T);

            // Return the value
            object changedType = Convert.ChangeType(
                attr.Value,
                type,
                System.Globalization.CultureInfo.InvariantCulture);
            // Invariant culture means "1.5" parses as 1.5 on any machine; an unparsable text
            // throws instead of giving the default.
            return changedType != null ? (T)changedType : defaultValue;
        }
    }
}
