/*
 * Writes a "CoE" element whose only content is the init commands, emitted as an "InitCmds" array
 * through SerializerHelper.WriteArray; the class has no reading method.
 */
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class CoE
    {

        public CoEInitCommand[] InitCommands
        {
            get;
            set;
        }



        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("CoE");

            SerializerHelper.WriteArray(writer, "InitCmds", this.InitCommands);

            writer.WriteEndElement();
        }
    }
}
