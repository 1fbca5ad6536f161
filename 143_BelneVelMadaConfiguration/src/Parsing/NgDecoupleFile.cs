/*
 * Builds a default NGDecouple document: a CoupleData root for the fixed path, a version element,
 * then one Check and one Data entry whose attributes are all zero. Each CreateDocument call builds
 * a new document.
 */
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class NgDecoupleFile : XmlMadaFile
	{
		public const string FilePath = "Config:\\User\\Common\\PersistPC\\NGDecouple.xml";

		public override XDocument CreateDocument()
		{
			// The literal path here is the same text as FilePath.
			XElement xElement = CreateRootElement("CoupleData", "Config:\\User\\Common\\PersistPC\\NGDecouple.xml", "CoupleData.xsd");
			xElement.Add(new VersionElement(string.Empty, "LANDALIA V8.3", "1").ToXElement());
			AddDefault(xElement);
			return new XDocument(xElement);
		}

		private void AddDefault(XElement rootElement)
		{
			// Check is added before Data, so it comes first in the document.
			XElement content = new XElement("Check", new XAttribute("CRC", 0), new XAttribute("Num", 0));
			rootElement.Add(content);
			XElement content2 = new XElement("Data", new XAttribute("DriveID", 0), new XAttribute("Motor", 0), new XAttribute("Num", 0), new XAttribute("PosAbs", 0), new XAttribute("PosEnc", 0), new XAttribute("State", 0), new XAttribute("Valid", 0));
			rootElement.Add(content2);
		}
	}
}
