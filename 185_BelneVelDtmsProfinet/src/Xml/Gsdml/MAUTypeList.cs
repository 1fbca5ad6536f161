/*
 * Reads a MAUTypeList element, taking the ExtensionSupported attribute and a sequence of
 * MAUTypeItem children. Each child is parsed by MAUTypeItem.ReadXml and collected into the
 * MAUTypeItems array.
 */
using System.Linq;
using System.Xml;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
// ReSharper disable PossibleNullReferenceException
// ReSharper disable AssignNullToNotNullAttribute
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable RedundantNameQualifier
// ReSharper disable UseNameofExpression
namespace BelneVel.Dtms.Profinet.Xml.Gsdml {
	// ReSharper restore RedundantNameQualifier

#pragma warning disable 1591, 162, 219
	// ReSharper disable InconsistentNaming, ConditionIsAlwaysTrueOrFalse, JoinDeclarationAndInitializer

	[PublicAPI]
	public class MAUTypeList : IXmlReadable
	{
		/// <summary>
		/// Starts with a zero-length array so MAUTypeItems is never null, even when the element is
		/// empty or ReadXml is never called.
		/// </summary>
		public MAUTypeList()
		{
			MAUTypeItems = new MAUTypeItem[0];
		}

		public void ReadXml(XmlReader reader)
		{
			// Captured before the attribute loop, since IsEmptyElement reads false once the reader
			// is on an attribute.
			var empty = reader.IsEmptyElement;
			for (var i = 0; i < reader.AttributeCount; ++i)
			{
				SerializerHelper.Expect(reader, XmlNodeType.Element, "MAUTypeList", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xmlns":
						continue;

					case "ExtensionSupported":
						ExtensionSupported = reader.ReadContentAsBoolean();
						ExtensionSupportedSpecified = true;
						continue;

					default:
						SerializerHelper.UnexpectedAttribute(reader);
						break;
				}
			}

			if (!empty)
			{
				// Items are buffered in a list and copied to an array once the end tag is reached.
				var tmpMAUTypeItems = new List<MAUTypeItem>();

				while (reader.Read())
				{
					var nodeType = reader.NodeType;
					// Each MAUTypeItem.ReadXml must leave the reader on that child's end, because
					// the first EndElement seen here ends the list.
					if (nodeType == XmlNodeType.EndElement)
						break;
					switch (nodeType)
					{
						case XmlNodeType.Element:
							switch (reader.LocalName)
							{
								case "MAUTypeItem":
									var tmpMAUTypeItem = new MAUTypeItem();
									tmpMAUTypeItem.ReadXml(reader);
									tmpMAUTypeItems.Add(tmpMAUTypeItem);
									break;

								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}
							break;
						case XmlNodeType.Comment:
						case XmlNodeType.Whitespace:
							break;
						default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}
				// Only reached for a non-empty element; a self-closing MAUTypeList keeps the array
				// set in the constructor.
				MAUTypeItems = tmpMAUTypeItems.ToArray();
			}
		}

		[PublicAPI]
		[SupportedVersion(GSDML.V2_32)]
		[Conditional]
		public bool ExtensionSupported { get; private set; }

		[PublicAPI]
		public bool ExtensionSupportedSpecified { get; private set; }

		[PublicAPI]
		public MAUTypeItem[] MAUTypeItems { get; private set; }
	}

	// ReSharper restore InconsistentNaming, ConditionIsAlwaysTrueOrFalse, JoinDeclarationAndInitializer
#pragma warning restore 1591, 162, 219
}
