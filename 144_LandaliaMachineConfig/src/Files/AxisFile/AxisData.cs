/*
 * Gives typed access to an AxisData XML element. Message-disable flags and mode are read and
 * written as attributes, while simulation state and axis kind are only read, by matching the
 * attribute text against fixed words and mapping it onto Model enums. Both constructors keep a
 * single element that every property reads and writes, and ToXElement returns it unchanged.
 */
namespace Landalia.MachineConfig.Files.AxisFile
{
    using System;
    using System.Xml.Linq;
    using Landalia.MachineConfig.Tools;

    public class AxisData
    {
        private readonly XElement element;

        /// <summary>
        /// The element's name is not checked, so any element is accepted as it stands.
        /// </summary>
        public AxisData(XElement element)
        {
            this.element = element;
        }

        public AxisData()
        {
            element = new XElement("AxisData");
        }

        public int MessageDisable
        {
            get
            {
                return element.GetAttributeValue<int>("MessageDisable");
            }
            set
            {
                element.SetAttributeValue("MessageDisable", value);
            }
        }

        public string Mode
        {
            get
            {
                return element.GetAttributeValue("Mode", null);
            }
            set
            {
                element.SetAttributeValue("Mode", value);
            }
        }

        public Model.DriveSimulationMode Simulation
        {
            get
            {
                // Matching ignores case under the invariant culture: "on", "ON" and "On" all give
                // On, while any text other than the two words, such as "1", falls through to
                // Undefined instead of throwing.
                string value = element.GetAttributeValue("Simulation", null);

                if (string.Equals(value, "On", StringComparison.InvariantCultureIgnoreCase))
                {
                    return Model.DriveSimulationMode.On;
                }
                else if (string.Equals(value, "Off", StringComparison.InvariantCultureIgnoreCase))
                {
                    return Model.DriveSimulationMode.Off;
                }

                return Model.DriveSimulationMode.Undefined;
            }
        }

        public Model.DriveAxisTypeExecution Type
        {
            get
            {
                // Same scheme as Simulation: "spindle" gives Spindle and "TRANSLATOR" gives
                // Translator, while unknown text such as "Linear" yields Undefined.
                string value = element.GetAttributeValue("Type", null);

                if (string.Equals(value, "Rotator", StringComparison.InvariantCultureIgnoreCase))
                {
                    return Model.DriveAxisTypeExecution.Rotator;
                }
                else if (string.Equals(value, "Spindle", StringComparison.InvariantCultureIgnoreCase))
                {
                    return Model.DriveAxisTypeExecution.Spindle;
                }
                else if (string.Equals(value, "Translator", StringComparison.InvariantCultureIgnoreCase))
                {
                    return Model.DriveAxisTypeExecution.Translator;
                }

                return Model.DriveAxisTypeExecution.Undefined;
            }
        }

        /// <summary>
        /// Returns the wrapped instance, not a copy, so edits through the setters remain visible in
        /// it.
        /// </summary>
        public XElement ToXElement()
        {
            return element;
        }
    }
}
