/*
 * Lookup of INI sections by name and saving to a path.
 */
namespace BelneVel.CoreUtil.IniParser
{
    public interface IIniFile
    {
        IniFileSection this[string sectionName] { get; }

        void Save(string path);
    }
}
