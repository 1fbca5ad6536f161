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
	internal class ModuleRoot : IXmlWritable, IXmlReadable
	{
		[XmlAttribute(AttributeName = "Version")]
		public string Version { get; set; }

		[XmlElement("Vendor")]
		public Vendor Vendor { get; set; }

		[XmlArray("Modules")]
		[XmlArrayItem("Module")]
		public Module[] Modules { get; set; }

		public void ReadXml(XmlReader reader)
		{
			Vendor = null;
			Version = null;
			Modules = null;

			// Root element: EtherCATModule.
			SerializerHelper.Expect(reader, XmlNodeType.Element, "EtherCATModule", string.Empty);

			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; --i)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xsi:noNamespaceSchemaLocation":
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
								case "Modules":
									Modules = SerializerHelper.ReadArray<Module>(reader, "Module", null);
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
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("EtherCATModule");
			SerializerHelper.WriteAttribute(writer, "Version", Version);

			if (Vendor != null)
			{
				Vendor.WriteXml(writer);
			}

			SerializerHelper.WriteArray(writer, "Modules", Modules);
			writer.WriteEndElement();
		}
	}
}
