/*
 * Copies resource data from a catalog controller's resource lists into the matching entries of a
 * project controller's lists, for every signal of every KRC group. For each signal it picks the
 * signal that carries resources, which is the KRC side of a connection. It then loads the named
 * list from both controllers and caches it. It finds the catalog entry by target index, shifted by
 * the change of the group's start index. Finally it overwrites data type, calibration factor and
 * descriptions on the project entry. Edited groups also merge the signals of their original group.
 * The caches last as long as the handler, so each list name is looked up once.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler.IoOffset;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{
    internal class MergeResourcesHandler
    {
        private readonly IDeviceController catalogController;
        /// <summary>
        /// Catalog resource items keyed by resource list name. A null value records that the
        /// catalog has no list of that name.
        /// </summary>
        private readonly IDictionary<string, IDomainObjectList<IResourceListElement>> catalogLists = new Dictionary<string, IDomainObjectList<IResourceListElement>>(4);
        private readonly ObservableCollection<IKrcGroup> krcGroups;
        /// <summary>
        /// Same cache for the project controller, filled the same way.
        /// </summary>
        private readonly IDictionary<string, IDomainObjectList<IResourceListElement>> projectLists = new Dictionary<string, IDomainObjectList<IResourceListElement>>(4);
        private readonly IDeviceController projectController;

        public MergeResourcesHandler(IDeviceController catalogController, IDeviceController projectController,
            ObservableCollection<IKrcGroup> krcGroups)
        {
            this.catalogController = catalogController;
            this.projectController = projectController;
            this.krcGroups = krcGroups;
        }

        public void MergeResources()
        {
            foreach (var krcGroup in krcGroups)
            {
                krcGroup.Signals.ForEach(signal =>
                {
                    // The connected signal is merged first, then the original group's signals of
                    // an edited group.
                    MergeResourceForSignal(catalogController, projectController, signal.ConnectedSignal, krcGroup);
                    if (signal is IEditableIndexKrcGroup editSignal)
                    {
                        foreach (var originalSignal in editSignal.OriginalGroup.Signals)
                        {
                            MergeResourceForSignal(catalogController, projectController, originalSignal, krcGroup);
                        }
                    }
                });
            }
        }

        private static void AddResourceToCatalogList(IDeviceController catalogController,
            IDictionary<string, IDomainObjectList<IResourceListElement>> catalogLists, ISignal krcSignal)
        {
            // Only the first request for a name queries the controller. Later calls reuse the
            // cached entry, even a null one.
            if (!catalogLists.ContainsKey(krcSignal.ResourceListName))
            {
                var resourceDescription = GetResourceList(catalogController, krcSignal.ResourceListName);
                // The key is added even when the list is missing, so the indexer lookups in
                // MergeResourceForSignal always find it.
                catalogLists.Add(krcSignal.ResourceListName, resourceDescription?.Items);
            }
        }

        private static void CopyProperty(IDomainObject sourceObject, IDomainObject destObject, string propertyName)
        {
            // Properties missing on the catalog object are skipped, leaving the project value as
            // it was.
            if (!sourceObject.ContainsProperty(propertyName))
            {
                return;
            }

            destObject.SetProperty(propertyName, sourceObject.GetPropertyValue<object>(propertyName));
        }

        private static IResourceListDescription GetResourceList(IDeviceController deviceController,
            string resourceListName)
        {
            return deviceController.Resources.Contains(resourceListName)
                ? deviceController.Resources[resourceListName]
                : null;
        }

        private static void ReplaceCatalogDescriptions(IResourceListElement catalogItem, IResourceListElement projectItem)
        {
            var catalogDescriptions = catalogItem.Descriptions;
            // An empty catalog description set keeps the project's descriptions instead of wiping
            // them.
            if (!catalogDescriptions.Any())
            {
                return;
            }

            var projectDescriptions = projectItem.Descriptions;
            projectDescriptions.Clear();
            catalogDescriptions.ForEach(x => projectDescriptions.Add(x));
        }

        private void MergeResourceForSignal(IDeviceController catalogController, IDeviceController projectController,
            ISignal signal, IKrcGroup krcGroup)
        {
            ISignal signalWithResources;
            if (signal.Connection == null)
            {
                signalWithResources = signal;
            }
            else
            {
                // If Signal1 is not a KRC signal, Signal2 is used, whether or not it is one.
                signalWithResources = signal.Connection.Signal1.IsKrcSignal
                    ? signal.Connection.Signal1
                    : signal.Connection.Signal2;
            }

            AddResourceToCatalogList(catalogController, catalogLists, signalWithResources);
            AddResourceToCatalogList(projectController, projectLists, signalWithResources);
            // With KrcStartIndex 10 and KrcStartIndexNew 15 the offset is 5. A signal at index 17
            // then takes catalog target index 12.
            var indexOffset = krcGroup.KrcStartIndexNew - krcGroup.KrcStartIndex;
            // Both indexer lookups succeed because the two calls above have just ensured the key.
            MergeResourceLists(catalogLists[signalWithResources.ResourceListName],
                projectLists[signalWithResources.ResourceListName], signalWithResources.Index - indexOffset,
                signalWithResources.Index);
        }

        private void MergeResourceLists(IDomainObjectList<IResourceListElement> catalogList, IDomainObjectList<IResourceListElement> projectList, int catalogIndex,
            int projectIndex)
        {
            if (catalogList == null || projectList == null)
            {
                return;
            }

            // The catalog entry is found by its TargetIndex, while the project entry is found by
            // position.
            var catalogItem = catalogList.FirstOrDefault(item => item.TargetIndex == catalogIndex);
            if (catalogItem == null)
            {
                return;
            }

            // The project list is addressed as 1-based, so index 1 is element 0.
            var projectItem = projectList[projectIndex - 1];
            CopyProperty(catalogItem, projectItem, "DataType");
            CopyProperty(catalogItem, projectItem, "CalibrationFactor");
            ReplaceCatalogDescriptions(catalogItem, projectItem);
        }
    }
}
