/*
 * Writes an SMPara element that wraps the related API submodules as an array, using RelAPICnt as
 * the count name and passing BlVers through to IppnioHelper.WriteArray.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public class SubmoduleParameter : IXmlWritable
    {
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SMPara");
            
            IppnioHelper.WriteArray(writer, "RelAPISMs", this.RelatedApiSubModules, "RelAPICnt", this.BlVers);
            
            writer.WriteEndElement();
        }


        public ushort BlVers { get; set; }

        public RelatedApiSubModule[] RelatedApiSubModules { get; set; }
    }
}
