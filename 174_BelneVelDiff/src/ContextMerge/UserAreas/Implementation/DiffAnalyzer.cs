/*
 * Compares named folds of two archive files and collects, for each fold found in both, its source
 * text, its target text and whether they differ under the given KRL options. Each file is read
 * through the archive services, and each fold is cut out with the fold reader. The results go into
 * one container that also records both file paths.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.FileComparing;
using BelneVel.Diff.ContextMerge.UserAreas.Interfaces;

namespace BelneVel.Diff.ContextMerge.UserAreas.Implementation
{
    public class DiffAnalyzer : IDiffAnalyzer
    {
        private readonly IArchiveFileServices archiveFileServices;
        private readonly IFoldReader foldReader;

        public DiffAnalyzer([NotNull] IFoldReader foldReader, [NotNull] IArchiveFileServices archiveFileServices)
        {
            if (foldReader == null) { throw new ArgumentNullException(nameof(foldReader)); }
            if (archiveFileServices == null) { throw new ArgumentNullException(nameof(archiveFileServices)); }

            this.foldReader = foldReader;
            this.archiveFileServices = archiveFileServices;
        }

        /// <summary>
        /// The container keeps whichever paths exist; if either file is null, the container is
        /// returned with no fold comparisons.
        /// </summary>
        public UserAreasDiffContainer CreateDiffContainer(IExternalFile sourceFile, IExternalFile targetFile, IEnumerable<string> folds, KrlDatOptions krlDiffOptions)
        {
            var userAreasDiffContainer = new UserAreasDiffContainer
            {
                SourceFilePath = sourceFile?.ArchiveFolderPath,
                TargetFilePath = targetFile?.ArchiveFolderPath
            };

            var sourceInput = sourceFile != null ? archiveFileServices.Read(sourceFile.GetArchiveFile()) : null;
            var targetInput = targetFile != null ? archiveFileServices.Read(targetFile.GetArchiveFile()) : null;

            if (sourceFile == null || targetFile == null) { return userAreasDiffContainer; }

            foreach (var fold in folds)
            {
                var sourceFoldContent = this.GetFold(fold, sourceInput);
                var targetFoldContent = this.GetFold(fold, targetInput);

                // A fold that is missing or empty in either file is left out rather than reported
                // as a change.
                if (!string.IsNullOrEmpty(sourceFoldContent) && !string.IsNullOrEmpty(targetFoldContent))
                {
                    // Each character of Environment.NewLine acts as a separator, so with a
                    // two-character line break an empty entry lands between lines. This happens in
                    // both arrays alike.
                    var hasEqualContent = KrlDatFileDiff.AreEqual(sourceFoldContent.Split(Environment.NewLine.ToCharArray()),
                                                                  targetFoldContent.Split(Environment.NewLine.ToCharArray()),
                                                                  krlDiffOptions);
                    var userAreaDiff = new UserAreaDiff
                    {
                        FoldIdentifier = fold,
                        SourceFold = sourceFoldContent,
                        TargetFold = targetFoldContent,
                        HasChanges = !hasEqualContent
                    };

                    userAreasDiffContainer.UserAreaDiffs.Add(userAreaDiff);
                }
            }

            return userAreasDiffContainer;
        }

        /// <summary>
        /// A fold the reader cannot find yields an empty string, which the loop above then skips.
        /// </summary>
        private string GetFold(string foldName, string input)
        {
            return this.foldReader.GetFoldScope(input, foldName)?.Content ?? string.Empty;
        }
    }
}
