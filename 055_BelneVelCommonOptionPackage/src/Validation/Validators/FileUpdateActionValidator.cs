/*
 * Checks the file update actions of an option package and gathers the findings into one validation
 * result. Validate runs four independent checks over the package's FileUpdateActionContainers:
 * duplicate action names within the same dependency condition, action names against a file name
 * pattern, the source file, and the target file. The source and target checks share one helper
 * that tests a single path per action for presence, path validity and a drive prefix. Only
 * duplicate names produce errors, and every other finding is a warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;

using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Common.OptionPackage.Properties;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public class FileUpdateActionValidator : IOptionPackageValidator
    {
        /// <inheritdoc />
        public OptionPackageValidationResult Validate(IOptionPackage optionPackage)
        {
            var extendedFileUpdateActions = optionPackage.FileUpdateActionContainers;

            // Each lambda's result is handed to AddValidationMessages, so the four checks add to
            // this one result in the order written.
            var validationResult = new OptionPackageValidationResult();

            validationResult.AddValidationMessages(
                () => ValidateFileUpdateActionNamesAreUnique(extendedFileUpdateActions));
            // The name, source and target checks need only the FileUpdateAction objects, so the
            // containers are unwrapped to their ReferenceClass. The uniqueness check keeps the
            // containers because it needs their dependency data.
            validationResult.AddValidationMessages(
                () => ValidateFileUpdateActionNames(extendedFileUpdateActions.Select(container => container.ReferenceClass)
                                                                             .ToList()));
            validationResult.AddValidationMessages(
                () => ValidateSourceFileName(extendedFileUpdateActions.Select(container => container.ReferenceClass)
                                                                      .ToList()));
            validationResult.AddValidationMessages(
                () => ValidateTargetFileName(extendedFileUpdateActions.Select(container => container.ReferenceClass)
                                                                      .ToList()));

            return validationResult;
        }

        /// <summary>
        /// Reports at most one warning per action, and these steps are ordered so that only the
        /// first failing test speaks. A missing path stops the checks for that action, and so does
        /// an invalid one.
        /// </summary>
        private static void AddWarningMessage(
            OptionPackageValidationResult validationResult,
            IEnumerable<FileUpdateAction> fileUpdateActions,
            Func<FileUpdateAction, string> fileNameFunc,
            string errorNameNotSet,
            string errorFileIsNotValid,
            string errorShouldBeginWithKrcConfig)
        {
            foreach (var fileUpdateAction in fileUpdateActions)
            {
                var filename = fileNameFunc.Invoke(fileUpdateAction);
                if (string.IsNullOrEmpty(filename))
                {
                    validationResult.AddWarningMessage(
                        errorNameNotSet.FormatInvariant(fileUpdateAction.Name));
                    continue;
                }

                // The prefix test below runs only on paths this validator accepts, so an invalid
                // path gets the invalid-path warning and not the prefix warning as well.
                if (!LandaliaFilePathValidator.IsFilePathValid(filename))
                {
                    validationResult.AddWarningMessage(
                        errorFileIsNotValid.FormatInvariant(filename, fileUpdateAction.Name));
                    continue;
                }

                // The prefix is matched case-insensitively, so "KRC:\R1\a.src" and "Config:\x.xml"
                // pass, while "C:\temp\a.src" gets the prefix warning.
                var startsWithKrcDrive = filename.StartsWith("krc:\\", StringComparison.InvariantCultureIgnoreCase);
                var startsWithConfigDrive = filename.StartsWith("config:\\", StringComparison.InvariantCultureIgnoreCase);
                if (!(startsWithConfigDrive || startsWithKrcDrive))
                {
                    validationResult.AddWarningMessage(
                        errorShouldBeginWithKrcConfig.FormatInvariant(fileUpdateAction.Name));
                }
            }
        }

        /// <summary>
        /// Adds one warning for each action whose Name does not match the
        /// RegularExpressions.FileName pattern. Failing names do not stop the loop.
        /// </summary>
        private static OptionPackageValidationResult ValidateFileUpdateActionNames(
            [NotNull] IList<FileUpdateAction> fileUpdateActions)
        {
            var optionPackageValidationResult = new OptionPackageValidationResult();

            foreach (var fileUpdateAction in fileUpdateActions)
            {
                bool isMatch = Regex.IsMatch(fileUpdateAction.Name, RegularExpressions.FileName);
                if (!isMatch)
                {
                    optionPackageValidationResult.AddWarningMessage(
                        Resources.ErrorFileUpdateActionNameIsNotValid.FormatInvariant(fileUpdateAction.Name));
                }
            }

            return optionPackageValidationResult;
        }

        /// <summary>
        /// Names only clash when the actions share the same dependency node data as judged by
        /// DependencyNodeDataComparer. The same name under different dependency data is allowed.
        /// </summary>
        private static OptionPackageValidationResult ValidateFileUpdateActionNamesAreUnique(
            [NotNull] IList<DependencyFileInfoContainer<FileUpdateAction>> extendedFileUpdateAction)
        {
            var optionPackageValidationResult = new OptionPackageValidationResult();

            var dependencyGroups = extendedFileUpdateAction
                                   .GroupBy(
                                       container => container.DependencyFileInfo.DependencyNodeDatas,
                                       new DependencyNodeDataComparer());

            foreach (var dependencyGroup in dependencyGroups)
            {
                // Names are compared in upper case, so "Foo" and "FOO" in one group give a single
                // error that uses the first entry's spelling, "Foo". Three copies still give only
                // one error.
                var duplicateFileUpdateNames = dependencyGroup
                                               .ToList()
                                               .Select(container => container.ReferenceClass)
                                               .GroupBy(x => x.Name.ToUpper())
                                               .Where(y => y.Count() > 1)
                                               .Select(g => g.First());

                foreach (var fileUpdateAction in duplicateFileUpdateNames)
                {
                    optionPackageValidationResult.AddErrorMessage(
                        Resources.ErrorDuplicateFileUpdateName.FormatInvariant(fileUpdateAction.Name));
                }
            }

            return optionPackageValidationResult;
        }

        private static OptionPackageValidationResult ValidateSourceFileName(
            [NotNull] IList<FileUpdateAction> fileUpdateActions)
        {
            var optionPackageValidationResult = new OptionPackageValidationResult();

            // Every action must name exactly one source file. Zero files and two or more files get
            // the same not-set warning.
            foreach (var fileUpdateAction in fileUpdateActions)
            {
                if (fileUpdateAction.SourceFiles.Count != 1)
                {
                    optionPackageValidationResult.AddWarningMessage(
                        Resources.ErrorFileUpdateSourceFileNotSet, fileUpdateAction.Name);
                }
            }

            // The helper call below reads SourceFiles[0] of every action, so it runs only while
            // the result still reports valid after the count check.
            if (!optionPackageValidationResult.IsValid)
            {
                return optionPackageValidationResult;
            }

            AddWarningMessage(
                optionPackageValidationResult,
                fileUpdateActions,
                fu => fu.SourceFiles[0],
                Resources.ErrorFileUpdateSourceFileNotSet,
                Resources.ErrorFileUpdateActionSourceFileIsNotValid,
                Resources.ErrorFileUpdateSourceShouldBeginsWithKrcOrConfig);

            return optionPackageValidationResult;
        }

        /// <summary>
        /// The target file goes straight through the shared helper. An empty or null TargetFile
        /// gives the target-not-set warning.
        /// </summary>
        private static OptionPackageValidationResult ValidateTargetFileName(
            [NotNull] IList<FileUpdateAction> fileUpdateActions)
        {
            var optionPackageValidationResult = new OptionPackageValidationResult();

            AddWarningMessage(
                optionPackageValidationResult,
                fileUpdateActions,
                fu => fu.TargetFile,
                Resources.ErrorFileUpdateTargetFileNotSet,
                Resources.ErrorFileUpdateActionTargetFileIsNotValid,
                Resources.ErrorFileUpdateTargetShouldBeginsWithKrcOrConfig);

            return optionPackageValidationResult;
        }
    }
}
