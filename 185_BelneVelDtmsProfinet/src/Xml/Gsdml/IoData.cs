/*
 * Holds the IOData description of a module: the IOCS and IOPS lengths, optional F_IO structure
 * values, and Input and Output process data. ReadXml reads the four known attributes, each with
 * its Specified flag, and builds Input or Output from child elements of those names.
 * InterfaceSubmoduleItem.GetIoData also creates instances directly, without reading any XML.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
	/// <summary>
	/// <para>IO Description of a DAP module</para>
	/// <para>Xsd-Type: IOData</para>
	/// </summary>
	public class IoData : IXmlReadable, IIoData
	{
		/// <summary>
		/// Read with ReadContentAsUInt, so unlike the other numeric values here it spans 32 bits.
		/// </summary>
		public UInt32 FIoStructureDescCrc { get; set; }

		public bool FIoStructureDescCrcSpecified { get; set; }

		public UInt16 FIoStructureDescVersion { get; set; }

		public bool FIoStructureDescVersionSpecified { get; set; }

		public IProcessData Input { get; set; }

		/// <summary>
		/// On a freshly created instance this stays 0, with IoCsLengthSpecified false, when the
		/// IOCS_Length attribute is absent.
		/// </summary>
		public UInt16 IoCsLength { get; set; }

		public bool IoCsLengthSpecified { get; set; }

		public UInt16 IoPsLength { get; set; }

		public bool IoPsLengthSpecified { get; set; }


		public IProcessData Output { get; set; }

		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "IOData", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			// Must be read before MoveToAttribute, because IsEmptyElement is false while the
			// reader sits on an attribute node.
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xmlns":
						continue;
					case "IOPS_Length":
						IoPsLength = reader.ReadContentAsUShort();
						IoPsLengthSpecified = true;
						continue;
					case "IOCS_Length":
						IoCsLength = reader.ReadContentAsUShort();
						IoCsLengthSpecified = true;
						continue;
					case "F_IO_StructureDescVersion":
						FIoStructureDescVersion = reader.ReadContentAsUShort();
						FIoStructureDescVersionSpecified = true;
						continue;
					case "F_IO_StructureDescCRC":
						FIoStructureDescCrc = reader.ReadContentAsUInt();
						FIoStructureDescCrcSpecified = true;
						continue;
				}
				if (reader.Prefix == "xmlns")
				{
					continue;
				}
				SerializerHelper.UnexpectedAttribute(reader);
			}
			if (!isEmptyElement)
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							// A repeated Input or Output element replaces the object built from
							// the earlier one. Any other child name is reported.
							switch (reader.LocalName)
							{
								case "Input":
									Input = new Input();
									((Input) Input).ReadXml(reader);
									continue;
								case "Output":
									Output = new Output();
									((Output) Output).ReadXml(reader);
									continue;
							}
							SerializerHelper.UnexpectedElement(reader);
							continue;
						case XmlNodeType.Comment:
							continue;
						case XmlNodeType.Whitespace:
							continue;
						// At the closing IOData tag, this break leaves the switch and the break
						// that follows ends the read loop.
						case XmlNodeType.EndElement:
							break;
						default:
							SerializerHelper.UnexpectedNodeType(reader);
							continue;
					}
					break;
				}
			}
		}
	}
}
