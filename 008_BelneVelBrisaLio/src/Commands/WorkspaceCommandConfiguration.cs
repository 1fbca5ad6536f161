/*
 * One configuration entry mapping a workspace name to a command name, both read from XML
 * attributes.
 */
using Syritia.Components;
using System.Xml.Serialization;

namespace BelneVel.BrisaLio.Commands
{
    [XmlRoot("WorkspaceSaveCommand")]
    public class WorkspaceCommandConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute("WorkspaceName")]
        public string WorkspaceName { get; set; }

        [XmlAttribute("Command")]
        public string Command { get; set; }
    }
}
