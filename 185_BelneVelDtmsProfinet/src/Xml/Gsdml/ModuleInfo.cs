/*
 * Reads a GSDML ModuleInfo element, taking two category reference attributes and a set of named
 * child elements. Each child is built as its own object and filled by its own ReadXml. After the
 * children it requires Name and InfoText through ExpectIf. ToString joins the order number and the
 * hardware and software releases into one space-separated string.
 */
using System.Linq;
using System.Xml;
using System.Text;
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

	public class ModuleInfo : IXmlReadable, IModuleInfo {
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ModuleInfo", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			var empty = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; --i) {
				reader.MoveToAttribute(i);
				switch(reader.Name) {
				case "xmlns":
					continue;

				case "CategoryRef":
					// Interned so equal reference ids across the file share one string instance.
					CategoryRef = string.Intern(reader.ReadContentAsString());
					continue;

				case "SubCategory1Ref":
					SubCategory1Ref = string.Intern(reader.ReadContentAsString());
					continue;

				default:
					if (reader.Prefix != "xmlns")
						SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}

			if (!empty) {
				while (reader.Read()) {
					var nodeType = reader.NodeType;
					if (nodeType == XmlNodeType.EndElement)
						break;
					switch(nodeType) {
					case XmlNodeType.Element:
						switch(reader.LocalName) {
						// A repeated child replaces the earlier one, and each ReadXml must leave
						// the reader on that child's end, since the first EndElement ends this
						// loop.
						case "Name":
							Name = new Name();
							Name.ReadXml(reader);
							break;
						case "InfoText":
							InfoText = new InfoText();
							InfoText.ReadXml(reader);
							break;
						case "Family":
							Family = new Family();
							Family.ReadXml(reader);
							break;
						case "VendorName":
							VendorName = new VendorName();
							VendorName.ReadXml(reader);
							break;
						case "OrderNumber":
							OrderNumber = new OrderNumber();
							OrderNumber.ReadXml(reader);
							break;
						case "HardwareRelease":
							HardwareRelease = new HardwareRelease();
							HardwareRelease.ReadXml(reader);
							break;
						case "SoftwareRelease":
							SoftwareRelease = new SoftwareRelease();
							SoftwareRelease.ReadXml(reader);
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
			// Runs after all content is read, so Name or InfoText may appear anywhere among the
			// children; it also runs for a self-closing element, where on a fresh object both are
			// still null.
			SerializerHelper.ExpectIf(reader, Name == null, XmlNodeType.Element, "Name", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			SerializerHelper.ExpectIf(reader, InfoText == null, XmlNodeType.Element, "InfoText", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
		}

		/// <summary>
		/// Null parts are skipped; for example, OrderNumber "A1", no HardwareRelease and
		/// SoftwareRelease "V2" give "A1 V2".
		/// </summary>
		public override string ToString()
		{
			var result = new StringBuilder();
			Append(result, OrderNumber);
			Append(result, HardwareRelease);
			Append(result, SoftwareRelease);
			var s = result.ToString();
			return s;
		}

		/// <summary>
		/// The separator is added only when the builder already holds text, so the result never
		/// starts with a space.
		/// </summary>
		private static void Append(StringBuilder result, IStringValue data)
		{
			if (data == null) return;
			var hardwareRelease = data.Value;
			if (result.Length > 0)
				result.Append(' ');
			result.Append(hardwareRelease);
		}

		// ReSharper restore PartialMethodWithSinglePart
	    
		public string  CategoryRef { get; set; }
		public Family  Family { get; set; }
		public IStringValue  HardwareRelease { get; set; }
		public ITextReference InfoText { get; set; }
		public ITextReference Name { get; set; }
		public IStringValue  OrderNumber { get; set; }
		public IStringValue  SoftwareRelease { get; set; }
		public string  SubCategory1Ref { get; set; }
		public IStringValue  VendorName { get; set; }
	}

	// ReSharper restore InconsistentNaming
#pragma warning restore 1591
}
