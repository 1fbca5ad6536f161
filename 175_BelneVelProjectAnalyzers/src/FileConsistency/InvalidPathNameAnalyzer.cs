namespace BelneVel.ProjectAnalyzers.FileConsistency
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.ProjectAnalysis.Analyzers;
    using BelneVel.ProjectAnalysis.Contracts;
    using BelneVel.ProjectAnalysis.Ioc;
    using BelneVel.WorkVisualCommonUI.Properties;

    /// <summary>
    /// Implements an project analyzer for the consistency of directory names of external files.
    /// </summary>
    public class InvalidPathNameAnalyzer : AnalyzerBase<IDeviceController>
    {
        /// <summary>
        /// Besides the platform's invalid path characters, a double quote and a dot are also
        /// rejected in folder names.
        /// </summary>
        private static readonly char[] InvalidPathChars = Enumerable.Concat(System.IO.Path.GetInvalidPathChars(), new[] { '"', '.' }).ToArray();

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPathNameAnalyzer" /> class.
        /// </summary>
        /// <param name="commandProvider">The command provider.</param>
        /// <exception cref="System.ArgumentNullException">is thrown if the command provider is null.</exception>
        [InjectionConstructor]
        public InvalidPathNameAnalyzer(ICommandProvider commandProvider)
        {
            this.CommandProvider = commandProvider ?? throw new ArgumentNullException(nameof(commandProvider));
        }

        private ICommandProvider CommandProvider { get; }

        /// <summary>
        /// Analyzes the external files in the project and returns the result of the analysis.
        /// </summary>
        /// <param name="objectToAnalyse">The object to analyse.</param>
        /// <returns>A collection of analysis error objects found during the analysis.</returns>
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController objectToAnalyse)
        {
            var currentExternalFiles = objectToAnalyse.ExternalFiles;

            foreach (var externalFile in currentExternalFiles)
            {
                // A controller may yield several errors, one per external file with a bad folder
                // name.
                if (!IsDirectoryNameValid(externalFile.ArchiveFolderPath, out var invalidCharacter))
                {
                    // The offending folder segment serves as the result description, so two files
                    // in the same bad folder give equal descriptions.
                    yield return AnalyzerResult.Error(this, invalidCharacter, string.Format(Resources.InvalidCharacter, invalidCharacter), ComputeSolutions());
                }
            }
        }

        /// <summary>
        /// No automatic solution is offered; the result always carries an empty array.
        /// </summary>
        private static Solution[] ComputeSolutions() => new List<Solution>().ToArray();

        /// <summary>
        /// Determines whether a archieve directory name of an external file is valid.
        /// </summary>
        /// <param name="path">The external file.</param>
        /// <param name="invalidCharacter">The invalid character.</param>
        /// <returns>
        /// A value indicating whether a archieve directory name of an external file is valid.
        /// </returns>
        private static bool IsDirectoryNameValid(string path, out string invalidCharacter)
        {
            // Splitting on ":\" as well keeps a drive or "krc" prefix apart from the first folder.
            var pathDelimitation = new[] { @"\", @":\" };
            var splittedDirecetoryName = path.Split(pathDelimitation, StringSplitOptions.RemoveEmptyEntries);

            // The last segment is the file name and is skipped, so dots in it are allowed;
            // "a.b\c.src" fails on "a.b", while "ab\c.src" passes.
            for (var i = 0; i < splittedDirecetoryName.Length - 1; i++)
            {
                if (splittedDirecetoryName[i].IndexOfAny(InvalidPathChars) >= 0)
                {
                    // Returns the whole segment, not the single character, despite the out
                    // parameter's name.
                    invalidCharacter = splittedDirecetoryName[i];
                    return false;
                }
            }

            invalidCharacter = null;
            return true;
        }
    }
}
