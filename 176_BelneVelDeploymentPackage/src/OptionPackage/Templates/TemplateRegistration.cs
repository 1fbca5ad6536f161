/*
 * Turns a template's metadata into registry key paths and value sets under the local machine hive
 * and hands them to an ITemplateRegistryAccess, which does the reads and writes. Registering
 * writes the template's own entry, then its disabled-user-level entry, then its template-list
 * entries; unregistering removes the template entry and its list entries. A template whose stored
 * default value already points into the shipped template folder counts as default: its path value
 * is not rewritten and its entries are not removed. Each public method builds a
 * TemplateRegistryAccess when none is passed, which lets callers substitute another
 * implementation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Contracts.DeviceInfo.Templates;
using BelneVel.DeploymentPackage.Logging;

namespace BelneVel.DeploymentPackage.OptionPackage.Templates
{
    /// <summary>
    /// Class that provides registry methods for the template installation.
    /// </summary>
    internal static class TemplateRegistration
    {
        #region Constants

        /// <summary>
        /// {0} is filled with the template name by GetDisabledForUserLevelKey.
        /// </summary>
        private const string DisabledForUserLevelKey =
            @"SOFTWARE\BelneVel GmbH\LANDALIA BOF\OCX Control's\FileHandler\Template\{0}\DisabledUserLevel";

        /// <summary>
        /// Ends with a separator so a subkey name can be appended directly; also the root searched
        /// when list entries are deleted.
        /// </summary>
        private const string TemplateListRegistryKey =
            @"SOFTWARE\BelneVel GmbH\LANDALIA BOF\OCX Control's\FileHandler\TemplateList\";

        private const string TemplateRegistryKey =
            @"SOFTWARE\BelneVel GmbH\LANDALIA BOF\OCX Control's\FileHandler\Template\";

        #endregion // Constants

        #region Fields

        private static readonly Regex ReplacePathWithInstallationDirRegex;

        #endregion //Fields

        #region Constructor

        static TemplateRegistration()
        {
            // Matches a path that starts with an uppercase drive letter, a colon and \Krc,
            // compared with case; group 1 captures that prefix. Example: "D:\Krc\Roboter\Template"
            // gives group "D:\Krc".
            ReplacePathWithInstallationDirRegex = new Regex(@"^([A-Z]:\\Krc).*$");
        }

        #endregion // Constructor

        #region Methods

        /// <summary>
        /// Registers the template in the registry.
        /// </summary>
        /// <param name="template">The template data.</param>
        /// <param name="logger">The logger instance.</param>
        /// <param name="registryAccess">Access object to the registry.</param>
        public static void RegisterTemplate(TemplateInstallationMetadata template, IOptionInstallationLogger logger, ITemplateRegistryAccess registryAccess = null)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            var templateRegistryAccess = registryAccess ?? new TemplateRegistryAccess();
            logger.Log(LoggingCategory.Info, "Register template '{0}'", template.Template.Name);

            // The template entry comes first; its default check runs before any value is written,
            // so it sees what the registry held before this registration.
            CreateTemplateEntry(template, templateRegistryAccess);
            CreateDisabledForUserLevelEntry(template, templateRegistryAccess);
            CreateTemplateListEntries(template, templateRegistryAccess);
        }

        /// <summary>
        /// Unregisters the template from the registry.
        /// </summary>
        /// <param name="template">The template data.</param>
        /// <param name="logger">The logger instance.</param>
        /// <param name="registryAccess">Access object to the registry.</param>
        public static void UnregisterTemplate(TemplateInstallationMetadata template, IOptionInstallationLogger logger, ITemplateRegistryAccess registryAccess = null)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            var templateRegistryAccess = registryAccess ?? new TemplateRegistryAccess();
            logger.Log(LoggingCategory.Info, "Unregister template '{0}'", template.Template.Name);

            // Both deletions are skipped for a default template, so unregistering leaves shipped
            // templates in place.
            DeleteTemplateEntry(template, templateRegistryAccess);
            DeleteTemplateListEntries(template, templateRegistryAccess);
        }

        /// <summary>
        /// Each user marked not enabled becomes a value named after the user holding the integer 1,
        /// stored as a DWORD; enabled users produce nothing.
        /// </summary>
        internal static IEnumerable<KeyValuePair<string, object>> GetDisabledUserLevelValues(IEnumerable<DefinedForUser> definedForUsers)
        {
            return
                definedForUsers.Where(user => !user.IsEnabled).Select(
                    user => new KeyValuePair<string, object>(user.Name, 1));
        }

        /// <summary>
        /// Backslashes become forward slashes so a whole directory path stays one subkey name.
        /// Example: "Programs\Sub" yields the list key followed by "Programs/Sub".
        /// </summary>
        internal static IEnumerable<string> GetTempalteListRegistryKeys(IEnumerable<string> enabledForDirectories)
        {
            return
                enabledForDirectories.Select(
                    directory => string.Format("{0}{1}", TemplateListRegistryKey, directory.Replace(@"\", "/")));
        }

        internal static string GetTemplateKey(string templateName)
        {
            return string.Format("{0}{1}", TemplateRegistryKey, templateName);
        }

        /// <summary>
        /// Lazy iterator: the default check and the missing-directory exception run only when
        /// CreateTemplateEntry enumerates the result, after the key is opened or created. A
        /// non-default template gets the key's default value (empty name) set to directory\FileKey.
        /// Example: "C:\Krc\Roboter\Template" with key "a.src" becomes
        /// "%InstallationDir%\Roboter\Template\a.src". EditMask, Comment and FastCreate are always
        /// written.
        /// </summary>
        internal static IEnumerable<KeyValuePair<string, object>> GetTemplateValues(TemplateInstallationMetadata template, ITemplateRegistryAccess templateRegistryAccess)
        {
            if (!IsDefault(template.Template, templateRegistryAccess))
            {
                if (template.TemplatesDirectory == null)
                {
                    throw new InvalidOperationException("Templates directory is not set.");
                }
                var directory = template.TemplatesDirectory;
                var match = ReplacePathWithInstallationDirRegex.Match(template.TemplatesDirectory);
                if (match.Success)
                {
                    directory = directory.Replace(match.Groups[1].Value, "%InstallationDir%");
                }
                yield return
                    new KeyValuePair<string, object>(string.Empty, string.Format("{0}\\{1}", directory, template.FileKey));
            }
            yield return new KeyValuePair<string, object>("EditMask", template.Template.EditMask);
            yield return new KeyValuePair<string, object>("Comment", template.Template.Comment);
            yield return new KeyValuePair<string, object>("FastCreate", 1);
        }

        /// <summary>
        /// Default means the template key's default value starts with one of the shipped template
        /// folders, as decided by the access implementation.
        /// </summary>
        internal static bool IsDefault(Template template, ITemplateRegistryAccess registryAccess = null)
        {
            var templateKey = GetTemplateKey(template.Name);
            return (registryAccess ?? new TemplateRegistryAccess()).IsDefault(templateKey);
        }

        private static string GetDisabledForUserLevelKey(string templateName)
        {
            return string.Format(DisabledForUserLevelKey, templateName);
        }

        /// <summary>
        /// The list value is named after the template and holds 1.
        /// </summary>
        private static KeyValuePair<string, object> GetTemplateListValue(string templateName)
        {
            return new KeyValuePair<string, object>(templateName, 1);
        }

        /// <summary>
        /// The access implementation clears the key's existing values before writing these, so
        /// users enabled since the last registration lose their entry.
        /// </summary>
        private static void CreateDisabledForUserLevelEntry(TemplateInstallationMetadata template, ITemplateRegistryAccess templateRegistryAccess)
        {
            var disabledForUserLevelKey = GetDisabledForUserLevelKey(template.Template.Name);
            var valuesCollection = GetDisabledUserLevelValues(template.Template.DefinedForUsers);
            templateRegistryAccess.CreateDisabledForUserLevelEntry(disabledForUserLevelKey, valuesCollection);
        }

        private static void CreateTemplateEntry(TemplateInstallationMetadata template, ITemplateRegistryAccess templateRegistryAccess)
        {
            var templateKey = GetTemplateKey(template.Template.Name);
            var templateValues = GetTemplateValues(template, templateRegistryAccess);
            templateRegistryAccess.CreateTemplateEntry(templateKey, templateValues);
        }

        /// <summary>
        /// This template's value is first removed from every directory subkey, so directories no
        /// longer listed in EnabledForDirectories stop offering it. It is then written under each
        /// enabled directory.
        /// </summary>
        private static void CreateTemplateListEntries(TemplateInstallationMetadata template, ITemplateRegistryAccess templateRegistryAccess)
        {
            var templateListValue = GetTemplateListValue(template.Template.Name);
            var templateListKeys = GetTempalteListRegistryKeys(template.Template.EnabledForDirectories);

            templateRegistryAccess.DeleteTemplateListEntries(templateListValue, TemplateListRegistryKey);
            templateRegistryAccess.CreateTemplateListEntries(templateListKeys, templateListValue);
        }

        private static void DeleteTemplateEntry(TemplateInstallationMetadata template, ITemplateRegistryAccess templateRegistryAccess)
        {
            // Default templates keep their registry key.
            if (IsDefault(template.Template, templateRegistryAccess))
            {
                return;
            }

            var templateKey = GetTemplateKey(template.Template.Name);
            templateRegistryAccess.DeleteTemplateEntry(templateKey);
        }

        private static void DeleteTemplateListEntries(TemplateInstallationMetadata template, ITemplateRegistryAccess templateRegistryAccess)
        {
            if (IsDefault(template.Template, templateRegistryAccess))
            {
                return;
            }

            var templateListValue = GetTemplateListValue(template.Template.Name);
            templateRegistryAccess.DeleteTemplateListEntries(templateListValue, TemplateListRegistryKey);
        }

        #endregion // Methods
    }
}
