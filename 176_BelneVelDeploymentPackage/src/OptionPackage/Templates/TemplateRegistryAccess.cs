/*
 * Implements the registry side of template registration against the local machine hive. It creates
 * or opens keys, writes and clears values, removes template keys and list values, and decides
 * whether a template key points at a shipped template. Keys are opened writable, or created when
 * absent, through one helper. Every value write goes through SetValue so integers become DWORDs.
 * Writes and deletions are reported to the package installation log.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using BelneVel.DeploymentPackage.Installer.Implementation;

namespace BelneVel.DeploymentPackage.OptionPackage.Templates
{
    /// <summary>
    /// Provides functionality to access registry key values.
    /// </summary>
    public class TemplateRegistryAccess : ITemplateRegistryAccess
    {
        public void CreateDisabledForUserLevelEntry(string disabledForUserLevelKey, IEnumerable<KeyValuePair<string, object>> values)
        {
            // Removing every existing value first makes the key hold exactly the given set.
            using (var disabledForUserLevelSubKey = OpenOrCreateSubKey(disabledForUserLevelKey))
            {
                foreach (var valueName in disabledForUserLevelSubKey.GetValueNames())
                {
                    disabledForUserLevelSubKey.DeleteValue(valueName);
                }
                foreach (var value in values)
                {
                    SetValue(disabledForUserLevelSubKey, value.Key, value.Value);
                }
            }
        }

        /// <summary>
        /// Existing values outside the set are left untouched; values are written in enumeration
        /// order, so an exception from a lazy sequence stops midway with earlier values already
        /// stored.
        /// </summary>
        public void CreateTemplateEntry(string templateKey, IEnumerable<KeyValuePair<string, object>> values)
        {
            using (var templateSubKey = OpenOrCreateSubKey(templateKey))
            {
                foreach (var value in values)
                {
                    SetValue(templateSubKey, value.Key, value.Value);
                }
            }
        }

        public void CreateTemplateListEntries(IEnumerable<string> templateListKeys, KeyValuePair<string, object> templateListValue)
        {
            foreach (var key in templateListKeys)
            {
                using (var templateListSubKey = OpenOrCreateSubKey(key))
                {
                    SetValue(templateListSubKey, templateListValue.Key, templateListValue.Value);
                }
            }
        }

        public void DeleteTemplateEntry(string templateKey)
        {
            // The read-only open only tests existence; the key and all its subkeys are then
            // removed through the hive root. A missing key is ignored.
            using (var templateKeyForDeletion = Registry.LocalMachine.OpenSubKey(templateKey))
            {
                if (templateKeyForDeletion != null)
                {
                    //You cannot write to or delete subkeys and values on a key that was opened for read-only access.
                    Registry.LocalMachine.DeleteSubKeyTree(templateKey);
                    PackageInstallationLogger.WriteInfo("Deleted Registry key '{0}'", 0, templateKey);
                }
            }
        }

        /// <summary>
        /// Walks the direct subkeys of the list root, creating the root if absent. It deletes the
        /// template's value wherever a value of that name exists, compared without case. Deeper
        /// subkeys are not visited.
        /// </summary>
        public void DeleteTemplateListEntries(KeyValuePair<string, object> templateListValue, string templateListRegistryKey)
        {
            using (var templateListSubKeyAny = OpenOrCreateSubKey(templateListRegistryKey))
            {
                foreach (var subKeyName in templateListSubKeyAny.GetSubKeyNames())
                {
                    using (var templateListSubKeyDeleteValue = OpenOrCreateSubKey(string.Format("{0}{1}", templateListRegistryKey, subKeyName)))
                    {
                        if (templateListSubKeyDeleteValue.GetValueNames().Any(name => name.Equals(templateListValue.Key, System.StringComparison.InvariantCultureIgnoreCase)))
                        {
                            templateListSubKeyDeleteValue.DeleteValue(templateListValue.Key);
                            PackageInstallationLogger.WriteInfo("Deleted Registry key '{0}'", 0, templateListValue.Key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A missing key or missing default value means not default; otherwise the default value
        /// must begin, ignoring case, with the variable-based template folder or the literal drive
        /// path.
        /// </summary>
        public bool IsDefault(string templateKey)
        {
            using (var templateRegistryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(templateKey, false))
            {
                if (templateRegistryKey == null)
                {
                    return false;
                }
                var value = templateRegistryKey.GetValue(null);
                if (value == null)
                {
                    return false;
                }
                if (((string)value).StartsWith(@"%InstallationDir%\Roboter\Template", System.StringComparison.InvariantCultureIgnoreCase)
                    || ((string)value).StartsWith(@"c:\krc\roboter\template", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private static RegistryKey OpenOrCreateSubKey(string templateKey)
        {
            // Opened writable so callers can set or delete values; CreateSubKey also creates any
            // missing parent keys.
            return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(templateKey, true) ?? Microsoft.Win32.Registry.LocalMachine.CreateSubKey(templateKey);
        }

        private static void SetValue(RegistryKey rk, string name, object value)
        {
            // Boxed int values are stored as DWORD; anything else uses the kind the registry API
            // infers from the value's type, such as String for text.
            if (value is int)
            {
                rk.SetValue(name, value, RegistryValueKind.DWord);
            }
            else
            {
                rk.SetValue(name, value);
            }
            PackageInstallationLogger.WriteInfo("Created value '{0}' in Registry key '{1}'", 0, name, value);
        }
    }
}
