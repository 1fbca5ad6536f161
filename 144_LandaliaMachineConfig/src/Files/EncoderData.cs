/*
 * Wraps one XML element and exposes its encoder attributes as typed, read-only properties. Each
 * read goes back to the element, so later edits to the element show up in these properties. A null
 * element is rejected when the object is built.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files
{
    public class EncoderData
    {
        private readonly XElement element;

        public EncoderData(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException("element");
        }

        public bool Available
        {
            get { return this.element.GetAttributeValue<bool>("Available"); }
        }

        /// <summary>
        /// Read through the OrNull variant of the extension, so the property is typed as nullable
        /// bool.
        /// </summary>
        public bool? IsLinear
        {
            get { return this.element.GetAttributeValueOrNull<bool>("IsLinear"); }
        }

        public double Offset
        {
            get { return this.element.GetAttributeValue<double>("Offset"); }
        }

        public string RatioMotorEncoder
        {
            get { return this.element.GetAttributeValue("RatioMotorEncoder"); }
        }
    }
}
