/*
 * Round-trips a mailbox "Timeout" element with two required ushort children, RequestTimeout and
 * ResponseTimeout, read in either order. After the body has been read, or at once for an empty
 * element, each child that did not appear is passed to ExpectElement by name; WriteXml always
 * writes ResponseTimeout and then RequestTimeout.
 */
using System.Xml;
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{

    internal class Timeout : IXmlReadable
	{

		/// <summary>
		/// Both values are ushort, holding 0 to 65535, and have no Specified flags because the
		/// element requires them.
		/// </summary>
		private ushort requestTimeoutField;

		private ushort responseTimeoutField;


		public ushort RequestTimeout
		{
			get
			{
				return this.requestTimeoutField;
			}
			set
			{
				this.requestTimeoutField = value;
			}
		}

		public ushort ResponseTimeout
		{
			get
			{
				return this.responseTimeoutField;
			}
			set
			{
				this.responseTimeoutField = value;
			}
		}

        
        public void ReadXml(XmlReader reader)
        {
            // Read before the attribute loop, because the reader leaves the element node when it
            // moves to an attribute.
            var isEmpty = reader.IsEmptyElement;

            // read the attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                if (reader.Name == "xmlns" || reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            // Local flags rather than fields record which required children appeared during this
            // call only.
            var requestTimeoutFound = false;
            var responseTimeoutFound = false;

            // An empty element skips the loop entirely and falls through to the missing-child
            // checks, so <Timeout/> reaches ExpectElement for both names.
            if (!isEmpty)
            {
                var end = false;
                // move into the elements
                while (!end && reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
                                case "ResponseTimeout":
                                    // A repeated child overwrites its value, and the found flag
                                    // simply stays true.
                                    this.ResponseTimeout = SerializerHelper.ReadElementContentAsUShort(reader);
                                    responseTimeoutFound = true;
                                    continue;
                                case "RequestTimeout":
                                    this.RequestTimeout = SerializerHelper.ReadElementContentAsUShort(reader);
                                    requestTimeoutFound = true;
                                    continue;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    continue;
                            }

                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            continue;
                        case XmlNodeType.EndElement:
                            end = true;
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            continue;

                    }
                }
            }

            // ResponseTimeout is checked before RequestTimeout, so when both are missing
            // ResponseTimeout is the first name passed to ExpectElement.
            if (!responseTimeoutFound) { SerializerHelper.ExpectElement("ResponseTimeout"); }
            if (!requestTimeoutFound) { SerializerHelper.ExpectElement("RequestTimeout"); }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Timeout");

            // ResponseTimeout is written first, matching the order of the checks in ReadXml.
            SerializerHelper.WriteElement(writer, "ResponseTimeout", ResponseTimeout);
            SerializerHelper.WriteElement(writer, "RequestTimeout", RequestTimeout);

            writer.WriteEndElement();
        }
    }

}
