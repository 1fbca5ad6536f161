namespace Landalia.MachineConfig.Tools.IniParser
{
    /// <summary>
    /// The "[name]" line that starts a section.
    /// </summary>
    public class IniFileSectionStart : IniFileElement
    {
        public IniFileSectionStart(string sectionName)
            : base("[" + sectionName + "]")
        {
            this.SectionName = sectionName;
        }

        public string SectionName { get; }
    }
}
