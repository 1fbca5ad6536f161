/*
 * Reads a localDataItem element, which may nest further localDataItem elements to any depth, into
 * properties and arrays, and writing is not supported. Attributes give identity, access, signal
 * type, direction and enablement. Child elements give labels, helps, specific properties, nested
 * items, an accessPath text value and a datatype object.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class LocalDataItem : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		public string UniqueId { get; set; }

		public Access Access { get; set; }

		public SignalType SignalType { get; set; }

		public string LocalDataItemType { get; set; }

		public YesNo Enabled { get; set; }

		public Label[] Labels { get; set; }

		public Help[] Helps { get; set; }

		public SpecificProperty[] SpecificProperties { get; set; }

		public string AccessPath { get; set; }

		public DataType DataType { get; set; }

		public LocalDataItem[] LocalDataItems { get; set; }

		public ProcessDataItemDirection Direction { get; set; }

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			var labelList = new List<Label>();
			var helpList = new List<Help>();
			var specificPropertyList = new List<SpecificProperty>();
			var localDataItemList = new List<LocalDataItem>();
			SerializerHelper.Expect(reader, XmlNodeType.Element, "localDataItem");
			var isEmpty = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name))
				{
					case "xmlns":
						break;
					case "uniqueID":
						UniqueId = reader.ReadContentAsString();
						break;
					case "access":
						// Access, SignalType and Direction are converted by EnumHelper and keep
						// their default values when the attribute is missing.
						Access = EnumHelper.ParseAccess(reader.ReadContentAsString());
						break;
					case "signalType":
						SignalType = EnumHelper.ParseSignalType(reader.ReadContentAsString());
						break;
					case "localDataItemType":
						LocalDataItemType = reader.ReadContentAsString();
						break;
					case "enabled":
						Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
						break;
					case "direction":
						Direction = EnumHelper.ParseProcessDataItemDirection(reader.ReadContentAsString());
						break;
					default:
						if (reader.Prefix != "xmlns")
							SerializerHelper.UnexpectedAttribute(reader);
						break;
				}
			}

			if (!isEmpty)
				while (reader.Read())
				{
					var nodeType = reader.NodeType;
					if (nodeType == XmlNodeType.EndElement)
						break;
					switch (nodeType)
					{
						case XmlNodeType.Element:
							switch (reader.LocalName)
							{
								case "label":
									var label = new Label();
									label.ReadXml(reader);
									labelList.Add(label);
									break;
								case "help":
									var help = new Help();
									help.ReadXml(reader);
									helpList.Add(help);
									break;
								case "specificProperty":
									var property = new SpecificProperty();
									property.ReadXml(reader);
									specificPropertyList.Add(property);
									break;
								case "localDataItem":
									var localDataItem = new LocalDataItem();
									localDataItem.ReadXml(reader);
									localDataItemList.Add(localDataItem);
									break;
								case "accessPath":
									// ReadString collects the element's text and leaves the reader
									// at the end of accessPath, so the loop's next Read continues
									// with the following sibling. AccessPath stays null if the
									// element is absent.
									AccessPath = reader.ReadString();
									break;
								// The element name is all lower case, datatype, and is matched
								// exactly.
								case "datatype":
									DataType = new DataType();
									DataType.ReadXml(reader);
									break;
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}
							break;
						case XmlNodeType.Comment:
							break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}

			// Each array is replaced on every call and is empty when no child of that kind was
			// found. DataType and AccessPath are set only when their element occurs.
			Labels = labelList.ToArray();
			Helps = helpList.ToArray();
			LocalDataItems = localDataItemList.ToArray();
			SpecificProperties = specificPropertyList.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
