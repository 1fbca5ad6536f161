/*
 * Describes an execution unit with a Type and two 16-bit delays. ReadXml accepts the Type, RxDelay
 * and TxDelay children in any order. It converts Type through EnumHelper and the delays through
 * the ushort reader in SerializerHelper, and requires all three. WriteXml converts Type back
 * through EnumHelper and writes the three elements in a fixed order under ExecutionUnit.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	internal class ExecutionUnit : global::BelneVel.Dtms.Common.IXmlReadable
	{
		public ExecutionUnitType Type { get; set; }

		public ushort RxDelay { get; set; }

		public ushort TxDelay { get; set; }
		#region Constructors
		public ExecutionUnit()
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
				// Value-type fields cannot show that they are missing, so each required child gets
				// a flag that records whether it was read.
				bool hasTxDelay = false;
				bool hasRxDelay = false;
				bool hasType = false;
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
									case "Type":
										// EnumHelper.ParseExecutionUnitType maps the text to
										// ExecutionUnitType and EnumHelper.ToXmlString writes it
										// back, so both must agree on the XML spelling of each
										// value.
										Type = global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ParseExecutionUnitType(reader.ReadString());
										hasType = true;
										break;
									case "RxDelay":
										// The delays are stored as ushort, so their range is 0 to
										// 65535.
										RxDelay = global::BelneVel.Dtms.Common.SerializerHelper.ReadElementContentAsUShort(reader);
										hasRxDelay = true;
										break;
									case "TxDelay":
										TxDelay = global::BelneVel.Dtms.Common.SerializerHelper.ReadElementContentAsUShort(reader);
										hasTxDelay = true;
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
				// The checks run in the order Type, RxDelay, TxDelay, so a document missing all
				// three reports Type first.
				if (!hasType) 
					global::BelneVel.Dtms.Common.SerializerHelper.ExpectElement("Type");
				if (!hasRxDelay) 
					global::BelneVel.Dtms.Common.SerializerHelper.ExpectElement("RxDelay");
				if (!hasTxDelay) 
					global::BelneVel.Dtms.Common.SerializerHelper.ExpectElement("TxDelay");
			}
		}
		#endregion
		#region IXmlWritable
		public void WriteXml(global::System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("ExecutionUnit");
			{
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Type", global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ToXmlString(this.Type));
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "RxDelay", RxDelay);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "TxDelay", TxDelay);
				writer.WriteEndElement();
			}
		}
		#endregion
	}
}
