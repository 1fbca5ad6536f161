/*
 * Round-trips a "Behavior" element whose content is four optional boolean attributes, each paired
 * with a Specified flag that records whether the attribute was present. ReadXml clears the flags,
 * fills values from the attributes it finds, and accepts only comments and whitespace as content;
 * WriteXml emits exactly the attributes whose flags are set. A value read as false therefore still
 * writes back, while an absent attribute is dropped on output.
 */
using System.Xml;
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal class Behavior : IXmlReadable
	{

		private bool startToSafeopNoSyncField;

		/// <summary>
		/// Each Specified field marks whether its value came from an attribute; the value fields
		/// keep their previous contents when the flag is false.
		/// </summary>
		private bool startToSafeopNoSyncFieldSpecified;

		private bool startToInitField;

		private bool startToInitFieldSpecified;

		private bool startToPreopField;

		private bool startToPreopFieldSpecified;

		private bool startToSafeopField;

		private bool startToSafeopFieldSpecified;


		public bool StartToSafeopNoSync
		{
			get
			{
				return this.startToSafeopNoSyncField;
			}
			set
			{
				this.startToSafeopNoSyncField = value;
			}
		}

		public bool StartToSafeopNoSyncSpecified
		{
			get
			{
				return this.startToSafeopNoSyncFieldSpecified;
			}
			set
			{
				this.startToSafeopNoSyncFieldSpecified = value;
			}
		}

		public bool StartToInit
		{
			get
			{
				return this.startToInitField;
			}
			set
			{
				this.startToInitField = value;
			}
		}

		public bool StartToInitSpecified
		{
			get
			{
				return this.startToInitFieldSpecified;
			}
			set
			{
				this.startToInitFieldSpecified = value;
			}
		}

		public bool StartToPreop
		{
			get
			{
				return this.startToPreopField;
			}
			set
			{
				this.startToPreopField = value;
			}
		}

		public bool StartToPreopSpecified
		{
			get
			{
				return this.startToPreopFieldSpecified;
			}
			set
			{
				this.startToPreopFieldSpecified = value;
			}
		}

		public bool StartToSafeop
		{
			get
			{
				return this.startToSafeopField;
			}
			set
			{
				this.startToSafeopField = value;
			}
		}

		public bool StartToSafeopSpecified
		{
			get
			{
				return this.startToSafeopFieldSpecified;
			}
			set
			{
				this.startToSafeopFieldSpecified = value;
			}
		}

        
        public void ReadXml(XmlReader reader)
        {
            // IsEmptyElement is captured before the attribute loop because it is only true while
            // the reader is on the element node, and MoveToAttribute moves away from it.
            var isEmpty = reader.IsEmptyElement;

            // read the attributes
            this.StartToInitSpecified = false;
            // Resetting the flags first makes a reused instance forget attributes from an earlier
            // read, so only attributes on this element count.
            this.StartToPreopSpecified = false;
            this.StartToSafeopNoSyncSpecified = false;
            this.StartToSafeopSpecified = false;
            // Attributes are visited last to first; since each name updates only its own value and
            // flag, the visiting order has no effect on the result.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    // Namespace declarations, either the default "xmlns" or any "xmlns:" prefixed
                    // one in the default branch, are skipped rather than reported as unexpected.
                    case "xmlns":
                        continue;
                    case "StartToSafeopNoSync":
                        // XmlConvert.ToBoolean accepts "true", "false", "1" and "0", so "1" reads
                        // as true; any other text throws a FormatException.
                        this.StartToSafeopNoSync = XmlConvert.ToBoolean(reader.Value);
                        this.StartToSafeopNoSyncSpecified = true;
                        continue;
                    case "StartToInit":
                        this.StartToInit = XmlConvert.ToBoolean(reader.Value);
                        this.StartToInitSpecified = true;
                        continue;
                    case "StartToPreop":
                        this.StartToPreop = XmlConvert.ToBoolean(reader.Value);
                        this.StartToPreopSpecified = true;
                        continue;
                    case "StartToSafeop":
                        this.StartToSafeop = XmlConvert.ToBoolean(reader.Value);
                        this.StartToSafeopSpecified = true;
                        continue;
                    default:
                        if (reader.Prefix == "xmlns")
                        {
                            continue;
                        }

                        SerializerHelper.UnexpectedAttribute(reader);
                        continue;
                }
            }

            if (isEmpty)
            {
                // exit in case of an empty element
                return;
            }

            // When attributes were visited the reader sits on the last one moved to; in either
            // case Read moves on to the first node inside the element.
            var end = false;
            // move into the elements
            while (!end && reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Comment:
                    case XmlNodeType.Whitespace:
                        continue;
                    // Reaching the element's own end tag stops the loop; any child element or text
                    // instead goes to UnexpectedNodeType, since Behavior has no content.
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
            writer.WriteStartElement("Behavior");

            if (this.StartToSafeopNoSyncSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "StartToSafeopNoSync", this.StartToSafeopNoSync);
            }

            if (this.StartToInitSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "StartToInit", this.StartToInit);
            }

            if (this.StartToPreopSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "StartToPreop", this.StartToPreop);
            }

            if (this.StartToSafeopSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "StartToSafeop", this.StartToSafeop);
            }

            writer.WriteEndElement();
        }
    }

}
