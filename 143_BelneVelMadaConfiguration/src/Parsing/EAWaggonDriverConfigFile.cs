/*
 * An XML configuration file whose document is built once in the constructor, with an
 * EAWaggonDriverConfig root. CreateDocument returns that same document on every call.
 */
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class EAWaggonDriverConfigFile : XmlMadaFile
	{
		public EAWaggonDriverConfigFile(string aboluteFileName)
		{
			base.Document = new XDocument();
			XElement rootElement = CreateRootElement("EAWaggonDriverConfig", aboluteFileName, "EAWaggonDriverConfig.xsd");
			base.Document.Add(rootElement);
		}

		public override XDocument CreateDocument()
		{
			return base.Document;
		}
	}
}
