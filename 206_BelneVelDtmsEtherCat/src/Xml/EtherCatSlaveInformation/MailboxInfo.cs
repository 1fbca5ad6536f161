/*
 * Round-trips a "Mailbox" element whose only allowed child is an optional Timeout, read through
 * SerializerHelper.Read<Timeout> and written back through Timeout.WriteXml; attributes other than
 * namespace declarations are reported as unexpected.
 */
using System.Xml;
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal class MailboxInfo : IXmlReadable
	{

		private Timeout timeoutField;


		public Timeout Timeout
		{
			get
			{
				return this.timeoutField;
			}
			set
			{
				this.timeoutField = value;
			}
		}

        
        public void ReadXml(XmlReader reader)
        {
            // Recorded before the attribute loop moves the reader off the element node.
            var isEmpty = reader.IsEmptyElement;

            // read the attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                // Both the default "xmlns" declaration and any "xmlns:"-prefixed one are skipped;
                // everything else goes to UnexpectedAttribute.
                if (reader.Name == "xmlns" || reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            // Clearing Timeout before reading makes its absence from the element show up as null,
            // which WriteXml then omits.
            this.Timeout = null;

            if (isEmpty)
            {
                // exit in case of an empty element
                return;
            }

            var end = false;
            // move into the elements
            while (!end && reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "Timeout":
                                // A second Timeout child replaces the first, so only the last one
                                // read is kept.
                                this.Timeout = SerializerHelper.Read<Timeout>(reader);
                                continue;

                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                continue;
                        }

                    case XmlNodeType.Comment:
                    case XmlNodeType.Whitespace:
                        continue;
                    // The loop stops on the element's end tag; other node types such as text go to
                    // UnexpectedNodeType.
                    case XmlNodeType.EndElement:
                        end = true;
                        break;
                    default:
                        SerializerHelper.UnexpectedNodeType(reader);
                        continue;

                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Mailbox");

            if (this.Timeout != null)
            {
                this.Timeout.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
    }
}
