/*
 * Reads a communicationEntity element into an object graph, and writing is not supported. Six
 * attributes become string or enum properties, single list children become one object each, and
 * label, help and additionalItemList children are gathered into arrays. Child objects are created
 * fresh and read through their own ReadXml, which must leave the reader on their last node so this
 * loop's Read reaches the next sibling.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CommunicationEntity : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		public string UniqueId { get; set; }

		public string Protocol { get; set; }

		public YesNo Communicator { get; set; }

		public CommunicationEntityType CommunicationEntityType { get; set; }

		public string CommunicationProfile { get; set; }

		public YesNo Enabled { get; set; }

		public CfgItemList CfgItemList { get; set; }

		public LogicalConnectionPointList LogicalConnectionPointList { get; set; }

		public ProcessDataItemList ProcessDataItemList { get; set; }

		public MauUsageList MauUsageList { get; set; }

		public PictureList PictureList { get; set; }

		public ParameterItemList ParameterItemList { get; set; }

		public Label[] Labels { get; set; }

		public Help[] Helps { get; set; }

		public ToolList ToolList { get; set; }

		public AdditionalItemList[] AdditionalItemLists { get; set; }

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			var helpList = new List<Help>();
			var labelList = new List<Label>();
			var additionalItemList = new List<AdditionalItemList>();
			SerializerHelper.Expect(reader, XmlNodeType.Element, "communicationEntity");
			var isEmpty = reader.IsEmptyElement;
			// IsEmptyElement was saved first because it describes the element only while the
			// reader is on the element itself, not on one of its attributes.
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
					case "protocol":
						Protocol = reader.ReadContentAsString();
						break;
					case "communicator":
						Communicator = EnumHelper.ParseYesNo(reader.ReadContentAsString());
						break;
					case "communicationEntityType":
						// The communicationEntityType text is converted by EnumHelper, and any
						// unlisted attribute name that is not a namespace declaration goes to
						// SerializerHelper.UnexpectedAttribute.
						CommunicationEntityType = EnumHelper.ParseCommunicationEntityType(reader.ReadContentAsString());
						break;
					case "communicationProfile":
						CommunicationProfile = reader.ReadContentAsString();
						break;
					case "enabled":
						Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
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
								// For single-object children, a later element of the same name
								// overwrites the earlier one. If the element is absent, the
								// property stays null, unlike the array properties set after the
								// loop.
								case "cfgItemList":
									CfgItemList = new CfgItemList();
									CfgItemList.ReadXml(reader);
									break;
								case "logicalConnectionPointList":
									LogicalConnectionPointList = new LogicalConnectionPointList();
									LogicalConnectionPointList.ReadXml(reader);
									break;
								case "processDataItemList":
									ProcessDataItemList = new ProcessDataItemList();
									ProcessDataItemList.ReadXml(reader);
									break;
								// The match is case-sensitive, so only the exact spelling
								// MAUUsageList is accepted, and mauUsageList would fall to the
								// default branch.
								case "MAUUsageList":
									MauUsageList = new MauUsageList();
									MauUsageList.ReadXml(reader);
									break;
								case "pictureList":
									PictureList = new PictureList();
									PictureList.ReadXml(reader);
									break;
								case "parameterItemList":
									ParameterItemList = new ParameterItemList();
									ParameterItemList.ReadXml(reader);
									break;
								case "help":
									var help = new Help();
									help.ReadXml(reader);
									helpList.Add(help);
									break;
								case "label":
									var label0 = new Label();
									label0.ReadXml(reader);
									labelList.Add(label0);
									break;
								case "additionalItemList":
									var additionalItemList2 = new AdditionalItemList();
									additionalItemList2.ReadXml(reader);
									additionalItemList.Add(additionalItemList2);
									break;
								case "toolList":
									ToolList = new ToolList();
									ToolList.ReadXml(reader);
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

			// Arrays are assigned even for an empty element, so <communicationEntity/> gives
			// zero-length Helps, Labels and AdditionalItemLists while every list-object property
			// stays null.
			Helps = helpList.ToArray();
			Labels = labelList.ToArray();
			AdditionalItemLists = additionalItemList.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
