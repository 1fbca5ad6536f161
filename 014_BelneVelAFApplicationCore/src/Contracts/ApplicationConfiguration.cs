/*
 * Declares event arguments that carry a source kop file path and a destination path. Also declares
 * the XML-serialized startup configuration section, which stores the last startup path.
 */
namespace BelneVel.AFApplicationCore.Contracts
{
    using Syritia.Components;
    using BelneVel.AFApplicationCore;
    using BelneVel.AFApplicationCore.ExtensionHandling;
    using BelneVel.AFApplicationCore.Reporting;
    using BelneVel.AFApplicationCore.SplashScreenHandling;
    using System.Xml.Serialization;
    public sealed class InstallOptionEventArgs : System.EventArgs
    {
        public InstallOptionEventArgs(string sourceKopFilePath, string destinationPath)
        {
            this.SourceKopFilePath = sourceKopFilePath;
            this.DestinationPath = destinationPath;
        }
        public string SourceKopFilePath { get; private set; }
        public string DestinationPath { get; private set; }
    }
    public class StartupConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// The section name is the class name itself, StartupConfiguration.
        /// </summary>
        [XmlIgnore]
        public static readonly string ConfigurationSectionName = nameof(StartupConfiguration);
        /// <summary>
        /// Serialized as an XML attribute named LastStartupPath.
        /// </summary>
        [XmlAttribute("LastStartupPath")]
        public string LastStartupPath { get; set; }
    }
}
