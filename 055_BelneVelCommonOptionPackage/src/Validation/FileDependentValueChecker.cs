/*
 * Answers two questions about an option package by walking its directory trees. HasCodeGenerator
 * loads each .config file under the WorkVisual directory as XML.
 * IsRebootNeededBecauseOfSystemFiles checks file names in the SmartHmiPlugin tree, then in the
 * Drivers tree, against filename patterns. Both methods use the same recursive walk over
 * subdirectories and files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Installer.Helper;

namespace BelneVel.Common.OptionPackage.Validation
{
    public class FileDependentValueChecker : IFileDependentValueChecker
    {
        public bool HasCodeGenerator(IOptionPackage optionPackage)
        {
            // A code generator counts as present when a ".config" file anywhere under the
            // WorkVisual tree has exactly one "BelneVel.Codegeneration.Extensions" element with
            // children.
            var files = GetAllFiles(optionPackage.WorkVisualDirectory).Where(x => x.PathInKop.EndsWith(@".config", StringComparison.InvariantCultureIgnoreCase));

            foreach (var file in files)
            {
                var document = new XmlDocument();
                // Load reads the file from disk, so a file that is not well-formed XML throws out
                // of this method.
                document.Load(file.PathOnDisk);
                var codegeneratorExtensionNode = document.GetElementsByTagName("BelneVel.Codegeneration.Extensions");
                if (codegeneratorExtensionNode.Count == 1 && codegeneratorExtensionNode[0].HasChildNodes)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsRebootNeededBecauseOfSystemFiles(IOptionPackage optionPackage)
        {
            var filesSmartHmiPlugin = GetAllFiles(optionPackage.SmartHmiPluginDirectory);
            // A plugin file counts if its name matches '*.dll' or the SmartHmi config pattern;
            // drivers are checked for '*.o' names only when no plugin file matches.
            bool match = filesSmartHmiPlugin.Any(file => IsFileMatchingAnyExtension(file, new Wildcard(@"*.dll"), FileElementInfoFiltering.IsMatchSmartHmiConfigRegex));
            if (!match)
            {
                var filesDrivers = GetAllFiles(optionPackage.DriversDirectory);
                return filesDrivers.Any(file => IsFileMatchingAnyExtension(file, new Wildcard(@"*.o")));
            }

            return true;
        }

        private static IEnumerable<IOptionPackageFile> GetAllFiles(IOptionPackageDirectory optionPackageDirectory)
        {
            // Subdirectory files are yielded before a directory's own files, depth first, and the
            // walk is lazy, so Any stops it at the first match.
            foreach (var directory in optionPackageDirectory.Directories)
            {
                foreach (var file in GetAllFiles(directory))
                {
                    yield return file;
                }
            }

            foreach (var file in optionPackageDirectory.Files)
            {
                yield return file;
            }
        }

        private static bool IsFileMatchingAnyExtension(IOptionPackageFile fileName, params Regex[] regularExpressions)
        {
            // An empty pattern list or an empty name never counts as a match.
            if (regularExpressions == null || regularExpressions.Length == 0)
            {
                return false;
            }

            if (string.IsNullOrEmpty(fileName.Name))
            {
                return false;
            }

            return regularExpressions.Any(regex => regex.IsMatch(fileName.Name));
        }
    }
}
