/*
 * Groups a label, an Info version string and a Schema version number and writes them as a Version
 * element with a Label attribute and optional Info and Schema children. The constructor always
 * creates both children, so the null checks in WriteXml matter only if the internal setters later
 * clear them.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels
{
    internal class Version : IXmlSerializable
    {
        internal Version(String label, String infoVersion, Int32 schemaVersion)
        {
            this.Label = label;
            this.Info = new Info(infoVersion);
            this.Schema = new Schema(schemaVersion);
        }

        #region Properties

        internal Info Info { get; set; }

        internal String Label { get; set; }

        internal Schema Schema { get; set; }

        #endregion Properties

        #region Methods implementation IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Version");

            writer.WriteStartAttribute("Label");
            // An empty label still produces the Label attribute, with an empty value.
            writer.WriteValue(this.Label);
            writer.WriteEndAttribute();

            if (this.Info != null)
            {
                this.Info.WriteXml(writer);
            }
            if (this.Schema != null)
            {
                this.Schema.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion Methods implementation IXmlSerializable
    }
}
