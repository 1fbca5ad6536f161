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
	internal class Descriptions : IXmlReadable, IXmlWritable
	{
		[XmlArray("Groups")]
		[XmlArrayItem("Group")]
		public Group[] Groups { get; set; }

		[XmlArray("Devices")]
		[XmlArrayItem("Device")]
		public Device[] Devices { get; set; }

		[XmlArray("Pdos")]
		[XmlArrayItem("Pdo")]
		public DetailedPdo[] Pdos { get; set; }

		[XmlArray("Modules")]
		[XmlArrayItem("Module")]
		public Module[] Modules { get; set; }

		public void ReadXml(XmlReader reader)
		{
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; --i)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xmlns":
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

			Groups = null;
			Devices = null;
			Pdos = null;
			Modules = null;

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
								case "Groups":
									Groups = SerializerHelper.ReadArray<Group>(reader, "Group", string.Empty);
									break;
								case "Devices":
									Devices = SerializerHelper.ReadArray<Device>(reader, "Device", string.Empty);
									break;
								case "Pdos":
									Pdos = SerializerHelper.ReadArray<DetailedPdo>(reader, "Pdo", string.Empty);
									break;
								case "Modules":
									Modules = SerializerHelper.ReadArray<Module>(reader, "Module", string.Empty);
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
			writer.WriteStartElement("Descriptions");
			SerializerHelper.WriteArray(writer, "Groups", Groups);
			SerializerHelper.WriteArray(writer, "Devices", Devices);
			SerializerHelper.WriteArray(writer, "Pdos", Pdos);
			SerializerHelper.WriteArray(writer, "Modules", Modules);
			writer.WriteEndElement();
		}
	}
}
