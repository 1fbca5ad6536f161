/*
 * Round-trips a device "Type" element: eleven attributes, ten of them paired with a Specified
 * flag, and a text or CDATA body kept as Type. ReadXml clears the attribute flags, parses each
 * known attribute with a parser matched to its kind, rejects child elements, and stores the body
 * text; WriteXml writes the flagged attributes, TcSmClass always, and the body as CDATA when
 * TypeSpecified is set. Some XML names are shorter than the properties: RevisionNo, SerialNo,
 * CheckRevisionNo and CheckSerialNo map to RevisionNumber, SerialNumber, CheckRevisionNumber and
 * CheckSerialNumber.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{

    internal class DeviceType : IXmlReadable
	{

		/// <summary>
		/// UseLrdLwr is read with ReadContentAsBoolean, which follows XML Schema boolean rules, so
		/// "1" and "true" both give true.
		/// </summary>
		private bool useLrdLwrField;

		private bool useLrdLwrFieldSpecified;

		/// <summary>
		/// ModulePdoGroup is a byte, so only values 0 to 255 can be stored; it is parsed through
		/// SerializerHelper.ReadContentAsByte.
		/// </summary>
		private byte modulePdoGroupField;

		private bool modulePdoGroupFieldSpecified;

		private bool tcCfgModeSafeOpField;

		private bool tcCfgModeSafeOpFieldSpecified;

		/// <summary>
		/// TcSmClass has no Specified flag: ReadXml does not clear it, so it keeps an earlier value
		/// when the attribute is absent, and WriteXml passes it to WriteAttribute on every call.
		/// </summary>
		private string tcSmClassField;

		/// <summary>
		/// ProductCode, RevisionNumber and SerialNumber share one parser,
		/// EtherCatSerializerHelper.ReadContentAsEtherCatUInt, and are stored as 32-bit unsigned
		/// values.
		/// </summary>
		private uint productCodeField;

		private bool productCodeFieldSpecified;

		private uint revisionNumberField;

		private bool revisionNumberFieldSpecified;

		private uint serialNumberField;

		private bool serialNumberFieldSpecified;

		/// <summary>
		/// The three Check fields come from EnumHelper.ParseCheck on read and go back out through
		/// EnumHelper.ToXmlString on write.
		/// </summary>
		private Check checkProductCodeField;

		private bool checkProductCodeFieldSpecified;

		private Check checkRevisionNumberField;

		private bool checkRevisionNumberFieldSpecified;

		private Check checkSerialNumberField;

		private bool checkSerialNumberFieldSpecified;

		/// <summary>
		/// Type holds the element's text or CDATA body; TypeSpecified tells WriteXml whether to
		/// emit it and is set only when a body node was read.
		/// </summary>
		private string typeField;

		private bool typeFieldSpecified;

        /// <summary>
        /// DownloadModuleList follows the same pattern as the other boolean attributes and is the
        /// last flagged attribute WriteXml writes.
        /// </summary>
        private bool downloadModuleListField;

        private bool downloadModuleListFieldSpecified;

        public void ReadXml(XmlReader reader)
        {
            // Captured before MoveToAttribute, because IsEmptyElement is only true while the
            // reader is positioned on the element itself.
            var isEmpty = reader.IsEmptyElement;

            // read the attributes
            this.UseLrdLwrSpecified = false;
            // Every attribute flag is cleared first so that a reused instance reports only
            // attributes present on this element; TypeSpecified and TcSmClass are not part of this
            // reset.
            this.ModulePdoGroupSpecified = false;
            this.CheckProductCodeSpecified = false;
            this.CheckRevisionNumberSpecified = false;
            this.CheckSerialNumberSpecified = false;
            this.RevisionNumberSpecified = false;
            this.SerialNumberSpecified = false;
            this.TcCfgModeSafeOpSpecified = false;
            this.ProductCodeSpecified = false;
            this.DownloadModuleListSpecified = false;
            // Attributes are walked from last to first; each known name writes only its own value
            // and flag, so the order has no effect.
            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {

                    // A default namespace declaration is ignored here, and prefixed "xmlns:"
                    // declarations are ignored in the default branch below.
                    case "xmlns": 
                        continue;
                    case "UseLrdLwr":
                        this.UseLrdLwr = reader.ReadContentAsBoolean();
                        this.UseLrdLwrSpecified = true;
                        continue;
                    case "ModulePdoGroup":
                        this.ModulePdoGroup = SerializerHelper.ReadContentAsByte(reader);
                        this.ModulePdoGroupSpecified = true;
                        continue;
                    case "CheckProductCode":
                        // The attribute text is read as a string and handed to
                        // EnumHelper.ParseCheck, the same path used for CheckRevisionNo and
                        // CheckSerialNo.
                        this.CheckProductCode = EnumHelper.ParseCheck(reader.ReadContentAsString());
                        this.CheckProductCodeSpecified = true;
                        continue;
                    case "CheckRevisionNo":
                        this.CheckRevisionNumber = EnumHelper.ParseCheck(reader.ReadContentAsString());
                        this.CheckRevisionNumberSpecified = true;
                        continue;
                    case "CheckSerialNo":
                        this.CheckSerialNumber = EnumHelper.ParseCheck(reader.ReadContentAsString());
                        this.CheckSerialNumberSpecified = true;
                        continue;
                    case "RevisionNo":

                        // Revision, product code and serial number all go through the
                        // EtherCAT-specific parser rather than ReadContentAsUInt, so the accepted
                        // number formats are whatever that helper allows.
                        this.RevisionNumber = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        this.RevisionNumberSpecified = true;
                        continue;
                    case "ProductCode":

                        this.ProductCode = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        this.ProductCodeSpecified = true;
                        continue;
                    case "SerialNo":

                        this.SerialNumber = EtherCatSerializerHelper.ReadContentAsEtherCatUInt(reader);
                        this.SerialNumberSpecified = true;
                        continue;
                    case "TcCfgModeSafeOp":
                        this.TcCfgModeSafeOp = reader.ReadContentAsBoolean();
                        this.TcCfgModeSafeOpSpecified = true;
                        continue;
                    case "TcSmClass":
                        // Unlike every other attribute, TcSmClass sets no Specified flag.
                        this.TcSmClass = reader.ReadContentAsString();
                        continue;
                    case "DownloadModuleList":
                        this.DownloadModuleList = reader.ReadContentAsBoolean();
                        this.DownloadModuleListSpecified = true;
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

            // When attributes were visited the reader is on an attribute node; in either case the
            // first Read moves to the first node of the element's content.
            var end = false;
            // move into the elements
            while (!end && reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // No child element is allowed, so every element name falls to the default
                        // branch and UnexpectedElement.
                        switch (reader.LocalName)
                        {
                            default:
                                SerializerHelper.UnexpectedElement(reader);
                                continue;
                        }

                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                        // Each Text or CDATA node overwrites Type, so if a comment splits the body
                        // into two text nodes only the last part is kept.
                        this.Type = reader.Value;
                        this.TypeSpecified = true;
                        continue;
                    case XmlNodeType.Comment:
                    case XmlNodeType.Whitespace:
                        continue;
                    // The end tag of this Type element ends the loop, leaving the reader on it for
                    // the caller.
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
            writer.WriteStartElement("Type");

            // Attributes are written in a fixed order that differs from the read order; only flags
            // that are true produce output, so a flag cleared by ReadXml drops its attribute.
            if (this.UseLrdLwrSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "UseLrdLwr", this.UseLrdLwr);
            }

            if (this.ProductCodeSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "ProductCode", this.ProductCode);
            }

            if (this.ModulePdoGroupSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "ModulePdoGroup", this.ModulePdoGroup);
            }

            if (this.CheckProductCodeSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "CheckProductCode", EnumHelper.ToXmlString(this.CheckProductCode));
            }

            if (this.CheckRevisionNumberSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "CheckRevisionNo", EnumHelper.ToXmlString(this.CheckRevisionNumber));
            }

            if (this.CheckSerialNumberSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "CheckSerialNo", EnumHelper.ToXmlString(this.CheckSerialNumber));
            }

            if (this.RevisionNumberSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "RevisionNo", this.RevisionNumber);
            }

            if (this.SerialNumberSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "SerialNo", this.SerialNumber);
            }

            if (this.TcCfgModeSafeOpSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "TcCfgModeSafeOp", this.TcCfgModeSafeOp);
            }

            if (this.DownloadModuleListSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "DownloadModuleList", this.DownloadModuleList);
            }

            SerializerHelper.WriteAttribute(writer, "TcSmClass", this.TcSmClass);

            if (this.TypeSpecified)
            {
                // The body is written as CDATA after all attributes, because attributes must
                // precede content in an XmlWriter.
                writer.WriteCData(Type);
            }

            writer.WriteEndElement();
        }

		public bool UseLrdLwr
		{
			get
			{
				return this.useLrdLwrField;
			}
			set
			{
				this.useLrdLwrField = value;
			}
		}

		public bool UseLrdLwrSpecified
		{
			get
			{
				return this.useLrdLwrFieldSpecified;
			}
			set
			{
				this.useLrdLwrFieldSpecified = value;
			}
		}

		public byte ModulePdoGroup
		{
			get
			{
				return this.modulePdoGroupField;
			}
			set
			{
				this.modulePdoGroupField = value;
			}
		}

		public bool ModulePdoGroupSpecified
		{
			get
			{
				return this.modulePdoGroupFieldSpecified;
			}
			set
			{
				this.modulePdoGroupFieldSpecified = value;
			}
		}

		public bool TcCfgModeSafeOp
		{
			get
			{
				return this.tcCfgModeSafeOpField;
			}
			set
			{
				this.tcCfgModeSafeOpField = value;
			}
		}

		public bool TcCfgModeSafeOpSpecified
		{
			get
			{
				return this.tcCfgModeSafeOpFieldSpecified;
			}
			set
			{
				this.tcCfgModeSafeOpFieldSpecified = value;
			}
		}

		public string TcSmClass
		{
			get
			{
				return this.tcSmClassField;
			}
			set
			{
				this.tcSmClassField = value;
			}
		}

		public uint ProductCode
		{
			get
			{
				return this.productCodeField;
			}
			set
			{
				this.productCodeField = value;
			}
		}

		public bool ProductCodeSpecified
		{
			get
			{
				return this.productCodeFieldSpecified;
			}
			set
			{
				this.productCodeFieldSpecified = value;
			}
		}

		public uint RevisionNumber
		{
			get
			{
				return this.revisionNumberField;
			}
			set
			{
				this.revisionNumberField = value;
			}
		}

		public bool RevisionNumberSpecified
		{
			get
			{
				return this.revisionNumberFieldSpecified;
			}
			set
			{
				this.revisionNumberFieldSpecified = value;
			}
		}

		public uint SerialNumber
		{
			get
			{
				return this.serialNumberField;
			}
			set
			{
				this.serialNumberField = value;
			}
		}

		public bool SerialNumberSpecified
		{
			get
			{
				return this.serialNumberFieldSpecified;
			}
			set
			{
				this.serialNumberFieldSpecified = value;
			}
		}

		public Check CheckProductCode
		{
			get
			{
				return this.checkProductCodeField;
			}
			set
			{
				this.checkProductCodeField = value;
			}
		}

		public bool CheckProductCodeSpecified
		{
			get
			{
				return this.checkProductCodeFieldSpecified;
			}
			set
			{
				this.checkProductCodeFieldSpecified = value;
			}
		}

		public Check CheckRevisionNumber
		{
			get
			{
				return this.checkRevisionNumberField;
			}
			set
			{
				this.checkRevisionNumberField = value;
			}
		}

		public bool CheckRevisionNumberSpecified
		{
			get
			{
				return this.checkRevisionNumberFieldSpecified;
			}
			set
			{
				this.checkRevisionNumberFieldSpecified = value;
			}
		}

		public Check CheckSerialNumber
		{
			get
			{
				return this.checkSerialNumberField;
			}
			set
			{
				this.checkSerialNumberField = value;
			}
		}

		public bool CheckSerialNumberSpecified
		{
			get
			{
				return this.checkSerialNumberFieldSpecified;
			}
			set
			{
				this.checkSerialNumberFieldSpecified = value;
			}
		}

		public string Type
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

		public bool TypeSpecified
		{
			get
			{
				return this.typeFieldSpecified;
			}
			set
			{
				this.typeFieldSpecified = value;
			}
		}

		public bool DownloadModuleList
		{
			get
			{
				return this.downloadModuleListField;
			}
			set
			{
				this.downloadModuleListField = value;
			}
		}

		public bool DownloadModuleListSpecified
		{
			get
			{
				return this.downloadModuleListFieldSpecified;
			}
			set
			{
				this.downloadModuleListFieldSpecified = value;
			}
		}
	}
}
