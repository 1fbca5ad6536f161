/*
 * Configuration entry for an inline form command, mapped to XML through the XmlSerializer
 * attributes and read from the section named by SectionName. Nested InlineFormCommand elements
 * fill ChildCommands, so entries form a tree. The constructor defaults Actions to NewOrChange.
 * Setting ActionsString, as the Actions XML attribute does, replaces that default and sets
 * ActionExplicitlyConfigured.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.Technology
{
    [XmlRoot("InlineFormCommand")]
    [DebuggerDisplay("{DisplayName}, Provider={Provider}, Children={ChildCommands?.Length}")]
    public class InlineFormCommand : SyritiaComponentConfigurationListItem
    {
        public static readonly string SectionName = "BelneVel.InlineFormCommands";

        private string actionsString;

        public InlineFormCommand()
        {
            Actions = InlineFormActions.NewOrChange;
        }

        [XmlAttribute]
        public string Command { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        public string Provider { get; set; }

        [XmlAttribute]
        public int MergeOrder { get; set; }

        [XmlAttribute]
        public string Variant { get; set; }

        [XmlAttribute]
        public string OptionPackageName { get; set; }

        [XmlAttribute("Actions")]
        public string ActionsString
        {
            get => actionsString;
            set
            {
                actionsString = value;
                // The string is parsed on every set, so an unknown flag name makes this setter
                // throw.
                Actions = ParseFlags(value);
                ActionExplicitlyConfigured = true;
            }
        }

        private static InlineFormActions ParseFlags(string value)
        {
            // '|' becomes ',' so that "A|B" reads as "A,B", the comma syntax Enum.Parse uses for
            // combined flags; matching ignores case.
            value = value.Replace('|', ',');
            return (InlineFormActions)InlineFormActions.Parse(typeof(InlineFormActions), value, true);
        }

        [XmlIgnore]
        public bool ActionExplicitlyConfigured { get; internal set; }

        public InlineFormActions Actions { get; set; }

        [XmlElement("InlineFormCommand")]
        public InlineFormCommand[] ChildCommands { get; set; }
    }
}
