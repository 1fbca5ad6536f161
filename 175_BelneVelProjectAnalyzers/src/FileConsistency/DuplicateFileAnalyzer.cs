namespace BelneVel.ProjectAnalyzers.FileConsistency
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.ProjectAnalysis.Analyzers;
    using BelneVel.ProjectAnalysis.Contracts;
    using BelneVel.ProjectAnalysis.Ioc;

    /// <summary>
    ///   <para>
    /// Implements an analyzer for detecting multiple files on the same path.
    /// </para>
    ///   <para>
    /// This can happen by having the same file directly with 'krc:\' and 'krc:\r1\'.
    /// </para>
    /// </summary>
    public class DuplicateFileAnalyzer : AnalyzerBase<IDeviceController>
    {
        /// <summary>
        /// Matched in lower case in GetKrcName; IsFileOfInterest compares ignoring case.
        /// </summary>
        private const string KRCPathValue = @"krc:\";
        private const string KRCR1 = @"krc:\r1\";

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateFileAnalyzer" /> class.
        /// </summary>
        /// <param name="commandProvider">The command provider.</param>
        /// <exception cref="System.ArgumentNullException"> if the command provider is null.</exception>
        [InjectionConstructor]
        public DuplicateFileAnalyzer(ICommandProvider commandProvider)
        {
            if (commandProvider == null)
            {
                throw new ArgumentNullException(nameof(commandProvider));
            }

            this.CommandProvider = commandProvider;
        }

        /// <summary>
        /// Gets the command provider.
        /// </summary>
        /// <value>
        /// The command provider.
        /// </value>
        public ICommandProvider CommandProvider { get; private set; }

        /// <summary>
        /// Analyzes the specified device object.
        /// </summary>
        /// <param name="deviceController">The device controller to analyse.</param>
        /// <returns>
        /// The result of the analysis.
        /// </returns>
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController deviceController)
        {
            // Maps each normalised controller name to the first file found with it.
            var knownFiles = new Dictionary<string, IExternalFile>();
            // Names already reported; later copies are skipped so each duplicate group gives one
            // error.
            var handledNames = new List<string>();

            var externalFiles = deviceController.ExternalFiles;

            for (var i = 0; i < externalFiles.Count; i++)
            {
                var externalFile = externalFiles[i];

                if (!this.IsFileOfInterest(externalFile, out var actionParameterFilePath))
                {
                    continue;
                }
                var krcFileName = this.GetKrcName(actionParameterFilePath);
                if (krcFileName == null)
                {
                    continue;
                }

                var filename = System.IO.Path.GetFileName(actionParameterFilePath);

                // Skips files whose group was already reported together with this one.
                if (handledNames.Any(n => n.Equals(krcFileName)))
                {
                    continue;
                }

                if (!knownFiles.ContainsKey(krcFileName))
                {
                    knownFiles.Add(krcFileName, externalFile);
                    continue;
                }

                // Collects the current file and every later file with the same name, so the whole
                // group goes into one result.
                var otherFiles = this.HandleFurtherDuplucates(externalFiles, i, krcFileName);

                handledNames.Add(krcFileName);

                var duplicateProblemMessage = string.Format(FileConsistency.DuplicateKrcFile, deviceController.DefaultName(), filename);

                // Solutions offer deleting the first file or any of the later copies.
                yield return AnalyzerResult.Error(this, deviceController.Name + actionParameterFilePath, duplicateProblemMessage, this.ComputeSolutions(knownFiles[krcFileName], otherFiles));
            }
        }

        /// <summary>
        /// Calculates the krc name.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        /// the krc name
        /// </returns>
        internal string GetKrcName(string path)
        {
            var fileName = Path.GetFileName(path);
            if (fileName == null)
            {
                return null;
            }

            var pathLower = path.ToLowerInvariant();

            // all files needs the krc prefix, which means that we exclude all with other prefixes
            if (!pathLower.StartsWith(KRCPathValue))
            {
                return null;
            }

            // Files under "krc:\r1\" get a "/r1/" prefix and all others none, so "krc:\r1\a.src"
            // and "krc:\x\a.src" never collide, but "krc:\x\a.src" and "krc:\y\A.SRC" both become
            // "a.src".
            var prefix = pathLower.StartsWith(KRCR1) ? "/r1/" : string.Empty;
            return prefix + fileName.ToLowerInvariant();
        }

        /// <summary>
        /// Determines whether [is file] [the specified script file].
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="path">The path.</param>
        /// <returns>
        /// if the file is of interest
        /// </returns>
        internal bool IsFileOfInterest(IExternalFile file, out string path)
        {
            var manifest = file.Manifest;
            // Only copy actions place a file on the controller; other actions are never checked.
            if (!manifest.Action.StartsWith("Copy", StringComparison.InvariantCultureIgnoreCase))
            {
                path = string.Empty;
                return false;
            }

            path = manifest.ActionParameter;
            var extension = Path.GetExtension(path);
            return path.StartsWith(KRCPathValue, StringComparison.InvariantCultureIgnoreCase)
                   && !string.IsNullOrEmpty(extension)
                   && (extension.Equals(".src", StringComparison.OrdinalIgnoreCase) || extension.Equals(".sub", StringComparison.OrdinalIgnoreCase) || extension.Equals(".dat", StringComparison.OrdinalIgnoreCase));
        }

        private Solution[] ComputeSolutions(IExternalFile firstFile, IEnumerable<IExternalFile> otherFiles)
        {
            var solutions = new List<Solution>
            {
                new Solution(
                    string.Format(FileConsistency.DeleteFileSolution, firstFile.Manifest.ActionParameter),
                    this.DeleteFile,
                    firstFile)
            };

            solutions.AddRange(otherFiles.Select(otherFile => new Solution(
                string.Format(FileConsistency.DeleteFileSolution, otherFile.Manifest.ActionParameter),
                this.DeleteFile,
                otherFile)));
            return solutions.ToArray();
        }

        private bool DeleteFile(object file)
        {
            // Returns false without changes for anything that is not an external file.
            if (file is IExternalFile externalFile)
            {
                this.CommandProvider.GetCommand<IRemoveExternalFileCommand>().Execute(externalFile);
                return true;
            }

            return false;
        }

        private IEnumerable<IExternalFile> HandleFurtherDuplucates(
            IDomainObjectList<IExternalFile> externalFiles,
            int currentIndex,
            string name)
        {
            // Starts with the current file so the caller gets every file after the first one.
            var results = new List<IExternalFile>
            {
                externalFiles[currentIndex]
            };
            currentIndex++;

            // ignore the known files and after that check also further files
            for (; currentIndex < externalFiles.Count; currentIndex++)
            {
                var externalFile = externalFiles[currentIndex];
                if (!this.IsFileOfInterest(externalFile, out var path))
                {
                    continue;
                }

                var otherKrcName = this.GetKrcName(path);
                if (otherKrcName == null || !otherKrcName.Equals(name))
                {
                    continue;
                }

                results.Add(externalFile);
            }

            return results;
        }
    }
}
