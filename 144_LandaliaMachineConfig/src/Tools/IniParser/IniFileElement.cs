namespace Landalia.MachineConfig.Tools.IniParser
{
    /// <summary>
    /// One line of an INI file: comment and blank lines as such, section starts and values as the derived types.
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
