using System.Xml.Serialization;

namespace Syritia.Components
{
    /// <summary>
    /// The section "Syritia.SyritiaComponentFramework.StartupUILanguage": the culture name the user interface starts with.
    /// </summary>
    [XmlRoot("StartupUILanguage")]
    public class StartupUILanguageConfiguration : SyritiaComponentConfiguration
    {
        [XmlAttribute]
        public string LanguageName { get; set; }
    }
}
