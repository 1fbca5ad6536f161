namespace BelneVel.CoreUtil.IniParser
{
    /// <summary>
    /// The "[name]" line that starts a section.
    /// </summary>
    public class IniFileSectionStart : IniFileElement
    {
        public IniFileSectionStart(string line, string sectionName)
            : base(line)
        {
            this.SectionName = sectionName;
        }

        public string SectionName { get; }
    }
}
