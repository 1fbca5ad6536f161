/*
 * Wraps one Parameter element of a servo file and exposes its index, sub-index, type, value,
 * destination and relative flag as attributes; it either adopts a given non-null element or builds
 * a new one filled from constructor arguments.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class ServoParameterElement
	{
		private readonly XElement element;

		public ServoParameterElement(XElement element)
		{
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
			this.element = element;
		}

        public ServoParameterElement(string index, bool relative, int subIndex, string type, string value)
        {
            // The element is created before the property setters run, because each setter writes
            // into it.
            element = new XElement("Parameter");
            Index = index;
            Relative = relative;
            SubIndex = subIndex;
            Type = type;
            Value = value;
        }

		public string Destination
		{
            get { return element.GetAttributeValue("Destination", null); }
            set { element.SetAttributeValue("Destination", value); }
		}

        public string Index
        {
            get { return element.GetAttributeValue("Index");}
            set { element.SetAttributeValue("Index", value); }
        }

        public bool Relative
        {
            get { return element.GetAttributeValue<bool>("Relative"); }
            // LINQ to XML writes the bool as lowercase true or false.
            set { element.SetAttributeValue("Relative", value); }
        }

        public int SubIndex
        {
            get {  return element.GetAttributeValue<int>("SubIndex");}
            set { element.SetAttributeValue("SubIndex", value); }
        }

        public string Type
        {
            get { return element.GetAttributeValue("Type");}
            set { element.SetAttributeValue("Type", value); }
        }

        public string Value
        {
            get { return element.GetAttributeValue("Value");}
            set { element.SetAttributeValue("Value", value);}
        }

        /// <summary>
        /// ServoFile.CreateDocument adds this same instance to the root, so edits made through the
        /// setters end up in the written document.
        /// </summary>
        public XElement ToXElement()
        {
            return element;
        }
	}
}
