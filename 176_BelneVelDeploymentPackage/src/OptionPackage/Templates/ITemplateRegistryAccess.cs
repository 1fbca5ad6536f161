/*
 * Contract for creating and deleting template entries, template list entries and entries that
 * disable templates for a user level, each given as name/value pairs, and for checking whether a
 * template key is the default.
 */
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage.Templates
{
    public interface ITemplateRegistryAccess
    {
        void CreateDisabledForUserLevelEntry(string disabledForUserLevelKey, IEnumerable<KeyValuePair<string, object>> values);

        void CreateTemplateEntry(string templateKey, IEnumerable<KeyValuePair<string, object>> values);

        void CreateTemplateListEntries(IEnumerable<string> templateListKeys, KeyValuePair<string, object> templateListValue);

        void DeleteTemplateEntry(string templateKey);

        void DeleteTemplateListEntries(KeyValuePair<string, object> templateListValue, string templateListRegistryKey);

        bool IsDefault(string templateKey);
    }
}
