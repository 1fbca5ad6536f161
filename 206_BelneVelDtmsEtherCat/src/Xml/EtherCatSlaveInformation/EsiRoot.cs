using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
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
	internal class EsiRoot : IXmlWritable, IXmlReadable
	{
		[XmlAttribute(AttributeName = "Version")]
		public string Version { get; set; }

		[XmlElement("Vendor")]
		public Vendor Vendor { get; set; }

		[XmlElement("Descriptions")]
		public Descriptions Descriptions { get; set; }

		[XmlElement("InfoReference")]
		public string[] InfoReference { get; set; }

		public void ReadXml(XmlReader reader)
		{
			Vendor = null;
			Version = null;
			Descriptions = null;

			if (!SerializerHelper.Expect(reader, XmlNodeType.Element, "EtherCATInfo", string.Empty))
			{
				return;
			}

			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; --i)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xsi:noNamespaceSchemaLocation":
					case "NS0:noNamespaceSchemaLocation":
					case "xmlns":
						break;
					case "Version":
						Version = reader.Value;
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

			var infoReferences = new List<string>();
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
								case "Vendor":
									Vendor = SerializerHelper.Read<Vendor>(reader);
									break;
								case "Descriptions":
									Descriptions = SerializerHelper.Read<Descriptions>(reader);
									break;
								case "InfoReference":
									infoReferences.Add(reader.ReadString());
									break;
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}

							break;
						}
						case XmlNodeType.Whitespace:
						case XmlNodeType.Comment:
							break;

						default:
						{
							SerializerHelper.UnexpectedNodeType(reader);
						}
							break;
					}
				}
			}

			if (Vendor == null)
			{
				SerializerHelper.ExpectElement("Vendor");
			}

			if (Descriptions == null)
			{
				SerializerHelper.ExpectElement("Descriptions");
			}

			InfoReference = infoReferences.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("EtherCATInfo");
			writer.WriteAttributeString("Version", Version);

			if (InfoReference != null)
			{
				foreach (var infoReference in InfoReference)
				{
					SerializerHelper.WriteElement(writer, "InfoReference", infoReference);
				}
			}

			Vendor.WriteXml(writer);
			Descriptions.WriteXml(writer);
			writer.WriteEndElement();
		}
	}
}
