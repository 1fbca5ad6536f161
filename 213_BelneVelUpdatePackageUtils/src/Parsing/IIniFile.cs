/*
 * Contract for an INI document: header and footer text, indexed section access, checking, deleting
 * and listing sections, enumerating a section's elements, formatting, UnifySections and saving to
 * a path.
 */
using System.Collections.Generic;

namespace BelneVel.Update.PackageUtils.Parsing
{
    public interface IIniFile
    {
        string Footer { get; set; }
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
