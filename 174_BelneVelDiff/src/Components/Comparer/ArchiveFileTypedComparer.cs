using System;
using System.IO;
using System.Text;
using Syritia.Archive;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;

namespace BelneVel.Diff.Components.Comparer
{
    /// <summary>
    /// Comparer for archive files that implement the <see cref="IArchiveFile"/> interface.
    /// </summary>
    public class ArchiveFileTypedComparer : SimpleTypedComparerBase
    {
        /// <summary>
        /// Checksums are compared as decoded strings, so byte sequences that are not valid UTF-8
        /// can collapse to the same replacement characters.
        /// </summary>
        private static readonly UTF8Encoding UsedEncoding = new UTF8Encoding();

        private readonly ICompareServiceLogic compareServiceLogic;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveFileTypedComparer" /> class.
        /// </summary>
        /// <param name="compareServiceLogic">The diff module to use.</param>
        public ArchiveFileTypedComparer(ICompareServiceLogic compareServiceLogic)
             : base(compareServiceLogic)
        {
            this.compareServiceLogic = compareServiceLogic;
        }

        /// <summary>
        /// Gets the type supported by the <see cref="ITypedComparer" /> instance.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public override Type Type => typeof(IArchiveFile);

        /// <summary>
        /// Compares the objects of the supported type.
        /// </summary>
        /// <param name="actual">The actual.</param>
        /// <param name="compare">The compare.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="compareOptions">The compare options.</param>
        /// <returns>
        /// A instance of <see cref="ComparisonResult" />.
        /// </returns>
        protected override ComparisonResult CompareObjects(object? actual, object? compare, IComparisonResult? parentResult, string? displayName, CompareOptions compareOptions)
        {
            var actFile = actual as IArchiveFile;
            var compFile = compare as IArchiveFile;

            // The result is built before the null checks so that added and deleted entries still
            // carry a display name.
            var comparisonResult = CreateComparisonResult(parentResult, actFile, compFile);

            if (actFile == null)
            {
                if (compFile == null)
                {
                    // Only reachable when neither argument is an IArchiveFile, since the
                    // dispatcher excludes the both-null case.
                    throw new InvalidDataException("Not both compare objects can be null");
                }

                comparisonResult.ChangeType = ChangeType.Added;
                return comparisonResult;
            }

            if (compFile == null)
            {
                comparisonResult.ChangeType = ChangeType.Deleted;
                return comparisonResult;
            }

            // Only files present on both sides have their checksums computed; equal checksums
            // leave the change type at its default.
            var actString = UsedEncoding.GetString(actFile.ComputeCheckSum());
            var comString = UsedEncoding.GetString(compFile.ComputeCheckSum());
            if (!actString.Equals(comString))
            {
                comparisonResult.ChangeType = ChangeType.Changed;
            }

            return comparisonResult;
        }

        /// <summary>
        /// Creates the comparison result.
        /// </summary>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="actual">The actual.</param>
        /// <param name="compare">The compare.</param>
        /// <returns>
        /// A instance of <see cref="ComparisonResult" />.
        /// </returns>
        private static ComparisonResult CreateComparisonResult(IComparisonResult? parentResult, IArchiveObject? actual, IArchiveObject? compare)
        {
            var comparisonResult = new ComparisonResult(actual, compare, parentResult);

            if (compare != null)
            {
                comparisonResult.DisplayNameCompareObject = compare.Name;
                // Assigned first so that the actual name below overrides it whenever both files
                // exist.
                comparisonResult.DisplayName = compare.Name;
            }

            if (actual != null)
            {
                comparisonResult.DisplayNameActualObject = actual.Name;
                comparisonResult.DisplayName = actual.Name;
            }

            return comparisonResult;
        }

        /// <summary>
        /// Handles the added.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <returns>
        /// A instance of <see cref="MergeResult" />.
        /// </returns>
        protected override MergeResult HandleAdded(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            var currentFolder = parentResult.ActualObject as IArchiveFolder;
            // The target folder is the parent's actual object, or, for a controller parent, its
            // external files repository.
            if (currentFolder == null)
            {
                var parentDevice = parentResult.ActualObject as IDeviceController;
                if (parentDevice == null)
                {
                    throw new InvalidOperationException("Archive Folders can only be added to controllers");
                }

                currentFolder = ExternalFilesUtilities.GetExternalFilesRepository(mergeOptions.ObjectStore, parentDevice);
            }

            // An existing file with the same name is removed first so that CreateFile starts from
            // an empty file.
            if (currentFolder.FileExists(comparisonResult.DisplayName))
            {
                currentFolder.GetFile(comparisonResult.DisplayName)!.Remove();
            }

            var compareFile = comparisonResult.CompareObject as IArchiveFile;
            var newFile = currentFolder.CreateFile(comparisonResult.DisplayName);

            // by design all archive objects are files. so there is no branch needed here.
            ExternalFilesUtilities.CopyFiles(compareFile!, newFile);
            // Flags the solution as needing a save because the archive content was modified.
            mergeOptions.SaveSolutionAfterMerge = true;
            return comparisonResult.CreateMergeResult(parentResult);
        }

        /// <summary>
        /// Handles the changed.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <returns>
        /// A instance of <see cref="MergeResult" />.
        /// </returns>
        protected override MergeResult HandleChanged(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            // When the actual side is chosen, the base behaviour keeps it; otherwise the compare
            // file overwrites it through the add path.
            if (comparisonResult.IsActualSelected())
            {
                return base.HandleChanged(comparisonResult, parentResult, mergeOptions);
            }

            return this.HandleAdded(comparisonResult, parentResult, mergeOptions);
        }

        /// <summary>
        /// Handles the deleted.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <returns>
        /// A instance of <see cref="MergeResult" />.
        /// </returns>
        protected override MergeResult HandleDeleted(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            var actualFile = comparisonResult.ActualObject as IArchiveFile;
            // The actual file is removed from the archive before a merge result is recorded for
            // it.
            actualFile!.Remove();
            mergeOptions.SaveSolutionAfterMerge = true;

            return base.HandleAdded(comparisonResult, parentResult, mergeOptions);
        }

        /// <summary>
        /// Handles the none.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <returns>
        /// A instance of <see cref="MergeResult" />.
        /// </returns>
        protected override MergeResult HandleNone(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            // Even unchanged files recurse into sub-results so that nested differences still get
            // merged.
            var mergeResult = comparisonResult.CreateMergeResult(parentResult);
            foreach (var subResult in mergeResult.ComparisonResult.SubResults)
            {
                this.compareServiceLogic.Merge(subResult, mergeResult);
            }

            return mergeResult;
        }
    }
}
