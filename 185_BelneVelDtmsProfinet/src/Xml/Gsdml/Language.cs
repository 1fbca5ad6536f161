/*
 * Reads a GSDML Language element, taking its xml:lang attribute and the Text children, each parsed
 * by Text.ReadXml and gathered into the Texts array.
 */
using System.Xml;
using System.Collections.Generic;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
// ReSharper disable PossibleNullReferenceException
// ReSharper disable AssignNullToNotNullAttribute
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable RedundantNameQualifier
// ReSharper disable UseNameofExpression
namespace BelneVel.Dtms.Profinet.Xml.Gsdml {
	// ReSharper restore RedundantNameQualifier

#pragma warning disable 1591
	// ReSharper disable InconsistentNaming

	public class Language : ILanguage, IXmlReadable {
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "Language", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			var empty = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; --i) {
				reader.MoveToAttribute(i);
				switch(reader.Name) {
				case "xmlns":
					continue;

				case "xml:lang":
					// Interned so that repeated language codes across a file share one string
					// instance.
					XmlLanguage = string.Intern(reader.ReadContentAsString());
					continue;

				default:
					if (reader.Prefix != "xmlns")
						SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			// Texts is always assigned, so a self-closing Language element yields a zero-length
			// array rather than null.
			var xTexts = new List<Text>();

			if (!empty) {
				while (reader.Read()) {
					var nodeType = reader.NodeType;
					// The first EndElement is taken as this element's end, so each Text.ReadXml
					// must leave the reader on its own element's end.
					if (nodeType == XmlNodeType.EndElement)
						break;
					switch(nodeType) {
					case XmlNodeType.Element:
						switch(reader.LocalName) {
						case "Text":
							var tmpText = new Text();
							tmpText.ReadXml(reader);
							xTexts.Add(tmpText);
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
			}
			var xTexts1 = xTexts.ToArray();
			Texts = xTexts1;
		}
	    
		public IText[]  Texts { get; set; }
		public string  XmlLanguage { get; set; }
	}

	// ReSharper restore InconsistentNaming
#pragma warning restore 1591
}
