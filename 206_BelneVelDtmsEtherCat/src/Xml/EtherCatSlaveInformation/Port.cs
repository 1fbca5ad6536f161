/*
 * Round-trips a "Port" element made of child elements: a required Type parsed into PortType, an
 * optional Label, and optional RxDelay and TxDelay values, each with a Specified flag. ReadXml
 * resets the optional parts, reads children in any order, and calls ExpectElement for Type when no
 * Type child was seen; WriteXml writes Type and Label always and the delays only when flagged.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{

    internal class Port : IXmlReadable, IXmlWritable
	{

        private PortType typeField;

        private string labelField;

        /// <summary>
        /// RxDelay and TxDelay are ushort values, so each holds 0 to 65535; their Specified flags
        /// decide whether WriteXml writes them.
        /// </summary>
        private ushort rxDelayField;

        private bool rxDelayFieldSpecified;

        private ushort txDelayField;

        private bool txDelayFieldSpecified;


		public PortType Type
		{
			get
			{
				return this.typeField;
			}
			set
			{
				this.typeField = value;
			}
		}

		public string Label
		{
			get
			{
				return this.labelField;
			}
			set
			{
				this.labelField = value;
			}
		}

		public ushort RxDelay
		{
			get
			{
				return this.rxDelayField;
			}
			set
			{
				this.rxDelayField = value;
			}
		}

		public bool RxDelaySpecified
		{
			get
			{
				return this.rxDelayFieldSpecified;
			}
			set
			{
				this.rxDelayFieldSpecified = value;
			}
		}

		public ushort TxDelay
		{
			get
			{
				return this.txDelayField;
			}
			set
			{
				this.txDelayField = value;
			}
		}

		public bool TxDelaySpecified
		{
			get
			{
				return this.txDelayFieldSpecified;
			}
			set
			{
				this.txDelayFieldSpecified = value;
			}
		}

        
        public void ReadXml(XmlReader reader)
        {
            var isEmpty = reader.IsEmptyElement;

            // read the attributes
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                // Port takes no attributes of its own; only namespace declarations get through
                // without an UnexpectedAttribute call.
                if (reader.Name == "xmlns" || reader.Prefix == "xmlns")
                {
                    continue;
                }

                SerializerHelper.UnexpectedAttribute(reader);
            }

            // Tracks whether a Type child was read, since Type is required and has no Specified
            // flag of its own.
            var typeFound = false;

            // Label and the delay flags are reset so a reused instance holds only what this
            // element supplies; typeField is not reset, and only the found check guards it.
            this.labelField = null;
            this.RxDelaySpecified = false;
            this.TxDelaySpecified = false;

            // An empty element has no children, so typeFound is still false here and ExpectElement
            // is always called for Type before returning.
            if (isEmpty)
            {
                // exit in case of an empty element
                if (!typeFound) { SerializerHelper.ExpectElement("Type"); }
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
                            case "Type":
                                // ReadString collects the child's text and stops at the child's
                                // end tag; the loop's next Read steps past it, so that end tag is
                                // not mistaken for the Port end tag.
                                this.typeField = EnumHelper.ParsePortType(reader.ReadString());
                                typeFound = true;
                                continue;
                            case "Label":
                                this.labelField = reader.ReadString();
                                continue;
                            case "RxDelay":
                                this.rxDelayField = SerializerHelper.ReadElementContentAsUShort(reader);
                                this.RxDelaySpecified = true;
                                continue;                                
                            case "TxDelay":
                                this.txDelayField = SerializerHelper.ReadElementContentAsUShort(reader);
                                this.TxDelaySpecified = true;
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

            if (!typeFound) { SerializerHelper.ExpectElement("Type"); }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Port");

            // Type is always written first, through EnumHelper.ToXmlString, because it is the
            // required child.
            SerializerHelper.WriteElement(writer, "Type", EnumHelper.ToXmlString(Type));
            // Label is passed to WriteElement on every call, including when it is null because no
            // Label child was read.
            SerializerHelper.WriteElement(writer, "Label", Label);
            if (RxDelaySpecified)
            {
                SerializerHelper.WriteElement(writer, "RxDelay", RxDelay);
            }

            if (TxDelaySpecified)
            {
                SerializerHelper.WriteElement(writer, "TxDelay", TxDelay);
            }

            writer.WriteEndElement();
        }
    }

}
