/*
 * Declares an editable INI document: header and footer text, sections reached by name through an
 * indexer, section queries and deletion, formatting with optional indentation preservation,
 * UnifySections, and saving to a path.
 */
using System.Collections.Generic;

namespace Landalia.MachineConfig.Tools.IniParser
{
    public interface IIniFile
    {
        string Foot { get; set; }
        string Header { get; set; }
        IniFileSection this[string sectionName] { get; }

        bool ContainsSection(string sectionName);

        void DeleteSection(string name);

        void Format(bool preserveIntendation);

        IEnumerable<IniFileElement> GetElementsOfSection(string sectionName);

        string[] GetSectionNames();

        void Save(string path);

        void UnifySections();
    }
}
