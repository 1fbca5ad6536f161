/*
 * Read-write view of one SpeedTorque XML element. Its Speed and Torque attributes are kept as raw
 * strings, with no numeric parsing.
 */
namespace BelneVel.MadaConfiguration.Parsing.SimuAxis
{
    using System;
    using BelneVel.CoreUtil.ExtensionMethods;
    using System.Xml.Linq;

    /// <summary>
    /// The <see cref="SpeedTorque"/> class.
    /// </summary>
    public class SpeedTorque
    {

        private readonly XElement element;


        public SpeedTorque(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }
        public string Speed
        {
            get => element.GetAttributeValue("Speed");
            // Writes go directly into the element; a null value removes the attribute.
            set => element.SetAttributeValue("Speed", value);
        }

        public string Torque
        {
            get => element.GetAttributeValue("Torque");
            set => element.SetAttributeValue("Torque", value);
        }

    }
        
}
