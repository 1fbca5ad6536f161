using BelneVel.CoreUtil.ExtensionMethods;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// Wraps one LinkedSensor element, which refers to a sensor of the sensor configuration by ID.
    /// </summary>
    public class LinkedSensor
    {
        private readonly XElement element;

        public LinkedSensor(XElement element)
        {
            this.element = element;
        }

        public LinkedSensor() : this(new XElement("LinkedSensor"))
        {
        }

        /// <summary>
        /// DriveSide True: Linked sensor is a motor encoder
        /// DriveSide False: Linked sensor is a sensor after gear ratio (axis encoder)
        /// </summary>
        public bool DriveSide
        {
            get
            {
                // A missing attribute reads as false.
                return element.GetAttributeValue("DriveSide", false);
            }
            set
            {
                element.SetAttributeValue("DriveSide", value);
            }
        }

        public bool ForwardMastering
        {
            get
            {
                return element.GetAttributeValue("ForwardMastering", false);
            }
            set
            {
                element.SetAttributeValue("ForwardMastering", value);
            }
        }

        /// <summary>
        /// The ID defines the corresponding sensor in the element Sensor of the sensor configuration (*.sen). The ID is unique.
        /// </summary>
        public int ID
        {
            // A missing ID reads as 1, so an entry without an ID refers to sensor 1.
            get { return element.GetAttributeValue("ID", 1); }
            set { element.SetAttributeValue("ID", value); }
        }

        /// <summary>
        /// Returns the live element, which CreateDocument attaches to the axis root.
        /// </summary>
        public XElement ToXelement()
        {
            return this.element;
        }
    }
}
