/*
 * Round-trips the state machine "Timeout" element: four optional integer children, PreopTimeout,
 * SafeopOpTimeout, BackToInitTimeout and BackToSafeopTimeout, each paired with a Specified flag.
 * ReadXml clears the flags, reads each child with ReadElementContentAsInt and sets its flag;
 * WriteXml writes, in that fixed order, only the children whose flag is set. Because
 * ReadElementContentAsInt already moves the reader past the child, the read loop tracks whether
 * the next Read must be skipped.
 */
using System.Xml;
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{

    internal class StatemachineTimeout : IXmlReadable
	{

		/// <summary>
		/// Values are signed int, as read by ReadElementContentAsInt; text that is not a valid
		/// Int32 makes that call throw.
		/// </summary>
		private int preopTimeoutField;

		private bool preopTimeoutFieldSpecified;

		private int safeopOpTimeoutField;

		private bool safeopOpTimeoutFieldSpecified;

		private int backToInitTimeoutField;

		private bool backToInitTimeoutFieldSpecified;

		private int backToSafeopTimeoutField;

		private bool backToSafeopTimeoutFieldSpecified;

		public int PreopTimeout
		{
			get
			{
				return this.preopTimeoutField;
			}
			set
			{
				this.preopTimeoutField = value;
			}
		}

		public bool PreopTimeoutSpecified
		{
			get
			{
				return this.preopTimeoutFieldSpecified;
			}
			set
			{
				this.preopTimeoutFieldSpecified = value;
			}
		}

		public int SafeopOpTimeout
		{
			get
			{
				return this.safeopOpTimeoutField;
			}
			set
			{
				this.safeopOpTimeoutField = value;
			}
		}

		public bool SafeopOpTimeoutSpecified
		{
			get
			{
				return this.safeopOpTimeoutFieldSpecified;
			}
			set
			{
				this.safeopOpTimeoutFieldSpecified = value;
			}
		}

		public int BackToInitTimeout
		{
			get
			{
				return this.backToInitTimeoutField;
			}
			set
			{
				this.backToInitTimeoutField = value;
			}
		}

		public bool BackToInitTimeoutSpecified
		{
			get
			{
				return this.backToInitTimeoutFieldSpecified;
			}
			set
			{
				this.backToInitTimeoutFieldSpecified = value;
			}
		}

		public int BackToSafeopTimeout
		{
			get
			{
				return this.backToSafeopTimeoutField;
			}
			set
			{
				this.backToSafeopTimeoutField = value;
			}
		}

		public bool BackToSafeopTimeoutSpecified
		{
			get
			{
				return this.backToSafeopTimeoutFieldSpecified;
			}
			set
			{
				this.backToSafeopTimeoutFieldSpecified = value;
			}
		}

        
        public void ReadXml(XmlReader reader)
        {
            // Captured while still on the element, since the attribute loop moves the reader and
            // IsEmptyElement is false on attribute nodes.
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

            // The flags are reset before parsing so a reused instance reports only children
            // present in this element; the int values themselves are left as they were.
            this.PreopTimeoutSpecified = false;
            this.SafeopOpTimeoutSpecified = false;
            this.BackToInitTimeoutSpecified = false;
            this.BackToSafeopTimeoutSpecified = false;

            if (isEmpty)
            {
                // exit in case of an empty element
                return;
            }

            var end = false;
            // read is true when the loop must call Read to advance, and false when the previous
            // step already left the reader on a node not yet handled.
            var read = true;
            // move into the elements
            while (!end && (!read || reader.Read()))
            {
                // Resetting read at the start of each pass means every branch except the four
                // value cases advances with Read on the next pass.
                read = true;
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.LocalName)
                        {
                            case "PreopTimeout":
                                // ReadElementContentAsInt consumes the start tag, content and end
                                // tag, leaving the reader on the following node; for example after
                                // <PreopTimeout>3000</PreopTimeout> it may sit on whitespace or on
                                // the parent's end tag, and setting read to false makes the next
                                // pass handle that node instead of skipping it with Read.
                                this.PreopTimeout = reader.ReadElementContentAsInt();
                                this.PreopTimeoutSpecified = true;
                                read = false;
                                continue;
                            case "SafeopOpTimeout":
                                this.SafeopOpTimeout = reader.ReadElementContentAsInt();
                                this.SafeopOpTimeoutSpecified = true;
                                read = false;
                                continue;
                            case "BackToInitTimeout":
                                this.BackToInitTimeout = reader.ReadElementContentAsInt();
                                this.BackToInitTimeoutSpecified = true;
                                read = false;
                                continue;
                            case "BackToSafeopTimeout":
                                this.BackToSafeopTimeout = reader.ReadElementContentAsInt();
                                this.BackToSafeopTimeoutSpecified = true;
                                read = false;
                                continue;

                            default:
                                // Unknown children go to UnexpectedElement with read left true, so
                                // the next pass calls Read again.
                                SerializerHelper.UnexpectedElement(reader);
                                continue;
                        }

                    case XmlNodeType.Comment:
                    case XmlNodeType.Whitespace:
                        continue;
                    case XmlNodeType.EndElement:
                        // The parent's end tag ends the loop, whether it was reached by Read or
                        // left current by a value case.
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
            writer.WriteStartElement("Timeout");

            if (this.PreopTimeoutSpecified)
            {
                SerializerHelper.WriteElement(writer, "PreopTimeout", this.PreopTimeout);
            }

            if (this.SafeopOpTimeoutSpecified)
            {
                SerializerHelper.WriteElement(writer, "SafeopOpTimeout", this.SafeopOpTimeout);
            }

            if (this.BackToInitTimeoutSpecified)
            {
                SerializerHelper.WriteElement(writer, "BackToInitTimeout", this.BackToInitTimeout);
            }

            if (this.BackToSafeopTimeoutSpecified)
            {
                SerializerHelper.WriteElement(writer, "BackToSafeopTimeout", this.BackToSafeopTimeout);
            }

            writer.WriteEndElement();
        }
    }

}
