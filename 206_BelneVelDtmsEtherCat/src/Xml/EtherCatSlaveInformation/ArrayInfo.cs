/*
 * Reads and writes array bounds: an optional LBound and a required Elements count, both unsigned
 * 32-bit integers. ReadXml rejects attributes other than namespace declarations, accepts the two
 * children in any order and checks afterwards that Elements appeared. WriteXml emits an ArrayInfo
 * element and writes LBound only when LowBoundSpecified is set.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	internal class ArrayInfo : global::BelneVel.Dtms.Common.IXmlReadable
	{
		public uint LowBound { get; set; }

		/// <summary>
		/// Set by ReadXml only when an LBound child was read, and WriteXml writes LBound only when
		/// it is true, so a LowBound of 0 with this false is not written.
		/// </summary>
		public bool LowBoundSpecified { get; set; }

		public uint Elements { get; set; }
		#region Constructors
		public ArrayInfo()
		{
		}
		#endregion
		#region IXmlReadable
		public void ReadXml(global::System.Xml.XmlReader reader)
		{
			// Captured before the attribute loop because IsEmptyElement stops describing the
			// element itself once the reader is moved onto an attribute.
			bool Reader_IsEmptyElement = reader.IsEmptyElement;
			for (int i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				if (reader.Name == "xmlns" || reader.Prefix == "xmlns")
					continue;
				global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
			}
			{
				bool hasElements = false;
				LowBoundSpecified = false;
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
									case "LBound":
										LowBound = global::System.Xml.XmlConvert.ToUInt32(reader.ReadString());
										LowBoundSpecified = true;
										break;
									case "Elements":
										Elements = global::System.Xml.XmlConvert.ToUInt32(reader.ReadString());
										hasElements = true;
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
				// For <ArrayInfo><LBound>1</LBound><Elements>8</Elements></ArrayInfo> this passes
				// with LowBound 1 and Elements 8, while an empty <ArrayInfo/> skips the loop and
				// is reported here.
				if (!hasElements) 
					global::BelneVel.Dtms.Common.SerializerHelper.ExpectElement("Elements");
			}
		}
		#endregion
		#region IXmlWritable
		public void WriteXml(global::System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("ArrayInfo");
			{
				if (LowBoundSpecified)
					global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "LBound", LowBound);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Elements", Elements);
				writer.WriteEndElement();
			}
		}
		#endregion
	}
}
