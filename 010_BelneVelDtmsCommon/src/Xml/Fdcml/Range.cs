/*
 * Reads a "range" element describing a value range. It keeps format and unit attributes as raw
 * strings and delegates the minVal, maxVal, default and stepVal children to objects of matching
 * types. Each child object consumes its own element and leaves the reader on its end tag for this
 * loop to advance past. Children may appear in any order and are each optional. WriteXml throws.
 */
namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	using System;
	using System.Diagnostics;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.Serialization;

	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class Range : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		/// <summary>
		/// Stored verbatim. Nothing here interprets or checks the format text.
		/// </summary>
		public string Format { get; set; }

		public string Unit { get; set; }

		/// <summary>
		/// MinVal, MaxVal, Default and StepVal are each null unless the corresponding child element
		/// was present.
		/// </summary>
		public MinVal MinVal { get; set; }

		public MaxVal MaxVal { get; set; }

		/// <summary>
		/// Here default is a child element holding a value, unlike Enumeration and No, where
		/// default is a YesNo attribute.
		/// </summary>
		public Default Default { get; set; }

		public StepVal StepVal { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "range");

			Debug.Assert(reader != null, "reader");
			// Recorded while still on the element node; on an attribute node IsEmptyElement would
			// read false.
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			for (int i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);

				// Attribute names are compared in full, so a prefixed p:unit would not match unit
				// and falls to the default case.
				switch (string.Intern(reader.Name))
				{
					case "xmlns":
					{
						break;
					}
					case "format":
					{
						this.Format = reader.ReadContentAsString();
						break;
					}
					case "unit":
					{
						this.Unit = reader.ReadContentAsString();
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
							// Order is not enforced. For example, stepVal before minVal is
							// accepted, and a repeated child overwrites the earlier one.
							switch (reader.LocalName)
							{
								case "minVal":
								{
									this.MinVal = new MinVal();
									this.MinVal.ReadXml(reader);
									break;
								}
								case "maxVal":
								{
									this.MaxVal = new MaxVal();
									this.MaxVal.ReadXml(reader);
									break;
								}
								case "default":
								{
									this.Default = new Default();
									this.Default.ReadXml(reader);
									break;
								}
								case "stepVal":
								{
									this.StepVal = new StepVal();
									this.StepVal.ReadXml(reader);
									break;
								}
								default:
								{
									// Children outside the four known names are passed to
									// UnexpectedElement.
									SerializerHelper.UnexpectedElement(reader);
									break;
								}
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
						{
							// Text directly inside range, and any other unexpected node kind, is
							// reported here.
							SerializerHelper.UnexpectedNodeType(reader);
							break;
						}
					}
				}
			}
		}

		/// <inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}
	}
}
