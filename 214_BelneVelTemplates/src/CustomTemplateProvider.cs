/*
 * Loads templates described in *.template files from a per-user folder and a common folder. It
 * turns those that fit the controller in the InsertionContext into KrlTemplate or GenericTemplate
 * objects. GetTemplateFiles merges the two folders and creates the user folder with help files
 * when it is missing. GetTemplates then parses each file, filters each description by controller
 * type pattern and version range, and converts the rest through ToTemplate. A failure inside one
 * file is logged and drops only that file, while a failure to list the common folder surfaces as
 * TemplateSourceNotAvailableException on first enumeration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.ResourcesUtils;
using BelneVel.Krl2;

namespace BelneVel.Templates
{
    public class CustomTemplateProvider : ITemplateProvider
    {
        #region Public Methods and Operators

        /// <summary>
        /// Runs lazily as an iterator: no folder is read until the caller enumerates, which is why
        /// TemplateManager materializes the result inside its try block.
        /// </summary>
        public IEnumerable<ITemplate> GetTemplates(InsertionContext context)
        {
            IList<FileInfo> templateFiles = GetTemplateFiles();
            if (templateFiles.Count > 0)
            {
                var parser = new TemplateDescriptionParser();
                foreach (var templateFile in templateFiles)
                {
                    // All descriptions of one file are collected before any is yielded, so a file
                    // that fails halfway contributes nothing rather than a partial set.
                    IList<ITemplate> templates = new List<ITemplate>();
                    try
                    {
                        foreach (var description in parser.Parse(templateFile))
                        {
                            if (TemplateSupportsType(description.TargetType, context.ControllerType) &&
                                TemplateSupportsVersion(description.TargetVersion, context.ControllerVersion))
                            {
                                templates.Add(ToTemplate(description));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Catches every exception, including parse errors and invalid type
                        // patterns from TemplateSupportsType, so one broken file never stops the
                        // remaining files.
                        DebugLogger.WriteError(e);
                        continue;
                    }

                    foreach (var template in templates)
                    {
                        yield return template;
                    }
                }
            }
            else
            {
                // An empty file list is not an error; the sequence simply ends after this log
                // entry.
                DebugLogger.WriteInfo("BelneVel.Templates", $"No local templates loaded from {TemplatePaths.UserTemplates} or {TemplatePaths.CommonTemplates}.");
            }
        }

        /// <summary>
        /// Example: a null controller version or 0.x accepts any range; 8.3 with an empty range is
        /// accepted; 8.3 with a non-empty range depends on VersionRangeParser.IsInRange.
        /// </summary>
        private static bool TemplateSupportsVersion(string supportedVersionRange, Version controllerVersion)
        {
            // null/empty templates should always work
            if (controllerVersion == null || controllerVersion.Major <= 0)
            {
                return true;
            }

            if (string.IsNullOrWhiteSpace(supportedVersionRange))
            {
                return true;
            }

            var parser = new VersionRangeParser();
            return parser.IsInRange(controllerVersion, supportedVersionRange);
        }

        /// <summary>
        /// Copies embedded .txt resources under the namespace prefix into the new user folder. The
        /// prefix and the following '.' are cut off, so "BelneVel.Templates.Templates.Help.txt"
        /// becomes "Help.txt".
        /// </summary>
        private void ExtractUserHelpFiles(DirectoryInfo userTemplates)
        {
            string localPrefix = "BelneVel.Templates.Templates";
            Assembly assembly = typeof(CustomTemplateProvider).Assembly;
            foreach (var helpFile in assembly.GetManifestResourceNames())
            {
                if (helpFile.StartsWith(localPrefix) && helpFile.EndsWith(".txt"))
                {
                    string targetFile = Path.Combine(userTemplates.FullName, helpFile.Substring(localPrefix.Length + 1, helpFile.Length - localPrefix.Length - 1));
                    ResourceHelper.ExtractEmbeddedResourceToFile(assembly, helpFile, targetFile);
                }
            }
        }

        /// <summary>
        /// Only reached when the user folder is missing. Creation and help extraction are tried
        /// independently, and each failure is just logged. The result is always empty because a new
        /// folder holds no .template files; the extracted help files end in .txt and are not picked
        /// up.
        /// </summary>
        private List<FileInfo> GetDefaultDirectory(DirectoryInfo userTemplates)
        {
            try
            {
                userTemplates.Create();
            }
            catch (Exception e)
            {
                DebugLogger.WriteError("Could not create user template directory '" + TemplatePaths.UserTemplates + "'", DEBUGLOGSYSTEMID.TEMPLATES);
                DebugLogger.WriteError(e);
            }

            try
            {
                ExtractUserHelpFiles(userTemplates);
            }
            catch (Exception e)
            {
                DebugLogger.WriteError("Could not extract help data", DEBUGLOGSYSTEMID.TEMPLATES);
                DebugLogger.WriteError(e);
            }

            return new List<FileInfo>();
        }

        private IList<FileInfo> GetTemplateFiles()
        {
            try
            {
                IList<FileInfo> fileInfos = GetUserTemplateFiles();
                // Names are lowercased so a user file wins over a common file of the same name in
                // any casing, e.g. user "Weld.template" hides common "WELD.template".
                var currentFileNames = new HashSet<string>(fileInfos.Select(fi => fi.Name.ToLowerInvariant()));
                var commonTemplateDir = new DirectoryInfo(TemplatePaths.CommonTemplates);
                if (commonTemplateDir.Exists)
                {
                    var commonFiles = commonTemplateDir.GetFiles("*.template");
                    foreach (var file in commonFiles)
                    {
                        if (!currentFileNames.Contains(file.Name.ToLowerInvariant()))
                        {
                            fileInfos.Add(file);
                        }
                    }
                }
                return fileInfos;
            }
            catch (IOException e)
            {
                // Only IOException is wrapped here; errors from the user folder never arrive
                // because GetUserTemplateFiles catches its own.
                throw new TemplateSourceNotAvailableException($"Could not get template files from directory '{TemplatePaths.UserTemplates}'.", e);
            }
        }

        /// <summary>
        /// Any failure, including access errors, is logged and yields an empty list, so the common
        /// folder is still read.
        /// </summary>
        private IList<FileInfo> GetUserTemplateFiles()
        {
            try
            {
                var directory = new DirectoryInfo(TemplatePaths.UserTemplates);
                return directory.Exists ? directory.GetFiles("*.template").ToList() : GetDefaultDirectory(directory);
            }
            catch (Exception e)
            {
                DebugLogger.WriteError($"Error loading user template files from {TemplatePaths.UserTemplates}", DEBUGLOGSYSTEMID.TEMPLATES);
                DebugLogger.WriteError(e);
                return new List<FileInfo>();
            }
        }

        private bool TemplateSupportsType(string targetTypes, string controllerType)
        {
            // We don't know the controller type -> load all templates
            if (controllerType == null)
            {
                return true;
            }

            // no restriction given - > works for all types
            if (string.IsNullOrWhiteSpace(targetTypes))
            {
                return true;
            }

            // The pattern is an unanchored .NET regular expression, so "C4" matches "KR C4
            // compact". An invalid pattern throws ArgumentException, which GetTemplates catches,
            // dropping the whole file.
            var regex = new Regex(targetTypes);
            return regex.IsMatch(controllerType);
        }

        /// <summary>
        /// A single file with a KRL extension, as judged by KrlExtensions.IsKrlFile, makes the
        /// result a KrlTemplate with module name validation; otherwise a GenericTemplate is built.
        /// Files keep description order, and each OpenRead delegate is passed through, so content
        /// is read only when requested.
        /// </summary>
        private ITemplate ToTemplate(TemplateDescription description)
        {
            bool containsSubfile = false;
            var files = new List<ITemplateFile>();
            foreach (var fileDescription in description.Files)
            {
                if (KrlExtensions.IsKrlFile(fileDescription.Extension))
                {
                    containsSubfile = true;
                }
                files.Add(new CustomTemplateFile(fileDescription.Name, fileDescription.Extension, fileDescription.OpenRead));
            }
            if (containsSubfile)
            {
                return new KrlTemplate(
                    this,
                    description.DisplayName,
                    description.Category,
                    description.Description,
                    description.Icon,
                    files);
            }
            return new GenericTemplate(this,
                description.DisplayName,
                description.Category,
                description.Description,
                description.Icon,
                files);
        }

        #endregion
    }
}
