/*
 * Compares and merges the MP project folders of two controllers. A comparison first resolves each
 * controller's MP folder. When one or both folders are absent, the pair is classified as added,
 * deleted or unchanged; otherwise the folder checksums are compared and written onto the
 * PlcProject objects so their text shows them. Merging an added or changed project deletes the
 * actual controller's PROCONOS option, installs the catalog counterpart of the compare
 * controller's option, and removes the actual MP repository before copying the compare one into
 * it. Merging a deleted project removes the option and the repository, and repository edits sit
 * between the archive's BeginUpdate and EndUpdate.
 */
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;
using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using Syritia.Archive;
using Syritia.ObjectStore;

namespace BelneVel.Diff.Components.Comparer
{
    public class PlcProjectTypedComparer : SimpleTypedComparerBase
    {
        public PlcProjectTypedComparer(ICompareServiceLogic compareServiceLogic)
            : base(compareServiceLogic)
        {
        }

        public override Type Type
        {
            get { return typeof (PlcProject); }
        }


        /// <summary>
        /// The add/delete check runs first, so a missing folder on either side yields a finished
        /// result before any checksum comparison. For example, with no actual folder and an
        /// existing compare folder, the result is Added and only the compare checksum is set.
        /// </summary>
        protected override ComparisonResult CompareObjects(object actual, object compare, IComparisonResult parentResult, string displayName, CompareOptions compareOptions)
        {
            PlcProject actualPlcProject = (PlcProject) actual;
            PlcProject comparePlcProject = (PlcProject) compare;
            IArchiveFolder actualFile = PlcCompareHelpers.GetProjectFolder(actualPlcProject); 
            IArchiveFolder compareFile = PlcCompareHelpers.GetProjectFolder(comparePlcProject);

            string resultDisplayName = actualPlcProject.Controller.GetService<Syritia.Components.ICommonResourceService2>().GetString("MergeNodePlcProject@BelneVel.SignalConnection.KrcIoAdapter.Common");
            ComparisonResult resultDueToAddOrDelete = WasAddedOrDeleted(parentResult, actualFile, comparePlcProject, compareFile, actualPlcProject, resultDisplayName);
            if (resultDueToAddOrDelete != null)
            {
                return resultDueToAddOrDelete;
            }

            string actualCheckSum;
            string compareCheckSum;
            bool projectFilesAreEqual = ProjectFilesAreEqual(actualFile,
                                                             compareFile,
                                                             out actualCheckSum,
                                                             out compareCheckSum);
            // The checksums are stored on both objects whatever the outcome, so their ToString
            // text in the result shows them.
            actualPlcProject.CheckSum = actualCheckSum;
            comparePlcProject.CheckSum = compareCheckSum;

            if (projectFilesAreEqual)
            {
                return new ComparisonResult(actualPlcProject, comparePlcProject, parentResult)
                {
                    DisplayName = resultDisplayName,
                    ChangeType = ChangeType.None
                };
            }

            return new ComparisonResult(actualPlcProject, comparePlcProject, parentResult)
            {
                DisplayName = resultDisplayName,
                ChangeType = ChangeType.Changed
            };
        }

        /// <summary>
        /// Adding takes the same path as a change: the actual side gets the compare side's option
        /// and MP repository.
        /// </summary>
        protected override MergeResult HandleAdded(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return HandleChanged(comparisonResult, parentResult, mergeOptions);
        }

        /// <summary>
        /// Steps run in a fixed order: the actual PROCONOS option is deleted first, then the
        /// catalog option matching the compare side's option is added, and only then are the files
        /// replaced. When the compare side has no such option, or the catalog has no match, the
        /// actual controller ends up without one while the files are still copied.
        /// </summary>
        protected override MergeResult HandleChanged(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            PlcProject actualPlcProject = (PlcProject)comparisonResult.ActualObject;
            PlcProject comparePlcProject = (PlcProject)comparisonResult.CompareObject;

            IObjectStore actualObjectStore = actualPlcProject.Controller.GetService<IObjectStore>();
            IObjectStore actualCompareStore = comparePlcProject.Controller.GetService<IObjectStore>();

            IOptionDescription actualProconosOption = PlcCompareHelpers.GetProconosOption(actualPlcProject.Controller);
            if (actualProconosOption != null)
            {
                DeleteOptionCommand deleteOptionCommand = new DeleteOptionCommand(actualObjectStore) { Option = actualProconosOption };
                deleteOptionCommand.Execute();
            }

            IOptionDescription proconosOptionFromCompare = PlcCompareHelpers.GetProconosOption(comparePlcProject.Controller);
            if (proconosOptionFromCompare != null)
            {
                // The option is looked up in the actual store's catalog rather than taken from the
                // compare controller, so the added element comes from the actual store's catalog.
                ICatalogService catalogService = actualObjectStore.GetService<ICatalogService>();
                IOptionDescription foundOption = FindOptionInCatalog(catalogService, proconosOptionFromCompare);

                if (foundOption != null)
                {
                    ICommandProvider commandProvider = actualObjectStore.GetService<ICommandProvider>();
                    IAddOptionCommand addOptionCommand = commandProvider.GetCommand<IAddOptionCommand>(actualObjectStore);
                    addOptionCommand.DeviceController = actualPlcProject.Controller;
                    addOptionCommand.Option = foundOption;
                    addOptionCommand.Execute();
                }
            }

            // The object store is cast to a folder only to reach its archive for the update
            // bracket.
            IArchiveFolder actualFile = (IArchiveFolder)actualObjectStore;
            actualFile.Archive.BeginUpdate();
            GetRepositoryForToolCommand actualGetRepositoryForToolCommand = new GetRepositoryForToolCommand(actualObjectStore, actualPlcProject.Controller, "MP");
            actualGetRepositoryForToolCommand.Execute();

            GetRepositoryForToolCommand compareGetRepositoryForToolCommand = new GetRepositoryForToolCommand(actualCompareStore, comparePlcProject.Controller, "MP");
            compareGetRepositoryForToolCommand.Execute();
            // Removal happens after both repositories have been fetched and before the copy, which
            // targets the just-removed actual repository.
            actualGetRepositoryForToolCommand.Repository.Remove();
            compareGetRepositoryForToolCommand.Repository.Copy(actualGetRepositoryForToolCommand.Repository, true);

            actualFile.Archive.EndUpdate();
            return comparisonResult.CreateMergeResult(parentResult);
        }


        /// <summary>
        /// A deletion on the compare side is merged by removing the actual PROCONOS option and the
        /// actual MP repository; nothing is copied.
        /// </summary>
        protected override MergeResult HandleDeleted(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            PlcProject actualPlcProject = (PlcProject)comparisonResult.ActualObject;
            IObjectStore actualObjectStore = actualPlcProject.Controller.GetService<IObjectStore>();
            DeleteOption(actualPlcProject, actualObjectStore);

            IArchiveFolder actualFile = (IArchiveFolder)actualObjectStore;
            actualFile.Archive.BeginUpdate();
            GetRepositoryForToolCommand actualGetRepositoryForToolCommand = new GetRepositoryForToolCommand(actualObjectStore, actualPlcProject.Controller, "MP");
            actualGetRepositoryForToolCommand.Execute();
            actualGetRepositoryForToolCommand.Repository.Remove();

            actualFile.Archive.EndUpdate();

            return comparisonResult.CreateMergeResult(parentResult);
        }

        /// <summary>
        /// Does nothing when the controller has no PROCONOS option.
        /// </summary>
        private static void DeleteOption(PlcProject actualPlcProject, IObjectStore actualObjectStore)
        {
            var actualProconosOption = PlcCompareHelpers.GetProconosOption(actualPlcProject.Controller);
            if (actualProconosOption != null)
            {
                DeleteOptionCommand deleteOptionCommand = new DeleteOptionCommand(actualObjectStore) { Option = actualProconosOption };
                deleteOptionCommand.Execute();
            }
        }

        /// <summary>
        /// Returns a finished result when at least one folder is missing, and null when both exist,
        /// which tells the caller to go on to the checksum test. Both missing gives None with no
        /// checksums; only actual missing gives Added with the compare checksum; only compare
        /// missing gives Deleted with the actual checksum.
        /// </summary>
        private static ComparisonResult WasAddedOrDeleted(IComparisonResult parentResult, IArchiveFolder actualFile, PlcProject comparePlcProject, IArchiveFolder compareFile, PlcProject actualPlcProject, string resultDisplayName)
        {
            if (actualFile == null && compareFile == null)
            {
                return new ComparisonResult(actualPlcProject, comparePlcProject, parentResult)
                {
                    DisplayName = resultDisplayName,
                    ChangeType = ChangeType.None
                };
            }

            if (actualFile == null)
            {
                comparePlcProject.CheckSum = PlcCompareHelpers.ComputeProjectChecksum(compareFile);
                return new ComparisonResult(actualPlcProject, comparePlcProject, parentResult)
                {
                    DisplayName = resultDisplayName,
                    ChangeType = ChangeType.Added
                };
            }

            if (compareFile == null)
            {
                actualPlcProject.CheckSum = PlcCompareHelpers.ComputeProjectChecksum(actualFile);
                return new ComparisonResult(actualPlcProject, comparePlcProject, parentResult)
                {
                    DisplayName = resultDisplayName,
                    ChangeType = ChangeType.Deleted
                };
            }
            return null;
        }

        /// <summary>
        /// The option is matched by its original name under the key "LandaliaControllers"; a null
        /// from the catalog makes the caller skip the add.
        /// </summary>
        private IOptionDescription FindOptionInCatalog(ICatalogService catalogService, IOptionDescription option)
        {
            var originalName = option.GetOriginalName();
            return catalogService.GetElement<IOptionDescription>(originalName, "LandaliaControllers");
        }

        /// <summary>
        /// Returns true only when the two hash strings match exactly. Both out values are always
        /// set, since both checksums are computed before the test.
        /// </summary>
        private bool ProjectFilesAreEqual(IArchiveFolder actualFile, IArchiveFolder compareFile, out string actualCheckSum, out string compareCheckSum)
        {
            actualCheckSum = PlcCompareHelpers.ComputeProjectChecksum(actualFile);
            compareCheckSum = PlcCompareHelpers.ComputeProjectChecksum(compareFile);

            if (actualCheckSum.Equals(compareCheckSum))
            {
                return true;
            }
            return false;
        }
    }
}
