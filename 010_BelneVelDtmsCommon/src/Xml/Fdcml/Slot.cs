/*
 * Reads one "slot" element into a Slot. Its uniqueID, enabled and number attributes are read
 * first, then any mix of label, help, slotItem and file children plus an optional uses block.
 * Repeatable children are parsed one by one into fresh objects, each of which consumes its own
 * element, and they are collected in lists that become arrays after the loop. The single uses
 * child is stored directly. SlotList creates Slot objects for each slot element it meets, and
 * WriteXml throws.
 */
namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.Serialization;

	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class Slot : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		/// <summary>
		/// Taken from the uniqueID attribute, spelled with a capital ID. It stays null when the
		/// attribute is missing.
		/// </summary>
		public string UniqueId { get; set; }

		public YesNo Enabled { get; set; }

		/// <summary>
		/// Kept as the attribute's raw text. It is not parsed as a number.
		/// </summary>
		public string Number { get; set; }

		public Label[] Labels { get; set; }

		public Help[] Helps { get; set; }

		/// <summary>
		/// Each entry comes from one slotItem child, in document order.
		/// </summary>
		public SlotItem[] SlotItems { get; set; }

		/// <summary>
		/// Null unless a uses child was read. A repeated uses element overwrites the earlier one.
		/// </summary>
		public Uses Uses { get; set; }

		public File[] Files { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			// Four buffers, one per repeatable child kind, copied into the array properties once
			// the element's end tag is reached.
			List<Label> labels = new List<Label>();
			List<Help> helps = new List<Help>();
			List<SlotItem> slotItems = new List<SlotItem>();
			List<File> files = new List<File>();

			SerializerHelper.Expect(reader, XmlNodeType.Element, "slot");

			Debug.Assert(reader != null, "reader");
			// Read before the attribute loop, because the reader then sits on attributes, where
			// IsEmptyElement is false.
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			for (int i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);

				switch (string.Intern(reader.Name))
				{
					case "xmlns":
					{
						break;
					}
					case "enabled":
					{
						// Parsed through EnumHelper.ParseYesNo. Without the attribute, Enabled
						// keeps the YesNo type's default value.
						this.Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
						break;
					}
					case "number":
					{
						this.Number = reader.ReadContentAsString();
						break;
					}
					case "uniqueID":
					{
						this.UniqueId = reader.ReadContentAsString();
						break;
					}
					default:
					{
						if ((reader.Prefix == "xmlns") == false)
						{
							SerializerHelper.UnexpectedAttribute(reader);
						}
						break;
					}
				}
			}

			// READ ELEMENTS ***********************************
			if ((empty == false))
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}

					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
						{
							// Case-sensitive match on local name. For example, "slotitem" in lower
							// case would be reported as unexpected.
							switch (reader.LocalName)
							{
								case "label":
								{
									Label label = new Label();
									label.ReadXml(reader);
									labels.Add(label);
									break;
								}
								case "help":
								{
									Help help = new Help();
									help.ReadXml(reader);
									helps.Add(help);
									break;
								}
								case "slotItem":
								{
									SlotItem slotItem = new SlotItem();
									slotItem.ReadXml(reader);
									slotItems.Add(slotItem);
									break;
								}
								case "file":
								{
									// The File type here is this namespace's File element class,
									// as its ReadXml call shows.
									File file = new File();
									file.ReadXml(reader);
									files.Add(file);
									break;
								}
								case "uses":
								{
									this.Uses = new Uses();
									this.Uses.ReadXml(reader);
									break;
								}
								default:
									SerializerHelper.UnexpectedElement(reader); break;
							}
							break;
						}
						case XmlNodeType.Comment:
						{
							break;
						}
						case XmlNodeType.Whitespace:
						{
							break;
						}
						default:
							SerializerHelper.UnexpectedNodeType(reader); break;
					}
				}
			}
			// Done after the loop, so a slot with no children, such as <slot number="1"/>, ends
			// with four zero-length arrays and a null Uses.
			this.Labels = labels.ToArray();
			this.Helps = helps.ToArray();
			this.SlotItems = slotItems.ToArray();
			this.Files = files.ToArray();
		}

		/// <inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}
	}
}
