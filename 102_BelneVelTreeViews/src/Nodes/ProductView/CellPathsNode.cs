/*
 * Tree node for all paths of a cell, listing a CellPathNode for each path that GetListItemNode
 * accepts. Non-path entries and paths whose path services report AddAxPath are left out.
 * GetListItemNode then returns null, so the base node marks skipped elements and handles later
 * list changes by rebuilding all children. The node shows fixed resource text, tooltip and icon,
 * cannot be renamed, and reports a wrapper around its display name as its object.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.Atoms.Path;

namespace BelneVel.TreeViews.Nodes.ProductView
{
    /// <summary>
    /// Tree node for paths of the cell
    /// </summary>
    class CellPathsNode : DomainObjectsListNode
    {
        /// <summary>
        /// Created on the first read of Object and reused afterwards.
        /// </summary>
        private StringWrapper obj;
        #region constructors

        internal CellPathsNode(ICell cell, NodeObject parentNode)
            : base(cell, parentNode, cell.Paths)
        {
        }

        #endregion
       
        #region properties

        public override object Object
        {
            get
            {
                return obj ?? (obj = new StringWrapper(this.DisplayName) );
            }
        }

        public override bool AllowRename
        {
            get
            {
                return false;
            }
        }

        public override string DisplayName
        {
            get
            {
                return Resources.CellPaths;
            }
            // Assignments are ignored; the name is read from resources on each call.
            set
            {
            }
        }

        public override object Image
        {
            get
            {
                return Resources.UnassignedPathsIcon;
            }
        }

        public override string ImageName
        {
            get
            {
                return "Resources.UnassignedPathsIcon";
            }
        }

        public override string ToolTipText
        {
            get
            {
                return Resources.CellPathsToolTip;
            }
        }

        #endregion
      
        #region methods

        protected override NodeObject GetListItemNode(IDomainObject originalObject)
        {
            var path = originalObject as IPath;
            if (path != null && !this.Provider.AtomsServices.GetPathServices(path).AddAxPath)
            {
                return new CellPathNode(path, this, path.MotionNodes);
            }
            return null;
        }
        #endregion
    }
}
