/*
 * Wraps a Channel XML element that has an ID and a Description attribute, reading and writing them
 * on the live element that ToXElement returns.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class Channel
    {
        private readonly XElement element;

        public Channel(XElement element)
        {
            // A null element is rejected at construction with ArgumentNullException.
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        /// <summary>
        /// Builds a detached element with both attributes set. A null description leaves that
        /// attribute out, because XElement.SetAttributeValue removes an attribute when given null.
        /// </summary>
        public Channel(int id, string description)
        {
            this.element = new XElement("Channel");
            this.element.SetAttributeValue("ID", id);
            this.element.SetAttributeValue("Description", description);
        }

        public string Description
        {
            get { return this.element.GetAttributeValue("Description"); }
            set { this.element.SetAttributeValue("Description", value); }
        }

        public int ID
        {
            get { return this.element.GetAttributeValue<int>("ID"); }
            set { this.element.SetAttributeValue("ID", value); }
        }

        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
