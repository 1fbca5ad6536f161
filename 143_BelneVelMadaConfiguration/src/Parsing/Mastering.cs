/*
 * Wraps a Mastering XML element with ChannelName and Type attributes and edits the live element.
 * AxisFile writes it only for releases from 8.3 on.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class Mastering
    {
        private readonly XElement element;

        public Mastering()
        {
            this.element = new XElement("Mastering");
        }

        public Mastering(XElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Sets both attributes through the properties, so a null argument leaves that attribute
        /// absent. AxisFile.MasteringDefault calls this with "EMD-Data" and "EMD".
        /// </summary>
        public Mastering(string channelName, string type)
        {
            this.element = new XElement("Mastering");
            this.ChannelName = channelName;
            this.Type = type;
        }

        public string ChannelName
        {
            get { return this.element.GetAttributeValue("ChannelName", null); }
            set { this.element.SetAttributeValue("ChannelName", value); }
        }

        public string Type
        {
            get { return this.element.GetAttributeValue("Type", null); }
            set { this.element.SetAttributeValue("Type", value); }
        }

        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
