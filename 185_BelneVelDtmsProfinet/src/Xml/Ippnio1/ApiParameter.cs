/*
 * Writes one API entry as an APICR element. The API number goes in an attribute, followed by the
 * related IO data and related IOCS arrays, each written through IppnioHelper.WriteArray with its
 * own count attribute name.
 */
using System.Xml;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public class ApiParameter : IXmlWritable
    {
        /// <summary>
        /// Writes the specified XML structure.
        /// </summary>
        /// <param name="writer">XmlWriter.</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"APICR");

            SerializerHelper.WriteAttribute(writer, @"API", this.Api);
            // The data entries are written before the IOCS entries.
            IppnioHelper.WriteArray(writer, @"RelDatas", this.RelatedIoData, @"RelDatCnt");
            IppnioHelper.WriteArray(writer, @"RelIOCSs", this.RelatedIoCs, @"RelIOCSCnt");

            writer.WriteEndElement();
        }

        public uint Api { get; set; }

        public RelatedIoCs[] RelatedIoCs { get; set; }

        public RelatedIoData[] RelatedIoData { get; set; }
    }
}
