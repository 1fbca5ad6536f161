/*
 * Merges a catalog controller's ProConOS content into a project controller. Merge runs three steps
 * in order: it adds catalog ProConOS options only when the project has none, replaces three named
 * signal groups and two property nodes with the catalog's entries, and swaps the project's
 * repository folder in its object store for a copy of the catalog's. Both replace helpers remove
 * the target entry before adding the source one, so a name the catalog lacks ends up absent from
 * the project.
 */
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Common.OptionPackage.Helper;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{
    public class ControllerProConOSHandler : IControllerProConOSHandler
    {
        public bool HasProConOSOption(IDeviceController controller)
        {
            // True as soon as at least one ProConOS option is found on the controller.
            return ProConOSHandler.GetProConOsOptions(controller).Any();
        }

        public void Merge(IDeviceController catalogDeviceController, IObjectStore catalogObjectStore, IDeviceController projectController, IObjectStore projectObjectStore)
        {
            MergeProConOSOption(catalogDeviceController, projectController);            
            MergeProConOSData(catalogDeviceController, projectController);
            MergeProConOSProject(projectController, projectObjectStore, catalogDeviceController, catalogObjectStore);
        }

        public void MergeProConOSData(IDeviceController catalogDeviceController, IDeviceController projectController)
        {
            var sourceSignalGroups = catalogDeviceController.SignalGroups;
            var targetSignalGroups = projectController.SignalGroups;
            ReplaceSignalGroup(sourceSignalGroups, targetSignalGroups, "KrcVariablesAdapter");
            ReplaceSignalGroup(sourceSignalGroups, targetSignalGroups, "@MP");
            ReplaceSignalGroup(sourceSignalGroups, targetSignalGroups, "@MPSegments");

            var sourceControllerNodes = catalogDeviceController.PropertiesRoot.Nodes;
            var targetControllerNodes = projectController.PropertiesRoot.Nodes;
            ReplaceNode(sourceControllerNodes, targetControllerNodes, "ProConOs");
            ReplaceNode(sourceControllerNodes, targetControllerNodes, "ProConOsNco");
        }

        private void MergeProConOSOption(IDeviceController catalogDeviceController, IDeviceController projectController)
        {
            // Options are copied only when the project has none at all; a project with any option
            // keeps its own set untouched.
            if (!HasProConOSOption(projectController))
            {
                ProConOSHandler.GetProConOsOptions(catalogDeviceController).ForEach(option => projectController.Options.Add(option));
            }
        }

        private static void ReplaceSignalGroup(IDomainObjectList<ISignalsGroup> sourceSignalGroups, IDomainObjectList<ISignalsGroup> targetSignalGroups, string name)
        {
            // Removal comes first and does not depend on the source, so a group present in the
            // project but missing from the catalog is deleted and not replaced.
            if (targetSignalGroups.Contains(name))
            {
                targetSignalGroups.Remove(targetSignalGroups[name]);
            }
            if (sourceSignalGroups.Contains(name))
            {
                targetSignalGroups.Add(sourceSignalGroups[name]);
            }
        }

        private static void ReplaceNode(IDomainObjectList<IPropertiesNode> sourceControllerNodes, IDomainObjectList<IPropertiesNode> targetControllerNodes, string name)
        {
            // Same remove-then-add rule as ReplaceSignalGroup, applied to the top-level nodes of
            // the properties root.
            if (targetControllerNodes.Contains(name))
            {
                targetControllerNodes.Remove(targetControllerNodes[name]);
            }
            if (sourceControllerNodes.Contains(name))
            {
                targetControllerNodes.Add(sourceControllerNodes[name]);
            }
        }

        private static void MergeProConOSProject(IDeviceController targetController, IObjectStore targetObjectStore, IDeviceController sourceController, IObjectStore sourceObjectStore)
        {
            // The project's folder and property are removed before the catalog folder is checked,
            // so if the catalog has none the project ends with neither.
            DeleteRepository(targetController, targetObjectStore);
            var sourceFolder = GetRepositoryFolder(sourceController, sourceObjectStore, false);
            if (sourceFolder != null)
            {
                // Passing true creates the target folder when it does not exist; the old one was
                // already removed above.
                var targetFolder = GetRepositoryFolder(targetController, targetObjectStore, true);
                sourceFolder.Copy(targetFolder, true);
                // Records the copied folder's full name under the MpToolName property, which
                // DeleteRepository later clears.
                targetController.CreateProperty(ProjectsHandler.MpToolName, targetFolder.FullName);
            }
        }

        private static void DeleteRepository(IDomainObject controller, IObjectStore objectStore)
        {
            var mpFolder = GetRepositoryFolder(controller, objectStore, false);
            if (mpFolder != null)
            {
                mpFolder.Remove();
            }
            // The property is deleted independently of the folder, so a stale property is cleared
            // even when the folder is already gone.
            if (controller.ContainsProperty(ProjectsHandler.MpToolName))
            {
                controller.DeleteProperty(ProjectsHandler.MpToolName);
            }
        }

        private static IArchiveFolder GetRepositoryFolder(IDomainObject controller, IObjectStore objectStore, bool createIfNotExist)
        {
            // The object store must also implement IArchiveFolder; otherwise this cast throws
            // InvalidCastException.
            IArchiveFolder objectStoreFolder = (IArchiveFolder)objectStore;
            // The folder path is the controller's root path, a backslash, then the MpToolName
            // value.
            string path = 
                ExternalFilesUtilities.GetRootPath(controller) +
                "\\" +
                ProjectsHandler.MpToolName;
            if (objectStoreFolder.FolderExists(path))
            {
                return objectStoreFolder.GetFolder(path);
            }
            else if (createIfNotExist)
            {
                return objectStoreFolder.CreateFolder(path);
            }
            // Null when the folder is absent and creation was not requested; both callers test for
            // null before using the result.
            return null;
        }
    }
}
