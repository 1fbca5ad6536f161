/*
 * Writes the HotConnect element with the group member count, and uses InitCommand's named overload
 * so that the identify command's content is emitted under IdentifyCmd instead of InitCmd.
 */
using BelneVel.Dtms.Common;
using System.Xml;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class HotConnect
    {
        public int GroupMemberCount { get; set; }

        public InitCommand IdentifyCommand { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("HotConnect");
            SerializerHelper.WriteElement(writer, "GroupMemberCnt", this.GroupMemberCount);
            this.IdentifyCommand.WriteXml("IdentifyCmd", writer);
            writer.WriteEndElement();
        }
    }
}
