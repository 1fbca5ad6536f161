/*
 * Compares two archive folders and merges the differences back into the actual folder tree.
 * CompareObjects builds one result per folder pair and marks it Added or Deleted when one side is
 * missing. It then pairs child files and subfolders by case-insensitive name and passes each pair
 * to compareServiceLogic. The merge handlers walk that tree: each creates or removes the folder at
 * its level, then merges every sub-result with its own MergeResult as the parent.
 */
using Syritia.Archive;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Diff.Components.Comparer
{
    public class ArchiveFolderTypedComparer : SimpleTypedComparerBase
    {
        /// <summary>
        /// Kept alongside the base class so that child pairs are compared, and child results
        /// merged, through the same service.
        /// </summary>
        private readonly ICompareServiceLogic compareServiceLogic;

        public ArchiveFolderTypedComparer(ICompareServiceLogic compareServiceLogic) : base(compareServiceLogic)
        {
            this.compareServiceLogic = compareServiceLogic;
        }

        public override Type Type
        {
            get { return typeof(IArchiveFolder); }
        }

        protected override ComparisonResult CompareObjects(object actual, object compare, IComparisonResult parentResult, string displayName,
            CompareOptions compareOptions)
        {
            IArchiveFolder actualArchiveFolder = actual as IArchiveFolder;
            IArchiveFolder compareArchiveFolder = compare as IArchiveFolder;

            ComparisonResult comparisonResult = CreateComparisonResult(parentResult, actualArchiveFolder, compareArchiveFolder);

            // With no actual side the folder exists only in the compare tree. Its children are
            // still compared against an empty list, so each file and subfolder is paired with a
            // null counterpart and gets its own sub-result.
            if (actualArchiveFolder == null)
            {
                if (compareArchiveFolder == null)
                {
                    throw new InvalidDataException("Not both compare objects can be null");
                }

                comparisonResult.ChangeType = ChangeType.Added;
                CompareFiles(new List<IArchiveFile>(), compareArchiveFolder.Files, comparisonResult);
                CompareSubFolders(new List<IArchiveFolder>(), compareArchiveFolder.Folders, comparisonResult);

                return comparisonResult;
            }

            if (compareArchiveFolder == null)
            {
                comparisonResult.ChangeType = ChangeType.Deleted;
                CompareFiles(actualArchiveFolder.Files, new List<IArchiveFile>(), comparisonResult);
                CompareSubFolders(actualArchiveFolder.Folders, new List<IArchiveFolder>(), comparisonResult);

                return comparisonResult;
            }

            CompareFiles(actualArchiveFolder.Files, compareArchiveFolder.Files, comparisonResult);
            CompareSubFolders(actualArchiveFolder.Folders, compareArchiveFolder.Folders, comparisonResult);
            return comparisonResult;
        }

        /// <summary>
        /// DisplayName prefers the actual name because it is assigned last: actual "Docs" and
        /// compare "DOCS" end as "Docs". With one side null, only the other side's names are
        /// filled.
        /// </summary>
        private static ComparisonResult CreateComparisonResult(IComparisonResult parentResult, IArchiveFolder actual, IArchiveFolder compare)
        {
            ComparisonResult comparisonResult = new ComparisonResult(actual, compare, parentResult);

            if (compare != null)
            {
                comparisonResult.DisplayNameCompareObject = compare.Name;
                comparisonResult.DisplayName = compare.Name;
            }

            if (actual != null)
            {
                comparisonResult.DisplayNameActualObject = actual.Name;
                comparisonResult.DisplayName = actual.Name;
            }

            return comparisonResult;
        }

        protected override MergeResult HandleAdded(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            IArchiveFolder folderToMerge = comparisonResult.CompareObject as IArchiveFolder;
            IArchiveFolder folderParentResult = parentResult.ActualObject as IArchiveFolder;
            MergeResult result = comparisonResult.CreateMergeResult(parentResult);
            // Without a source folder and a target parent folder nothing can be created, so the
            // error is logged and the children are not merged.
            if (folderToMerge == null || folderParentResult == null)
            {
                DebugLogger.WriteError("Invalid parameters provided for merging archive folder", 0);
                return result;
            }

            // An existing folder of that name is reused; only a newly created one marks the
            // solution for saving.
            IArchiveFolder newFolder = folderParentResult.GetFolder(folderToMerge.Name);
            if (!newFolder.Exists)
            {
                newFolder.Create();
                mergeOptions.SaveSolutionAfterMerge = true;
            }

            // This handler reads parentResult.ActualObject as its target folder, so setting this
            // before the loop makes sub-results merged under this result use the new folder.
            result.ActualObject = newFolder;
            foreach (var comparisonSubResult in result.ComparisonResult.SubResults)
            {
                compareServiceLogic.Merge(comparisonSubResult, result);
            }
            return result;
        }

        protected override MergeResult HandleDeleted(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            // Removes the actual folder and flags the solution for saving; the returned result
            // comes from the base class's added handler.
            IArchiveFolder folderToRemove = (IArchiveFolder)comparisonResult.ActualObject;
            folderToRemove.Remove();
            mergeOptions.SaveSolutionAfterMerge = true;
            return base.HandleAdded(comparisonResult, parentResult, mergeOptions);
        }

        protected override MergeResult HandleNone(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            // Nothing changes at this level, but sub-results may still differ, so each is merged
            // with this result as its parent.
            MergeResult result = comparisonResult.CreateMergeResult(parentResult);
            foreach (var comparisonSubResult in result.ComparisonResult.SubResults)
            {
                compareServiceLogic.Merge(comparisonSubResult, result);
            }
            return result;
        }

        private void CompareFiles(IList<IArchiveFile> originalFiles, IList<IArchiveFile> compareFiles, ComparisonResult parentResult)
        {
            // Names from both lists are united ignoring case and then sorted, keeping the first
            // spelling seen: actual "a.txt", "B.txt" and compare "A.TXT", "c.txt" give "a.txt",
            // "B.txt", "c.txt".
            foreach (var uniqueName in originalFiles.Select(f => f.Name).Union(compareFiles.Select((f => f.Name)), StringComparer.OrdinalIgnoreCase)
                .OrderBy(f => f, StringComparer.InvariantCultureIgnoreCase))
            {
                IArchiveFile originalFile = originalFiles.FirstOrDefault(f => string.Compare(f.Name, uniqueName, StringComparison.OrdinalIgnoreCase) == 0);
                IArchiveFile compareFile = compareFiles.FirstOrDefault(f => string.Compare(f.Name, uniqueName, StringComparison.OrdinalIgnoreCase) == 0);

                // The name passed on comes from the actual side when both exist. Within one list,
                // only the first of several names differing just in case is ever paired.
                IArchiveFile file = originalFile ?? compareFile;
                if (file != null)
                {
                    compareServiceLogic.Compare(originalFile, compareFile, parentResult, file.Name);
                }
            }
        }

        private void CompareSubFolders(IList<IArchiveFolder> originalFolders, IList<IArchiveFolder> compareFolders, ComparisonResult parentResult)
        {
            // Same pairing as CompareFiles, applied to subfolders and handed to
            // compareServiceLogic in sorted name order.
            foreach (string uniqueName in originalFolders.Select(f => f.Name).Union(compareFolders.Select((f => f.Name)), StringComparer.OrdinalIgnoreCase)
                .OrderBy(f => f, StringComparer.InvariantCultureIgnoreCase))
            {
                IArchiveFolder originalFolder = originalFolders.FirstOrDefault(f => string.Compare(f.Name, uniqueName, StringComparison.OrdinalIgnoreCase) == 0);
                IArchiveFolder compareFolder = compareFolders.FirstOrDefault(f => string.Compare(f.Name, uniqueName, StringComparison.OrdinalIgnoreCase) == 0);

                IArchiveFolder folder = originalFolder ?? compareFolder;
                if (folder != null)
                {
                    compareServiceLogic.Compare(originalFolder, compareFolder, parentResult, folder.Name);
                }
            }
        }
    }
}
