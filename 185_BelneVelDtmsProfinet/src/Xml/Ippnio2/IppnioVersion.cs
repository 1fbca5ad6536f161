/*
 * Represents the Version element, whose only content is the Crc element.
 */
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio2
{
    public class IppnioVersion : IIppnioVersion
    {
        /// <summary>
        /// Returns a new instance on each call, with the CRC marked as excluded and set to a fixed
        /// value, so a caller can change its copy without affecting others.
        /// </summary>
        public static IppnioVersion GetDefaultInstance()
        {
            return new IppnioVersion
            {
                Crc = new Crc
                {
                    ExCRC = ExCRC.Excclude,
                    Value = 1324768559u
                }
            };
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Version");
            Crc.WriteXml(writer);
            writer.WriteEndElement();
        }

        [NotNull, PublicAPI]
        public Crc Crc { get; set; }
    }
}
