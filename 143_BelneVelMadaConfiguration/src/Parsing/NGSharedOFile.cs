/*
 * An XML configuration file that uses a document supplied by the caller and returns that same
 * instance from CreateDocument.
 */
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class NGSharedOFile : XmlMadaFile
	{
		public NGSharedOFile(XDocument injectedDocument)
		{
			base.Document = injectedDocument;
		}

		public override XDocument CreateDocument()
		{
			return base.Document;
		}
	}
}
