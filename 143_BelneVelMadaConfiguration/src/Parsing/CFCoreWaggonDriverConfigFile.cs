/*
 * An XML configuration file whose document is built once in the constructor, with a
 * WaggonDriverConfig root. CreateDocument returns that same document on every call.
 */
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class CFCoreWaggonDriverConfigFile : XmlMadaFile
	{
		public CFCoreWaggonDriverConfigFile(string absoluteFileName)
		{
			base.Document = new XDocument();
			XElement rootElement = CreateRootElement("WaggonDriverConfig", absoluteFileName, "WaggonDriverConfig.xsd");
			base.Document.Add(rootElement);
		}

		public override XDocument CreateDocument()
		{
			return base.Document;
		}
	}
}
