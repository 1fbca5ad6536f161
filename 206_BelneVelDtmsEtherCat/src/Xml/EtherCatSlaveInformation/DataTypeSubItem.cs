/*
 * Describes one member of a structured data type. ReadXml resets the optional fields and collects
 * repeated Comment and Property children in lists. It parses numbers through XmlConvert and binary
 * values through the BinHex reader in SerializerHelper, reads Flags as a nested MemberFlags
 * object, and requires BitOffs and BitSize. WriteXml writes the fields back under a SubItem
 * element and passes the Comment entries, Flags and Properties to their own writers. It needs
 * Comment and Properties to be non-null arrays, as ReadXml leaves them.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	internal class DataTypeSubItem : global::BelneVel.Dtms.Common.IXmlReadable, global::BelneVel.Dtms.Common.IXmlWritable
	{
		public Localized[] Comment { get; set; }

		public byte SubIndex { get; set; }

		/// <summary>
		/// True only when a SubIdx child was read. Otherwise WriteXml leaves SubIdx out, so a
		/// SubIndex of 0 without this flag is not written.
		/// </summary>
		public bool SubIndexSpecified { get; set; }

		public PropertyType[] Properties { get; set; }

		public string Name { get; set; }

		public string Type { get; set; }

		public ushort BitSize { get; set; }

		public uint BitOffset { get; set; }

		public MemberFlags Flags { get; set; }

		public string MinValue { get; set; }

		public string MaxValue { get; set; }

		public string DefaultValue { get; set; }

		/// <summary>
		/// MinData, MaxData and DefaultData hold BinHex-decoded bytes, separate from the textual
		/// MinValue, MaxValue and DefaultValue strings, and all of them are optional.
		/// </summary>
		public byte[] MinData { get; set; }

		public byte[] MaxData { get; set; }

		public byte[] DefaultData { get; set; }
		#region Constructors
		public DataTypeSubItem()
		{
		}
		#endregion
		#region IXmlReadable
		public void ReadXml(global::System.Xml.XmlReader reader)
		{
			bool Reader_IsEmptyElement = reader.IsEmptyElement;
			for (int i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				if (reader.Name == "xmlns" || reader.Prefix == "xmlns")
					continue;
				global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
			}
			{
				bool hasBitSize = false;
				bool hasBitOffset = false;
				DefaultValue = default(string);
				Flags = default(MemberFlags);
				MinValue = default(string);
				MaxValue = default(string);
				Name = default(string);
				SubIndexSpecified = false;
				Type = default(string);
				MinData = default(byte[]);
				MaxData = default(byte[]);
				DefaultData = default(byte[]);
				// These lists are created outside the emptiness check, so even an empty <SubItem/>
				// ends with zero-length Comment and Properties arrays rather than null.
				global::System.Collections.Generic.List<Localized> Comment__e = new global::System.Collections.Generic.List<Localized>();
				global::System.Collections.Generic.List<PropertyType> Properties__e = new global::System.Collections.Generic.List<PropertyType>();
				if (!Reader_IsEmptyElement)
				{
					while (reader.Read())
					{
						if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement)
							break;
						switch (reader.NodeType)
						{
							case global::System.Xml.XmlNodeType.Element:
								switch (reader.LocalName)
								{
									case "BitOffs":
										// The XML element is named BitOffs but its value is stored
										// in BitOffset. ToUInt32 accepts 0 to 4294967295.
										BitOffset = global::System.Xml.XmlConvert.ToUInt32(reader.ReadString());
										hasBitOffset = true;
										break;
									case "BitSize":
										BitSize = global::System.Xml.XmlConvert.ToUInt16(reader.ReadString());
										hasBitSize = true;
										break;
									case "DefaultValue":
										DefaultValue = reader.ReadString();
										break;
									case "Flags":
										Flags = global::BelneVel.Dtms.Common.SerializerHelper.Read<global::BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.MemberFlags>(reader);
										break;
									case "MaxValue":
										MaxValue = reader.ReadString();
										break;
									case "MinValue":
										MinValue = reader.ReadString();
										break;
									case "Name":
										Name = reader.ReadString();
										break;
									case "SubIdx":
										// XmlConvert.ToByte limits SubIdx to 0 to 255, so a value
										// of 256 throws rather than wrapping around to 0.
										SubIndex = global::System.Xml.XmlConvert.ToByte(reader.ReadString());
										SubIndexSpecified = true;
										break;
									case "Type":
										Type = reader.ReadString();
										break;
									case "MinData":
										MinData = global::BelneVel.Dtms.Common.SerializerHelper.ReadElementContentAsBinHex(reader);
										break;
									case "MaxData":
										MaxData = global::BelneVel.Dtms.Common.SerializerHelper.ReadElementContentAsBinHex(reader);
										break;
									case "DefaultData":
										DefaultData = global::BelneVel.Dtms.Common.SerializerHelper.ReadElementContentAsBinHex(reader);
										break;
									case "Comment":
										// Each Comment child becomes a new Localized entry, added
										// in document order.
										global::BelneVel.Dtms.Common.SerializerHelper.ReadNewEx(Comment__e, reader);
										break;
									case "Property":
										global::BelneVel.Dtms.Common.SerializerHelper.ReadNewEx(Properties__e, reader);
										break;
									default:
										global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
										break;
								}
								break;
							case global::System.Xml.XmlNodeType.Comment:
							case global::System.Xml.XmlNodeType.Whitespace:
								break;
							default:
								global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
								break;
						}
					}
				}
				// BitOffs is checked before BitSize, so when both are missing the BitOffs report
				// comes first.
				if (!hasBitOffset)
					global::BelneVel.Dtms.Common.SerializerHelper.ExpectElement("BitOffs");
				if (!hasBitSize)
					global::BelneVel.Dtms.Common.SerializerHelper.ExpectElement("BitSize");
				Comment = Comment__e.ToArray();
				Properties = Properties__e.ToArray();
			}
		}
		#endregion
		#region IXmlWritable
		public void WriteXml(global::System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("SubItem");
			{
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Name", Name);
				if (SubIndexSpecified)
					global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "SubIdx", SubIndex);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Type", Type);
				// A foreach loop throws on a null array, so Comment must be set before WriteXml is
				// called, for example by ReadXml. Each entry is written under the element name
				// Comment.
				foreach (var Comment__k in Comment)
				{
					Comment__k.WriteXml("Comment", writer);
				}
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "BitOffs", BitOffset);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "BitSize", BitSize);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "DefaultValue", DefaultValue);
				// MemberFlags is a class, so when Flags is null the Flags element is simply left
				// out.
				if (Flags != null)
				{
					Flags.WriteXml(writer);
				}
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "MaxValue", MaxValue);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "MinValue", MinValue);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElementBinHex(writer, "DefaultData", DefaultData);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElementBinHex(writer, "MaxData", MaxData);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElementBinHex(writer, "MinData", MinData);
				// The same rule as for Comment applies: Properties must be non-null here, or the
				// foreach throws.
				foreach (var Properties__k in Properties)
				{
					Properties__k.WriteXml(writer);
				}
				writer.WriteEndElement();
			}
		}
		#endregion
	}
}
