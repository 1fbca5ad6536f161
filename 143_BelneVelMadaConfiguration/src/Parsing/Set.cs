/*
 * Read-only wrapper of a Set element with Name and Value attributes.
 */
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class Set
	{
		private readonly XElement element;

        public Set(string name , string value)
        {
            // XAttribute rejects a null value with ArgumentNullException, so both name and value
            // must be non-null here.
            element = new XElement("Set", new XAttribute("Name",name), new XAttribute("Value",value));
        }

		public Set(XElement element)
		{
			this.element = element;
		}

		public string Name
		{
			get { return element.GetAttributeValue("Name", null); }
		}

		public string Value
		{
			get { return element.GetAttributeValue("Value", null); }
		}

        public XElement ToXElement()
        {
            return element;
        }
	}
}
