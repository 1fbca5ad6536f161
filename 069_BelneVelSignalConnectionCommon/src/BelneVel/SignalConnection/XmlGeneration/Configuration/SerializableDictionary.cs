/*
 * Lets a string-to-string dictionary be written by XmlSerializer as a list of Parameter elements,
 * with each pair held in key and value attributes. ReadXml and WriteXml handle only the content,
 * and the serializer writes the enclosing element.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    [XmlRoot("dictionary")]
    public class SerializableDictionary : Dictionary<string, string>, IXmlSerializable
    {
        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Child elements are read by their attributes and their names are not checked. A missing
        /// attribute yields null, and Dictionary.Add throws on a null or repeated key.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                string key = reader.GetAttribute("key");
                string value = reader.GetAttribute("value");
                this.Add(key, value);
                reader.Read();
            }

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (KeyValuePair<string, string> pair in this)
            {
                writer.WriteStartElement("Parameter");
                writer.WriteStartAttribute("key");
                writer.WriteString(pair.Key.ToString());
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("value");
                writer.WriteString(pair.Value.ToString());
                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
        }

        #endregion   
    }
}
