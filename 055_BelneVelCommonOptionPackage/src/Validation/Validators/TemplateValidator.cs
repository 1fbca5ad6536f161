using System;
using System.IO;
using System.Linq;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public class TemplateValidator : IOptionPackageValidator
    {
        /// <summary>
        /// Validates the specified option package.
        /// Issues errors and warnings for the following issues that should be fixed for correct technology functionality and compatibility:
        /// <list type="bullet">
        ///   <item>Templates defined in the metadata have no corresponding directory.</item>
        ///   <item>Template source files do not share the same name without extension.</item>
        /// </list>
        /// </summary>
        /// <param name="optionPackage"></param>
        /// <returns></returns>
        public OptionPackageValidationResult Validate(IOptionPackage optionPackage)
        {
            // Template directories are looked up by name on the top level and one level below it,
            // with case ignored.
            var templatesDirectory = optionPackage.TemplatesDirectory;
            var templates = optionPackage.Templates;

            var validationResult = new OptionPackageValidationResult();

            foreach (var template in templates)
            {
                // Union drops repeated directory objects; when several match, the first top-level
                // match wins over a nested one.
                var templateDirectory = templatesDirectory.Directories.Union(templatesDirectory.Directories.SelectMany(d => d.Directories)).FirstOrDefault(d => string.Equals(d.Name, template.Name, StringComparison.OrdinalIgnoreCase));

                if (templateDirectory == null)
                {
                    validationResult.AddErrorMessage(Properties.Resources.ErrorTemplatesNotExistingDirectory, template.Name);
                    // With no directory there are no files to compare, so the name check is
                    // skipped for this template.
                    continue;
                }

                // Counts distinct base names, so "a.src" and "a.dat" give 1 and pass, while
                // "a.src" and "b.dat" give 2 and warn. An empty directory gives 0 and passes.
                var extensionCount = templateDirectory.Files.GroupBy(file => Path.GetFileNameWithoutExtension(file.Name)).Select(g => g.Key).Count();

                if (extensionCount > 1)
                {
                    validationResult.AddWarningMessage(
                        Properties.Resources.WarningTemplatesShouldHaveSameNameWithoutExtenstion,
                        template.Name);
                }
            }

            return validationResult;
        }
    }
}
