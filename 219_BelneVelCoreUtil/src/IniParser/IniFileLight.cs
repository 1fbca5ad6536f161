namespace BelneVel.CoreUtil.IniParser
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The sections of an INI file as plain dictionaries: section name (with regard to case) to
    /// its keys and values.
    /// </summary>
    public class IniFileLight
    {
        public IniFileLight(string path)
        {
            var file = IniFile.FromFile(path);
            this.Sections = new Dictionary<string, Dictionary<string, string>>();
            foreach (var name in file.GetSectionNames())
            {
                var section = file[name];
                this.Sections[name] = section.GetKeys().Distinct().ToDictionary(k => k, k => section[k]);
            }
        }

        public Dictionary<string, Dictionary<string, string>> Sections { get; }
    }
}
