/*
 * Writes an "AoE" element holding the init commands as an "InitCmds" array followed by a "NetId"
 * element; the class only serializes and has no reading method.
 */
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class AoE
	{

		public AoEInitCommand[] InitCommands
		{
			get;
			set;
		}

		public string NetId
		{
			get;
			set;
		}



        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("AoE");

            SerializerHelper.WriteArray(writer, "InitCmds", this.InitCommands);

            SerializerHelper.WriteElement(writer, "NetId", this.NetId);

            writer.WriteEndElement();

        }
    }

}
