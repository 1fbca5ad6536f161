/*
 * Searches the external files of every working-cell device controller for a piece of text and
 * reports, per controller, whether any file meets the criterion. Validate reads the seven
 * parameter values registered in the constructor. For each controller, GetExternalFiles narrows
 * its files by path prefix, extension and folder depth, ReadArchiveFileContent loads each file's
 * text, and ArchiveFileContainsText tests it, optionally through ContainsWholeWord.
 * GetMessageTitle turns each controller's counts into a title line, which is followed by the paths
 * of the matching files. The overall result passes only when there is at least one controller and
 * every controller passes.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.InspectionFunctionApi.V1_1_0.Contracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.InspectionCoreFunctions.VersionDependent.ApiV1_1_0
{
    public class InspectProjectFilesFunction : InspectionFunction
    {
        /// <summary>
        /// Each parameter is created once in the constructor, and its Identifier string is the key
        /// GetParameterValue uses to find the value supplied for a run.
        /// </summary>
        private readonly InspectionFunctionParameter containsTextParameter;

        private readonly InspectionFunctionParameter matchCaseParameter;

        private readonly InspectionFunctionParameter matchWholeWordParameter;

        private readonly InspectionFunctionParameter searchDirectoryParameter;

        private readonly InspectionFunctionParameter searchRecursiveParameter;

        private readonly InspectionFunctionParameter targetFileExtensionsParameter;

        private readonly InspectionFunctionParameter textToSearchForParameter;

        /// <summary>
        /// Builds the seven parameters with their defaults: extensions "dat, src, ini", folder
        /// KRC:\R1, recursive search and contains-text on, whole word and match case off. Validate
        /// finds values by each field's Identifier, so these names and the run's ParameterValues
        /// must agree.
        /// </summary>
        public InspectProjectFilesFunction()
        {
            textToSearchForParameter = new InspectionFunctionParameter(
                "TextToSearchFor",
                Properties.Resource.TextToSearchForTitle,
                typeof(string),
                Properties.Resource.TextToSearchDefault,
                Properties.Resource.TextToSearchForDescription);

            targetFileExtensionsParameter = new InspectionFunctionParameter(
                "TargetFileExtensions",
                Properties.Resource.TargetFileExtensionsTitle,
                typeof(string),
                "dat, src, ini",
                Properties.Resource.TargetFileExtensionsDescription);

            searchDirectoryParameter = new InspectionFunctionParameter(
                "SearchDirectory",
                Properties.Resource.SearchDirectoryTitle,
                typeof(string),
                "KRC:\\R1",
                Properties.Resource.SearchDirectoryDescription);

            searchRecursiveParameter = new InspectionFunctionParameter(
                "SearchRecursive",
                Properties.Resource.SearchRecursiveTitle,
                typeof(bool),
                true,
                Properties.Resource.SearchRecursiveDescription);
            containsTextParameter = new InspectionFunctionParameter(
                "ContainsText",
                Properties.Resource.ContainsTextTitle,
                typeof(bool),
                true,
                Properties.Resource.ContainsTextDescription);
            matchWholeWordParameter = new InspectionFunctionParameter(
                "MatchWholeWord",
                Properties.Resource.MatchWholeWordTitle,
                typeof(bool),
                false,
                Properties.Resource.MatchWholeWordDescription);
            matchCaseParameter = new InspectionFunctionParameter(
                "MatchCase",
                Properties.Resource.MatchCaseTitle,
                typeof(bool),
                false,
                Properties.Resource.MatchCaseDescription);
            this.Parameters.Add(textToSearchForParameter);
            this.Parameters.Add(targetFileExtensionsParameter);
            this.Parameters.Add(searchDirectoryParameter);
            this.Parameters.Add(searchRecursiveParameter);
            this.Parameters.Add(containsTextParameter);
            this.Parameters.Add(matchWholeWordParameter);
            this.Parameters.Add(matchCaseParameter);
        }

        public override string Description
        {
            get
            {
                return Properties.Resource.InspectProjectFilesDescription;
            }
        }

        /// <summary>
        /// Parsed from a constant string on each access, so every call returns the same Guid.
        /// </summary>
        public override Guid Id
        {
            get
            {
                return Guid.Parse("62383F98-FE1A-446A-A685-D56F9E53C06C");
            }
        }

        public override string Name
        {
            get
            {
                return Properties.Resource.InspectProjectFiles;
            }
        }

        /// <summary>
        /// The validate function.
        /// </summary>
        /// <param name="inspectionFunctionContextAdapter">The inspection function context adapter.</param>
        /// <returns>The <see cref="InspectionFunctionValidationResult"/>.</returns>
        public override InspectionFunctionValidationResult Validate(InspectionFunctionContextAdapter inspectionFunctionContextAdapter)
        {
            var result = new List<string>();
            // True once any controller passes; the overall result also needs no controller to fail.
            var succeeded = false;
            var anyControllerFailed = false;

            var dataProvider = inspectionFunctionContextAdapter.InspectionFunctionContext.InspectionFunctionDataProvider;

            // ToString throws if one of these text values is null.
            var textToSearchFor = GetParameterValue(inspectionFunctionContextAdapter, this.textToSearchForParameter.Identifier).ToString();
            var targetExtensions = GetParameterValue(inspectionFunctionContextAdapter, this.targetFileExtensionsParameter.Identifier).ToString();
            var searchDirectory = GetParameterValue(inspectionFunctionContextAdapter, this.searchDirectoryParameter.Identifier).ToString();

            // These casts need each value to be a boxed bool; any other type throws
            // InvalidCastException.
            var searchRecursively = (bool)GetParameterValue(inspectionFunctionContextAdapter, this.searchRecursiveParameter.Identifier);
            var containsText = (bool)GetParameterValue(inspectionFunctionContextAdapter, this.containsTextParameter.Identifier);
            var matchWholeWord = (bool)GetParameterValue(inspectionFunctionContextAdapter, this.matchWholeWordParameter.Identifier);
            var matchCase = (bool)GetParameterValue(inspectionFunctionContextAdapter, this.matchCaseParameter.Identifier);

            // Each controller is judged on its own; with no controllers, succeeded stays false and
            // the function fails.
            var deviceControllers = dataProvider.GetWorkingCellDeviceControllers();
            foreach (var deviceController in deviceControllers)
            {
                // ToList makes sure the filters run once, so the list can be both counted and
                // iterated.
                var externalFiles = GetExternalFiles(deviceController, searchDirectory, targetExtensions, searchRecursively).ToList();
                // A controller with no candidate files counts as a pass.
                var controllerSucceeded = false;
                if (!externalFiles.Any())
                {
                    controllerSucceeded = true;
                }

                var externalFilesFound = new List<IExternalFile>();
                // Every candidate is read and tested, even after a match, so externalFilesFound
                // holds all matches for the report.
                foreach (var externalFile in externalFiles)
                {
                    var archiveFileContent = this.ReadArchiveFileContent(externalFile);
                    // With containsText false the test is inverted, so a file is "found" when it
                    // lacks the text.
                    if (ArchiveFileContainsText(
                        archiveFileContent,
                        textToSearchFor,
                        containsText,
                        matchWholeWord,
                        matchCase))
                    {
                        externalFilesFound.Add(externalFile);
                        controllerSucceeded = true;
                    }
                }

                if (controllerSucceeded)
                {
                    succeeded = true;
                }
                else
                {
                    anyControllerFailed = true;
                }

                // The title reads this controller's own result.
                var message = GetMessageTitle(controllerSucceeded, containsText, externalFiles.Count, externalFilesFound.Count, textToSearchFor);
                result.Add(message);

                // Each found file's ActionParameter, used throughout as the file's path, follows
                // the title line.
                foreach (var externalFile in externalFilesFound)
                {
                    result.Add(externalFile.Manifest.ActionParameter);
                }
            }

            return new InspectionFunctionValidationResult(succeeded && !anyControllerFailed, result);
        }

        /// <summary>
        /// Splits the comma list, trims each entry, and keeps files whose ActionParameter ends with
        /// it, ignoring case. For example, "dat, src, ini" gives "dat", "src" and "ini", and
        /// "KRC:\R1\a.SRC" passes the "src" test. The match is on the plain suffix with no dot
        /// added, and results are grouped in the order the extensions are listed.
        /// </summary>
        private static IEnumerable<IExternalFile> FilterByFileExtensions(string targetExtensions, IEnumerable<IExternalFile> externalFiles)
        {
            var filteredFiles = new List<IExternalFile>();
            var splittedTargetExtensions = targetExtensions.Split(',');
            foreach (var splitTargetExtension in splittedTargetExtensions)
            {
                filteredFiles.AddRange(externalFiles.Where(x => x.Manifest.ActionParameter.EndsWith(splitTargetExtension.Trim(), StringComparison.InvariantCultureIgnoreCase)));
            }

            return filteredFiles;
        }

        /// <summary>
        /// Always keeps a file whose parent folder equals searchDirectory, ignoring case; any other
        /// file is kept only when searchRecursively is set. The files passed in already start with
        /// searchDirectory, so with recursion off only files directly in that folder remain.
        /// </summary>
        private static IEnumerable<IExternalFile> FilterByRecursiveSearch(bool searchRecursively, string searchDirectory, IEnumerable<IExternalFile> externalFiles)
        {
            var result = new List<IExternalFile>();
            foreach (var file in externalFiles)
            {
                var directory = Path.GetDirectoryName(file.Manifest.ActionParameter);

                // Paths with no folder part, where GetDirectoryName yields null or empty, are
                // dropped even when searching recursively.
                if (string.IsNullOrEmpty(directory))
                {
                    continue;
                }

                if (directory.Equals(searchDirectory, StringComparison.InvariantCultureIgnoreCase))
                {
                    result.Add(file);
                }
                else if (searchRecursively)
                {
                    result.Add(file);
                }
            }

            return result;
        }

        /// <summary>
        /// Picks one of five resource texts. No candidates wins over everything else; otherwise the
        /// text depends on failure or success, each split by containsText. Failure formats get the
        /// candidate count and the search text. Success formats also get the match count, so 4
        /// candidates, 2 matches and "abc" are passed as 4, 2, "abc" in that order.
        /// </summary>
        private static string GetMessageTitle(bool succeeded, bool containsText, int externalFileCount, int externalFileMatchinCriteriaCount, string textToSearchFor)
        {
            var messageTitle = string.Empty;

            if (externalFileCount == 0)
            {
                messageTitle = Properties.Resource.NoFileFound;
            }
            else if (!succeeded)
            {
                if (containsText)
                {
                    messageTitle = string.Format(Properties.Resource.NoFileContainsText, externalFileCount, textToSearchFor);
                }
                else
                {
                    messageTitle = string.Format(Properties.Resource.NoFileDoesNotContainText, externalFileCount, textToSearchFor);
                }
            }
            else
            {
                if (containsText)
                {
                    messageTitle = string.Format(Properties.Resource.FilesContainsText, externalFileCount, externalFileMatchinCriteriaCount, textToSearchFor);
                }
                else
                {
                    messageTitle = string.Format(Properties.Resource.FilesDoNotContainText, externalFileCount, externalFileMatchinCriteriaCount, textToSearchFor);
                }
            }

            return messageTitle;
        }

        /// <summary>
        /// Returns whether the file meets the criterion rather than whether it holds the text. For
        /// example, content "Foo bar", text "foo" and matchCase false give a hit, so containsText
        /// true returns true and containsText false returns false.
        /// </summary>
        private bool ArchiveFileContainsText(string archiveFileContent, string textToSearchFor, bool containsText, bool matchWholeWord, bool matchCase)
        {
            var stringComparison = matchCase ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase;
            if (matchWholeWord)
            {
                var contains = this.ContainsWholeWord(archiveFileContent, textToSearchFor, 0, stringComparison);
                return containsText ? contains : !contains;
            }

            var containsAnywhere = archiveFileContent.IndexOf(textToSearchFor, stringComparison) > -1;
            return containsText ? containsAnywhere : !containsAnywhere;
        }

        /// <summary>
        /// A hit counts as a whole word only when no letter, digit or underscore is directly on
        /// either side; the start and end of the content count as boundaries. On a miss, the
        /// search starts again after the hit.
        /// </summary>
        private bool ContainsWholeWord(string content, string text, int startIndex, StringComparison stringComparison)
        {
            // The loop allows startIndex equal to Length because IndexOf accepts that start.
            // Example: for content "abc_x x" and text "x", the hit at 4 has '_' before it, so the
            // search resumes at 5. The hit at 6 has a space before it and the end after it, so the
            // method returns true.
            while (startIndex <= content.Length)
            {
                var index = content.IndexOf(text, startIndex, stringComparison);
                if (index < 0)
                {
                    return false;
                }

                var beforeIndex = index - 1;
                var afterIndex = index + text.Length;

                var charBefore = beforeIndex < 0 || !(char.IsLetterOrDigit(content[beforeIndex]) || content[beforeIndex] == '_');
                var charAfter = afterIndex >= content.Length || !(char.IsLetterOrDigit(content[afterIndex]) || content[afterIndex] == '_');

                if (charBefore && charAfter)
                {
                    return true;
                }

                // Math.Max keeps startIndex moving forward even when text is empty, so the loop
                // cannot repeat the same index.
                startIndex = index + Math.Max(text.Length, 1);
            }

            return false;
        }

        /// <summary>
        /// Applies three filters in sequence: ActionParameter must start with searchDirectory
        /// (ignoring case), then end with a listed extension, then sit directly in that folder
        /// unless searchRecursively is set.
        /// </summary>
        private IEnumerable<IExternalFile> GetExternalFiles(IReadOnlyDeviceController deviceController, string searchDirectory, string targetExtensions, bool searchRecursively)
        {
            var externalFilesWithoutFilter = deviceController.ExternalFiles
                .Where(x => x.Manifest.ActionParameter.StartsWith(searchDirectory, StringComparison.InvariantCultureIgnoreCase)).ToList();

            var filteredFiles = FilterByFileExtensions(targetExtensions, externalFilesWithoutFilter);

            var externalFiles = FilterByRecursiveSearch(searchRecursively, searchDirectory, filteredFiles);
            return externalFiles;
        }

        /// <summary>
        /// First throws InvalidOperationException when no value carries the identifier, so every
        /// registered parameter needs a value in the context.
        /// </summary>
        private object GetParameterValue(InspectionFunctionContextAdapter inspectionFunctionContextAdapter, string parameterIdentifier)
        {
            var parameterValue = inspectionFunctionContextAdapter.InspectionFunctionContext.ParameterValues
                .First(value => value.Parameter.Identifier == parameterIdentifier).Value;

            return parameterValue;
        }

        /// <summary>
        /// Reads the whole archive file as text using StreamReader's default encoding detection;
        /// disposing the reader also closes the stream from OpenRead.
        /// </summary>
        private string ReadArchiveFileContent(IExternalFile externalFile)
        {
            var archiveFile = externalFile.GetArchiveFile();
            using (var reader = new StreamReader(archiveFile.OpenRead()))
            {
                var content = reader.ReadToEnd();
                return content;
            }
        }
    }
}
