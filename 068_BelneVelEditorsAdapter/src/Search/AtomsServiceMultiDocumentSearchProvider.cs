/*
 * Searches the external files of the cell loaded in the atoms services. It is offered only while a
 * solution is open, a cell exists and the active workspace is a project workspace. Search gathers
 * the cell's own external files plus those of every device controller. It keeps the files whose
 * archive folder path has an extension listed in SupportedExtensions, ignoring case, and hands
 * each one to the base class's SearchInExternalFile. Results are streamed lazily through nested
 * iterators.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces.Search;
using BelneVel.EditorsAdapter.Common.Search;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.EditorsAdapter.Search
{
    public class AtomsServiceMultiDocumentSearchProvider : MultiDocumentSearchProvider
    {
        private readonly IAtomsServices atomsServices;
        private readonly IWorkspaceManagement workspaceManagement;

        public AtomsServiceMultiDocumentSearchProvider(
            IUIFramework2 uiFramework2,
            IObjectStore objectStore,
            [NotNull] IEditorEnvironment editorEnvironment,
            [NotNull] IAtomsServices atomsServices,
            [NotNull] IWorkspaceManagement workspaceManagement,
            ISyritiaConfigurationService configurationService)
            : base(uiFramework2, editorEnvironment, objectStore, configurationService)
        {
            // These checks fail fast because IsAvailableForWorkVisual dereferences both fields
            // without testing them.
            if (atomsServices == null)
            {
                throw new ArgumentNullException("atomsServices");
            }

            if (workspaceManagement == null)
            {
                throw new ArgumentNullException("workspaceManagement");
            }

            this.atomsServices = atomsServices;
            this.workspaceManagement = workspaceManagement;
        }

        public override bool IsAvailable
        {
            get
            {
                return IsAvailableForWorkVisual();
            }
        }

        public override IEnumerable<ISearchResult> Search(string text, int startOffset)
        {
            // Search is an iterator, so this check runs on first enumeration, not at the call.
            // With no cell the sequence is empty.
            if (atomsServices != null && atomsServices.TheCell != null)
            {
                foreach (var item in this.SearchInCell(text))
                {
                    yield return item;
                }
            }
        }

        private static IEnumerable<IExternalFile> GetFilesFromCell(BelneVel.Atoms.ICell theCell)
        {
            // Cell-level files come first, then each controller's in enumeration order. Duplicates
            // are kept.
            List<IExternalFile> files = new List<IExternalFile>();
            files.AddRange(theCell.ExternalFiles);
            foreach (IDeviceController controller in theCell.DeviceControllers)
            {
                files.AddRange(controller.ExternalFiles);
            }

            return files;
        }

        private bool IsAvailableForWorkVisual()
        {
            // The && chain short-circuits left to right, so TheCell and the workspace are looked
            // at only once the solution is open.
            return atomsServices.ObjectStore.Solution.IsOpen && atomsServices.TheCell != null && WorkSpaces.IsProjectWorkSpace(workspaceManagement.ActiveWorkspace);
        }

        private IEnumerable<ISearchResult> SearchInCell(string text)
        {
            // Works on a copied list, so the cell's collections are read once before any file is
            // searched.
            var externalFiles = GetFilesFromCell(atomsServices.TheCell).ToList();

            foreach (var externalFile in externalFiles)
            {
                // Path.GetExtension keeps the leading dot, e.g. .SRC from a path ending in
                // Prog.SRC. With OrdinalIgnoreCase it matches a listed .src.
                if (this.SupportedExtensions.Contains(Path.GetExtension(externalFile.ArchiveFolderPath), StringComparer.OrdinalIgnoreCase))
                {
                    foreach (var item in this.SearchInExternalFile(externalFile, text))
                    {
                        yield return item;
                    }
                }
            }
        }
    }
}
