namespace BelneVel.Common.OptionPackage.Helper
{
    using System;
    using System.IO;
    using System.Linq;
    using Contracts;
    using JetBrains.Annotations;
    using BelneVel.Contracts.DeviceInfo.Templates;

    /// <summary>
    /// Locates template folders below the package templates folder, allowing for an optional
    /// version node folder.
    /// </summary>
    public static class TemplatesHelper
    {
        /// <summary>
        /// Some spezial templates are nested in specific nodes and need a specific namespace qualifier, e. g. "~~V8.0~" in GetTemplateVersionNode.
        /// If there is no VersionNode defined, the templates should stay at root level.
        /// </summary>
        /// <exception cref="ArgumentNullException">optionPackageDirectory is null</exception>
        public static string GetTemplateVersionNode([NotNull] IOptionPackageDirectory optionPackageDirectory)
        {
            if (optionPackageDirectory == null)
            {
                throw new ArgumentNullException("optionPackageDirectory");
            }

            // A version node is recognized only by the direct parent folder name starting with
            // "~"; deeper ancestors are not examined.
            IOptionPackageDirectory parentDirectory = optionPackageDirectory.Parent;
            if (parentDirectory != null && parentDirectory.Name.StartsWith("~"))
            {
                return parentDirectory.Name;
            }

            return null;
        }

        /// <summary>
        /// Returns null when the template folder is missing, whether or not a version node is set.
        /// </summary>
        public static IOptionPackageDirectory GetTemplateDirectory(IOptionPackageDirectory templatesDirectory, Template template)
        {
            IOptionPackageDirectory templateDirectory;

            // With a version node, the template is looked up as "VersionNode\Name"; without one,
            // only direct children are searched.
            if (!string.IsNullOrEmpty(template.VersionNode))
            {
                try
                {
                    string templatePath = Path.Combine(template.VersionNode, template.Name);
                    templateDirectory = templatesDirectory.GetFolderByRelativePath(templatePath);
                }
                catch (DirectoryNotFoundException)
                {
                    // A missing version node folder is treated like a missing template, not as an
                    // error.
                    templateDirectory = null;
                }
            }
            else
            {
                // The name comparison is ordinal and case-sensitive, and the first match wins if
                // names repeat.
                return templatesDirectory.Directories.FirstOrDefault((x) => x.Name == template.Name);
            }

            return templateDirectory;
        }
    }
}
