/*
 * Describes one list item of XML configuration, the DiagnosisGRPCPort element, carrying a Port
 * number and a Type string; SectionName holds the configuration section key.
 */
namespace BelneVel.Diagnostics
{
    using System.Xml.Serialization;

    using Syritia.Components;

    [XmlRoot("DiagnosisGRPCPort")]
    public class EtherCatDiagnosisConfiguration : SyritiaComponentConfigurationListItem
    {
        public static readonly string SectionName = "BelneVel.EtherCatDiagnosis.Ports";

        [XmlAttribute("Port")]
        public int Port { get; set; }
        [XmlAttribute("Type")]
        public string Type { get; set; }
    }
}
