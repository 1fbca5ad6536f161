/*
 * Wraps a StandAlone XML element and exposes its Name attribute; the parameterless constructor
 * builds a fresh element with that name, while the other adopts any non-null element without
 * checking its name.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class KrcAxesStandAloneElement
    {
        const string elementName = "StandAlone";

        private readonly XElement element;
        
        public KrcAxesStandAloneElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            this.element = element;
        }

        public KrcAxesStandAloneElement()
        {
            element = new XElement(elementName);
        }

        public string Name
        {
            get { return element.GetAttributeValue("Name"); }
            set { element.SetAttributeValue("Name",value);}
        }

        /// <summary>
        /// Returns the wrapped instance itself, so later Name changes still reach it.
        /// </summary>
        public XElement ToXElement()
        {
            return element;
        }
    }
}
