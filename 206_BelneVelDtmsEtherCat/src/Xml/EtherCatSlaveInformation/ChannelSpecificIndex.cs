using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	[GeneratedCode("xsd", "2.0.50727.42")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "")]
	internal class ChannelSpecificIndex : IXmlReadable
	{
		[XmlAttribute(AttributeName = "ChnFac")]
		public byte ChnFac { get; set; }

		[XmlIgnore]
		public bool ChnFacSpecified { get; set; }

		[XmlText]
		public ushort Value { get; set; }

		[XmlAttribute(AttributeName = "DependOnSlot")]
		public bool DependOnSlot { get; set; }

		[XmlIgnore]
		public bool DependOnSlotSpecified { get; set; }

		public void ReadXml(XmlReader reader)
		{
			var isEmptyElement = reader.IsEmptyElement;
			ChnFacSpecified = false;
			DependOnSlotSpecified = false;

			for (var i = reader.AttributeCount - 1; i >= 0; --i)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "ChnFac":
						ChnFac = SerializerHelper.ReadContentAsByte(reader);
						ChnFacSpecified = true;
						break;
					case "DependOnSlot":
						DependOnSlot = SerializerHelper.ReadContentAsBool(reader);
						DependOnSlotSpecified = true;
						break;
					default:
					{
						if (reader.Prefix != "xmlns")
						{
							SerializerHelper.UnexpectedAttribute(reader);
						}
					}
						break;
				}
			}

			var valueFound = false;
			if (isEmptyElement == false)
			{
				while (true)
				{
					if (reader.Read() == false)
					{
						break;
					}

					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}

					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
						{
							switch (reader.LocalName)
							{
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}

							break;
						}
						case XmlNodeType.Text:
							Value = reader.ReadContentAsEtherCatUShort();
							valueFound = true;
							break;
						case XmlNodeType.Whitespace:
						case XmlNodeType.Comment:
							break;

						default:
						{
							SerializerHelper.UnexpectedNodeType(reader);
						}
							break;
					}

					if (valueFound)
					{
						break;
					}
				}
			}

			if (valueFound == false)
			{
				SerializerHelper.ExpectText();
			}
		}

		public void WriteXml(string localName, XmlWriter writer)
		{
			writer.WriteStartElement(localName);
			if (ChnFacSpecified)
			{
				SerializerHelper.WriteAttribute(writer, "ChnFac", ChnFac);
			}

			if (DependOnSlotSpecified)
			{
				SerializerHelper.WriteAttribute(writer, "DependOnSlot", XmlConvert.ToString(DependOnSlot));
			}

			writer.WriteRaw(XmlConvert.ToString(Value));
			writer.WriteEndElement();
		}
	}
}
