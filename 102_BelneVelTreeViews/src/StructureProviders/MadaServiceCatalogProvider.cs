/*
 * Shows a machine service catalog as a tree. An ICatalog becomes a RootNode built from this
 * provider, the catalog and an IMachineCatalogService taken from the provider's services. Node
 * instances that are passed in are returned unchanged. Deletion is refused for every node, and
 * root, group and machine nodes return their wrapped object directly. Disposal runs Clean, so
 * event unsubscription and clearing Mapping happen before base disposal.
 */
using System;
using System.Windows.Forms;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.TreeViews.Nodes;
using BelneVel.TreeViews.Nodes.MachineService;

namespace BelneVel.TreeViews.StructureProviders
{
    public class MadaServiceCatalogProvider : LandaliaTreeBaseViewProvider
    {
        /// <summary>
        /// Deletion is refused whatever the node type.
        /// </summary>
        public override bool CanDelete(NodeObject nodeObj)
        {
            return false;
        }

        public override object GetObject(NodeObject nodeObj)
        {
            if (nodeObj is RootNode)
            {
                return nodeObj.Object;
            }
            if (nodeObj is GroupNode)
            {
                return nodeObj.Object;
            }
            if (nodeObj is MachineNode)
            {
                return nodeObj.Object;
            }

            return base.GetObject(nodeObj);
        }

        /// <summary>A catalog view is rooted at its catalog, never at a project.</summary>
        internal override LandaliaTreeBaseRootNode CreateRootNode(IProject project) => null;

        protected override void Clean()
        {
            RegisterEvents(false);
            // Mapping is cleared as well, so a rebuilt tree starts with no entries left over from
            // the previous one.
            Mapping.Clear();
            base.Clean();
        }

        protected override NodeObject CreateNodeObject(object obj)
        {
            var catalog = obj as ICatalog;
            if (catalog != null)
            {
                // The looked-up service is passed to the root node together with the catalog.
                var service = GetService<IMachineCatalogService>(false);
                RootNode = new RootNode(this, catalog, service);
                return RootNode;
            }

            var node = obj as LandaliaTreeBaseNode;
            if (node != null)
            {
                return node;
            }
            return base.CreateNodeObject( obj);
        }

        protected override void Dispose(bool disposing)
        {
            // Dispose reuses Clean, so events and Mapping are released before the base disposal.
            Clean();
            
            base.Dispose(disposing);
        }

    }

}
