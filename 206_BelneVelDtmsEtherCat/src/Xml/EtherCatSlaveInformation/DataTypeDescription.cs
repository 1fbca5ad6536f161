/*
 * Maps a data type definition to and from XML. ReadXml fills the scalar fields directly, collects
 * repeated SubItem and EnumInfo children in lists, and hands nested children to SerializerHelper,
 * which reads them into their own objects. It then checks that Name and BitSize were present.
 * WriteXml writes the same fields under a DataType element and passes ArrayInfo, EnumInfo and
 * SubItem to their own writers. Reading accepts the children in any order, while writing uses a
 * fixed order.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	internal class DataTypeDescription : global::BelneVel.Dtms.Common.IXmlReadable, global::BelneVel.Dtms.Common.IXmlWritable
	{
		public string Name { get; set; }

		public string Comment { get; set; }

		public ushort BitSize { get; set; }

		public DataTypeSubItem[] SubItem { get; set; }

		public ArrayInfo ArrayInfo { get; set; }

		public string BaseType { get; set; }

		public EnumInfo[] EnumInfo { get; set; }

		public string Type { get; set; }
		#region Constructors
		public DataTypeDescription()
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
				this.ArrayInfo = null;
				BaseType = default(string);
				this.EnumInfo = null;
				// Name is reset to null so that the check after the loop can tell when no Name
				// element was read.
				Name = default(string);
				SubItem = default(DataTypeSubItem[]);
				if (!Reader_IsEmptyElement)
				{
					// Repeated children build up here and become arrays only when the element has
					// content, so after an empty <DataType/> SubItem and EnumInfo stay null rather
					// than being empty arrays.
					global::System.Collections.Generic.List<DataTypeSubItem> SubItem__ = new global::System.Collections.Generic.List<DataTypeSubItem>();
					global::System.Collections.Generic.List<global::BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.EnumInfo> EnumInfo__ = new global::System.Collections.Generic.List<global::BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.EnumInfo>();
					while (reader.Read())
					{
						if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement)
							break;
						switch (reader.NodeType)
						{
							case global::System.Xml.XmlNodeType.Element:
								switch (reader.LocalName)
								{
									case "ArrayInfo":
										this.ArrayInfo = global::BelneVel.Dtms.Common.SerializerHelper.Read<global::BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.ArrayInfo>(reader);
										break;
									case "BaseType":
										BaseType = reader.ReadString();
										break;
									case "BitSize":
										// XmlConvert.ToUInt16 accepts 0 to 65535, so a value such
										// as 70000 or a non-numeric string throws instead of being
										// cut down to fit.
										BitSize = global::System.Xml.XmlConvert.ToUInt16(reader.ReadString());
										hasBitSize = true;
										break;
									case "EnumInfo":
										global::BelneVel.Dtms.Common.SerializerHelper.ReadNewEx(EnumInfo__, reader);
										break;
									case "Name":
										Name = reader.ReadString();
										break;
									case "SubItem":
										global::BelneVel.Dtms.Common.SerializerHelper.ReadNewEx(SubItem__, reader);
										break;
									case "Type":
										Type = reader.ReadString();
										break;
									case "Comment":
										Comment = reader.ReadString();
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
					SubItem = SubItem__.ToArray();
					this.EnumInfo = EnumInfo__.ToArray();
				}
				// An empty <Name/> gives an empty string and passes this check. BitSize is a value
				// type and cannot be null, so its presence is tracked by hasBitSize instead.
				if (Name == null)
					global::BelneVel.Dtms.Common.SerializerHelper.ExpectElement("Name");
				if (!hasBitSize)
					global::BelneVel.Dtms.Common.SerializerHelper.ExpectElement("BitSize");
			}
		}
		#endregion
		#region IXmlWritable
		public void WriteXml(global::System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("DataType");
			{
				// ArrayInfo writes its own start and end tags, so it is nested inside DataType
				// only when it is non-null.
				if (this.ArrayInfo != null)
				{
					this.ArrayInfo.WriteXml(writer);
				}
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "BaseType", BaseType);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Comment", Comment);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Type", Type);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "BitSize", BitSize);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteArray(writer, EnumInfo);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Name", Name);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteArray(writer, SubItem);
				writer.WriteEndElement();
			}
		}
		#endregion
	}
}
