/*
 * Wraps a switch element of an XML configuration, exposes its name attribute and its value
 * attribute (as Level), and edits the element in place.
 */
using System.Xml.Linq;

namespace BelneVel.OutputWindow
{
    public class Switch
    {
        private readonly XElement element;
        public Switch(XElement element)
        {
            this.element = element;
        }
        public XElement Element { get { return element; } }

        public string Level
        {
            get
            {
                var xAttribute = Element.Attribute("value");
                if (xAttribute == null)
                {
                    return null;
                }
                return xAttribute.Value;
            }
            // Unlike Source.SwitchName, this setter never creates the attribute: when the element
            // has no value attribute, the assignment is ignored.
            set
            {
                var xAttribute = Element.Attribute("value");
                if (xAttribute != null)
                {
                    xAttribute.Value = value;
                }
            }
        }

        public string SwitchName
        {
            get
            {
                var xAttribute = Element.Attribute("name");
                if (xAttribute == null)
                {
                    return null;
                }
                return xAttribute.Value;
            }
        }
    }

}
