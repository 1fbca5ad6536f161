/*
 * Wraps an integer fast-startup parameter mode and writes it as the Mode attribute of an
 * FSParameterMode element.
 */
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio2
{
    public class FastStartupParameterMode : IXmlWritable
    {
        /// <summary>
        /// Stored as given, with no range check.
        /// </summary>
        public FastStartupParameterMode(int mode)
        {
            Mode = mode;
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FSParameterMode");
            SerializerHelper.WriteAttribute(writer, nameof(Mode), Mode);
            writer.WriteEndElement();
        }
        [PublicAPI]
        public int Mode { get; }
    }
}
