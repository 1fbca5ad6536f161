/*
 * Configuration section read under SectionName, whose XML attribute SupportedDocumentTypes holds
 * the space-separated list of extensions that DocumentFactoryConfiguration splits.
 */
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.EditorsAdapter.Common.Documents
{
    public class DocumentFactoryConfigurationSection : SyritiaComponentConfiguration
    {
        public const string SectionName = "BelneVel.EditorsAdapter.DocumentFactory";

        [XmlAttribute]
        public string SupportedDocumentTypes { get; set; }
    }
}
