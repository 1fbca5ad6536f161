namespace BelneVel.CoreUtil.IniParser
{
    /// <summary>
    /// One line of an INI file: a comment or blank line as such, a section start or a value as the
    /// derived types.
    /// </summary>
    public class IniFileElement
    {
        public IniFileElement(string line)
        {
            this.Line = line;
        }

        public string Line { get; protected set; }
    }
}
