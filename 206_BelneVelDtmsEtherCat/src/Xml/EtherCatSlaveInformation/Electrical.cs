/*
 * Reads and writes one required EBusCurrent integer inside an Electrical element. ReadXml rejects
 * unexpected attributes, elements and node kinds, and reports a missing EBusCurrent after the
 * loop.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	internal class Electrical : global::BelneVel.Dtms.Common.IXmlReadable
	{
		/// <summary>
		/// This is a signed int, so negative values in the document are accepted as read.
		/// </summary>
		public int EBusCurrent { get; set; }
		#region Constructors
		public Electrical()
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
				bool hasEBusCurrent = false;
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
									case "EBusCurrent":
										// Unlike ReadString, ReadElementContentAsInt consumes the
										// child's end tag and leaves the reader on the following
										// node before the loop calls Read again.
										EBusCurrent = reader.ReadElementContentAsInt();
										hasEBusCurrent = true;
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
				// An empty <Electrical/> never enters the loop, so it always reaches this report.
				if (!hasEBusCurrent) 
					global::BelneVel.Dtms.Common.SerializerHelper.ExpectElement("EBusCurrent");
			}
		}
		#endregion
		#region IXmlWritable
		public void WriteXml(global::System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("Electrical");
			{
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "EBusCurrent", EBusCurrent);
				writer.WriteEndElement();
			}
		}
		#endregion
	}
}
