using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// This class represents an Lbr axis parameters.
    /// </summary>
    public class NextGenAxisElement
    {
        public const int DefaultRampStopGroup = 1;

        private const string RampStopGroupElement = "RampStopGroup";

        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="NextGenAxisElement"/> class.
        /// </summary>
        public NextGenAxisElement()
        {
            // Starts with a bare Axis element with no attributes. Reads of ID or SupplyChannel
            // then return whatever GetAttributeValue yields for a missing attribute.
            element = new XElement("Axis");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NextGenAxisElement"/> class.
        /// </summary>
        /// <param name="element">
        /// The element this class represents.
        /// </param>
        public NextGenAxisElement(XElement element)
        {
            // There is no null check here, so a null element fails only when a property is first
            // used.
            this.element = element;
        }

        /// <summary>
        /// Held on the object only; it is not stored in or read from the XML element.
        /// </summary>
        public AxisFile AxisFile { get; set; }

        /// <summary>
        /// Gets or sets the config file.
        /// </summary>
        /// <value>
        /// The config file.
        /// </value>
        public string ConfigFile
        {
            get
            {
                return element.GetAttributeValue("ConfigFile");
            }

            set
            {
                // The add and set branches end the same way: SetAttributeValue would also create
                // the attribute when it is missing.
                if (element.Attribute("ConfigFile") == null)
                {
                    element.Add(new XAttribute("ConfigFile", value));
                }
                else
                {
                    element.SetAttributeValue("ConfigFile", value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public int ID
        {
            get
            {
                return element.GetAttributeValue<int>("ID");
            }

            set
            {
                if (element.Attribute("ID") == null)
                {
                    element.Add(new XAttribute("ID", value));
                }
                else
                {
                    element.SetAttributeValue("ID", value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ramp stop group.
        /// </summary>
        /// <value>
        /// The ramp stop group.
        /// </value>
        public int RampStopGroup
        {
            get
            {
                // A missing attribute means the default group, 1.
                if (element.ContainsAttribute(RampStopGroupElement))
                {
                    return element.GetAttributeValue<int>(RampStopGroupElement);
                }

                return DefaultRampStopGroup;
            }

            set
            {
                // Writing the default removes the attribute, so an axis in group 1 is saved
                // without RampStopGroup and still reads back as 1. Example: setting 1 drops the
                // attribute, setting 2 writes RampStopGroup="2".
                if (DefaultRampStopGroup == value)
                {
                    // Value is the default value: Remove entity.
                    if (element.ContainsAttribute(RampStopGroupElement))
                    {
                        element.RemoveAttribute(RampStopGroupElement);
                    }
                }
                else
                {
                    // Otherwise set value accordingly.
                    element.SetAttributeValue(RampStopGroupElement, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the supply channel.
        /// </summary>
        /// <value>
        /// The supply channel.
        /// </value>
        public int SupplyChannel
        {
            get
            {
                return element.GetAttributeValue<int>("SupplyChannel");
            }

            set
            {
                if (element.Attribute("SupplyChannel") == null)
                {
                    element.Add(new XAttribute("SupplyChannel", value));
                }
                else
                {
                    element.SetAttributeValue("SupplyChannel", value);
                }
            }
        }

        /// <summary>
        /// Converts the element to the corresponding <see cref="System.Xml.Linq.XElement"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="System.Xml.Linq.XElement"/> this instance represents.
        /// </returns>
        public XElement ToXElement()
        {
            // Returns the live element rather than a copy, so changes made through this object
            // show up in the returned element.
            return element;
        }
    }
}
