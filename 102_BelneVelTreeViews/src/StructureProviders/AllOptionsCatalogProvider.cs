/*
 * Shows an all-options catalog as a tree and turns selected nodes into drag data. The root node is
 * built from an ICatalog with a CatalogNodesLoader that this provider owns and disposes.
 * GetDragData tries three routes in order: a single tag that supplies its own drag data, then a
 * FileDrop list when every tag supports file drop, and otherwise each node's domain object is
 * matched by path to the object in the solution catalog with the same name. Those matches go to
 * the clipboard manager. The most recently constructed provider is exposed statically until it is
 * disposed.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using BelneVel.TreeViews.Nodes;
using BelneVel.TreeViews.Nodes.AllOptionsCatalog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace BelneVel.TreeViews.StructureProviders
{
    [UsedImplicitly]
    public class AllOptionsCatalogProvider : LandaliaTreeBaseViewProvider
    {
        private readonly CatalogNodesLoader nodesLoader;

        public AllOptionsCatalogProvider()
        {
            // The loader gets a back-reference to this provider and lives exactly as long as it,
            // being disposed in Dispose.
            nodesLoader = new CatalogNodesLoader(this);
            // Instance always holds the last constructed provider, and Dispose sets it back to
            // null.
            Instance = this;
        }

        public static AllOptionsCatalogProvider Instance { get; private set; }

        public override IDataObject GetDragData(object[] tags)
        {
            if (tags == null)
            {
                return null;
            }

            // Only a lone tag may choose its own payload; when several tags are selected, this
            // route is skipped even if they all implement ISupportCustomDrag.
            if (tags.Length == 1)
            {
                var supportCustomDrag = tags[0] as ISupportCustomDrag;
                if (supportCustomDrag != null)
                {
                    return supportCustomDrag.GetDragData();
                }
            }

            // All() is true for an empty array, so zero tags take the file-drop route and yield a
            // DataObject with an empty FileDrop array.
            if (tags.All(x => x is IFileDropSupport))
            {
                return GetDragDataForFileDropSupport(tags);
            }

            //Create list of drag objects
            var dragObjects = new List<object>(tags.Length);
            // Tags that are not tree nodes, have no domain object, or have no counterpart in the
            // solution are skipped silently, so dragObjects may be shorter than tags or empty.
            foreach (var tag in tags)
            {
                var treeNode = tag as LandaliaTreeBaseNode;
                if (treeNode == null)
                {
                    continue;
                }

                var selectedObject = GetObject(treeNode) as IDomainObject;
                if (selectedObject == null)
                {
                    continue;
                }

                var projectObject = GetProjectObjectFromAllOptionsCatalogObject(selectedObject);
                if (projectObject != null)
                {
                    dragObjects.Add(projectObject);
                }
            }

            return ObjectStore.ClipboardManager.GetDragData(dragObjects.ToArray());
        }

        /// <summary>
        /// Root and catalog nodes return their wrapped Object directly; every other node type falls
        /// back to the base lookup.
        /// </summary>
        public override object GetObject(NodeObject nodeObj)
        {
            if (nodeObj is RootCatalogsNode)
            {
                return nodeObj.Object;
            }
            if (nodeObj is CatalogNode)
            {
                return nodeObj.Object;
            }

            return base.GetObject(nodeObj);
        }

        internal override LandaliaTreeBaseRootNode CreateRootNode(IProject project)
        {
            //Super method must never be called
            return null;
        }

        protected override void Clean()
        {
            // Event subscriptions are released before the base cleanup runs.
            RegisterEvents(false);

            base.Clean();
        }

        /// <summary>
        /// An ICatalog builds a new root node and replaces RootNode; node instances that are passed
        /// in are returned unchanged.
        /// </summary>
        protected override NodeObject CreateNodeObject(object obj)
        {
            var catalog = obj as ICatalog;
            if (catalog != null)
            {
                RootNode = new RootCatalogsNode(nodesLoader, catalog);
                return RootNode;
            }

            var node = obj as LandaliaTreeBaseNode;
            if (node != null)
            {
                return node;
            }

            return base.CreateNodeObject(obj);
        }

        protected override void Dispose(bool disposing)
        {
            nodesLoader.Dispose();
            Instance = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// A project merge triggers no work in this view.
        /// </summary>
        protected override void OnProjectMerged(object sender, ContextValueChangedEventArgs e)
        {
        }

        private IDomainObject GetProjectObjectFromAllOptionsCatalogObject(IDomainObject allOptionsCatalogObject)
        {
            var rootCatalog = allOptionsCatalogObject.Root();

            if (allOptionsCatalogObject == null)
            {
                return null;
            }

            // The path is relative to the root catalog and is split on '/' into segments; for
            // example, "A/B" is passed to Select as "A" then "B".
            var path = rootCatalog.RelativePath(allOptionsCatalogObject);
            // If the solution has no catalog with the root catalog's name, null is returned, so
            // the object is left out of the drag.
            if (!ObjectStore.Solution.Catalogs.ContainsKey(rootCatalog.Name))
            {
                return null;
            }

            return ObjectStore.Solution.Catalogs[rootCatalog.Name].Select(path.Split('/')) as IDomainObject;
        }

        private static IDataObject GetDragDataForFileDropSupport(object[] tags)
        {
            var dragObjects = tags.OfType<LandaliaTreeBaseNode>().ToList();

            foreach (var node in dragObjects)
            {
                // If one selected node is the parent of another, no drag data is produced at all.
                if (dragObjects.Any(x => node.ParentNode == x))
                {
                    return null;
                }
            }

            var fileDropSupport = tags.OfType<IFileDropSupport>();

            var data = new DataObject();
            // Each tag's PrepareFile result becomes one FileDrop entry, in tag order.
            data.SetData(DataFormats.FileDrop, fileDropSupport.Select(x => x.PrepareFile()).ToArray());
            return data;
        }
    }
}
