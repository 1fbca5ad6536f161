/*
 * Turns the registry entries grouped by TemplateRegistrySplitter into TemplateMetadata objects.
 * The header line of each template entry gives the template name, and the later lines set the edit
 * mask, comment and file key. The matching DisabledUserLevel entry supplies per-user enablement.
 * Once every template is built, the template list entries add the directory keys each template is
 * enabled for, matched by template name. Entries whose header yields no name are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Contracts.DeviceInfo.Templates;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.TemplateUpdate
{
    internal static class TemplateRegistryFileParser
    {
        internal static IEnumerable<TemplateMetadata> Parse(TemplateRegistrySplitter splitter)
        {
            return ParseTemplates(splitter);
        }

        internal static TemplateMetadata ParseTemplate(ICollection<string> templateEntry, TemplateRegistrySplitter splitter)
        {
            // templateMetadata stays null until CreateTemplate yields a name, so lines are tried
            // as headers until one succeeds. entryName keeps that header for the DisabledUserLevel
            // lookup.
            TemplateMetadata templateMetadata = null;
            var entryName = string.Empty;
            foreach (var line in templateEntry)
            {
                if (templateMetadata == null)
                {
                    entryName = line;
                    templateMetadata = CreateTemplate(line);
                }
                else
                {
                    FillTemplate(line, templateMetadata);
                }
            }
            if (templateMetadata != null)
            {
                // The lookup uses the raw header text, and it yields an empty sequence when no
                // DisabledUserLevel entry matches.
                var disabledUserLevels = splitter.GetDisabledUserLevelEntries(entryName).ToList();
                templateMetadata.Template.DefinedForUsers.AddRange(GetDefinedForUsers(disabledUserLevels));
            }
            return templateMetadata;
        }

        private static TemplateMetadata CreateTemplate(string line)
        {
            var name = GetTemplateName(line);

            if (string.IsNullOrEmpty(name))
                return null;

            // Comment and EditMask start as empty strings, so they are non-null even when no line
            // sets them.
            var template = new Template
            {
                Name = name,
                Comment = "",
                EditMask = "",
            };

            return new TemplateMetadata { Template = template } ;
        }

        /// <summary>
        /// The entry header matches TemplateListKeyRegex (GetTemplateListEntries filters on it), so
        /// the key is taken from the first line. Each later line matching UsedForDirectoryRegex
        /// then adds that key to the named template.
        /// </summary>
        private static void FillEnabledForDirectoriesToTemplates(IEnumerable<string> templateListEntry, IList<Template> templates)
        {
            string templateKey = null;

            foreach (var line in templateListEntry)
            {
                if (templateKey == null)
                {
                    var templateKeyMatch = TemplateRegularExpressions.TemplateListKeyRegex.Match(line);
                    if (templateKeyMatch.Success)
                    {
                        templateKey = templateKeyMatch.Groups[1].Value;
                    }
                }

                var usedForDirectoryMatch = TemplateRegularExpressions.UsedForDirectoryRegex.Match(line);
                if (usedForDirectoryMatch.Success)
                {
                    string name = usedForDirectoryMatch.Groups[1].Value;
                    // Names are compared case-insensitively under the invariant culture. A
                    // directory line naming no known template is ignored.
                    var template = templates.FirstOrDefault(t => t.Name.Equals(name, System.StringComparison.InvariantCultureIgnoreCase));
                    if (template != null)
                    {
                        template.EnabledForDirectories.Add(templateKey);
                    }
                }
            }
        }

        /// <summary>
        /// Each line is tested against all three patterns. When several lines match the same
        /// pattern, the last one wins.
        /// </summary>
        private static void FillTemplate(string line, TemplateMetadata templateMetadata)
        {
            var match = TemplateRegularExpressions.EditMaskRegex.Match(line);
            if (match.Success)
            {
                templateMetadata.Template.EditMask = match.Groups[1].Value;
            }

            match = TemplateRegularExpressions.CommentRegex.Match(line);
            if (match.Success)
            {
                templateMetadata.Template.Comment = match.Groups[1].Value;
            }

            match = TemplateRegularExpressions.FileKeyRegex.Match(line);
            if (match.Success)
            {
                var fileKey = match.Groups[1].Value;
                templateMetadata.FileKey = fileKey;
            }
        }
        
        private static IEnumerable<DefinedForUser> GetDefinedForUsers(IEnumerable<string> disabledUserLevelsRegistryEntries)
        {
            // A null input yields no users.
            if (disabledUserLevelsRegistryEntries != null)
            {
                foreach (var entry in disabledUserLevelsRegistryEntries)
                {
                    var matches = TemplateRegularExpressions.DisabledUserRegex.Match(entry);
                    if (matches.Success)
                    {
                        var userName = matches.Groups[1].Value;
                        // The flag is parsed as hex. Only the value 1 marks the user disabled, so
                        // 0 or 2 gives IsEnabled true. A non-hex value throws FormatException out
                        // of ParseTemplate.
                        var userFlag = int.Parse(matches.Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
                        yield return new DefinedForUser { Name = userName, IsEnabled = userFlag != 1 };
                    }
                }
            }
        }

        private static string GetTemplateName(string line)
        {
            var match = TemplateRegularExpressions.TemplateKeyRegex.Match(line);
            if (!match.Success)
                return null;

            return match.Groups[1].Value;
        }

        private static IEnumerable<TemplateMetadata> ParseTemplates(TemplateRegistrySplitter splitter)
        {
            // ToList runs the parsing once. The directory keys added below then land on the same
            // TemplateMetadata objects that are returned; a lazy query would rebuild fresh objects
            // on each enumeration and lose those keys.
            var templatesMetadata = splitter.GetTemplateEntries()
                .Select(templateEntry => ParseTemplate(templateEntry, splitter))
                .Where(template => template != null)
                .ToList();

            foreach (var directoryListEntry in splitter.GetTemplateListEntries()
                .Select(templateListEntry => templateListEntry))
            {
                // All list entries act on the same Template instances, so keys from several
                // entries accumulate on one template.
                FillEnabledForDirectoriesToTemplates(directoryListEntry, templatesMetadata.Select(t => t.Template).ToList());
            }

            return templatesMetadata;
        }
    }
}
