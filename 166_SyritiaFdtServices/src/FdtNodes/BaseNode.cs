/*
 * Wraps one project node as a tree node for a structure view. Its child list holds the node's
 * visible children, and each hidden child is replaced by that child's own children. RefreshNode
 * walks the wrapper tree depth-first through the provider and rebuilds each list. It raises a
 * Reset list change only when the order or members actually differ. Drag-and-drop asks the project
 * node to accept each dropped node, then hands only device proxies to the provider, and the edit
 * right is looked up once and cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.Fdt.Container.Utils;

namespace Syritia.Fdt.Services.FdtNodes
{
    /// <summary>
    /// Stellt einen Knoten im Strukturbaum im FDT Fenster dar.
    /// </summary>
    class BaseNode : NodeObject
    {
        /// <summary>
        /// The wrapped model node, which supplies the name, icon, visibility and children.
        /// </summary>
        private readonly IProjectNode projectNode;
        /// <summary>
        /// Filled in place by UpdateInnerList, so the instance exposed through InnerList stays the
        /// same for the node's lifetime.
        /// </summary>
        private readonly List<IProjectNode> innerList = new List<IProjectNode>();
        /// <summary>
        /// Null until UserIsAuthorized is first read, then holds the cached answer.
        /// </summary>
        private bool? userIsAuthorized; // could be null

        protected BaseNode(IProjectNode projectNode, IStructureProvider structureProvider) : base(structureProvider)
        {
            this.projectNode = projectNode;
            // Runs after projectNode is assigned because the list is built from
            // ProjectNode.Children.
            UpdateInnerList();
        }

        /// <summary>
        /// Null when Provider is some other structure provider.
        /// </summary>
        protected FDTStructureProvider FDTStructureProvider => Provider as FDTStructureProvider;

        protected override IList InnerList => innerList;

        internal IProjectNode ProjectNode => projectNode;
       
        public IProjectNode Tag => ProjectNode;    //Implementierung von INodeTag

        protected bool UserIsAuthorized
        {
            get
            {
                // The right is queried only on first access, so a later change of rights is not
                // seen by this node.
                if (!userIsAuthorized.HasValue)
                {
                    // Defaults to authorized when there is no structure provider of this type or
                    // no authorization service.
                    var hasRight = true;
                    if ((FDTStructureProvider != null) && (FDTStructureProvider.AuthorizationService != null))
                        hasRight = FDTStructureProvider.AuthorizationService.HasRight("Project.Edit", null);
                    userIsAuthorized = hasRight;
                }
                return userIsAuthorized.Value;
            }
        }


        public override bool AllowRename => true;

        public virtual Color GetTextColor(Color defaultColor)
        {                                                   
            return defaultColor;
        }

        public virtual Font GetFont(Font defaultFont)
        {
            return defaultFont;
        }

        public override int Count => innerList.Count;

        public override string DisplayName
        {
            get
            {
                return ProjectNode.Name;
            }
            set
            {
                // The model is renamed first, then the container is told, then bindings are
                // notified of "DisplayName".
                ProjectNode.Name = value;
                ProjectNode.SyritiaFdtContainer.ForceProjectNodeNameChanged(ProjectNode);
                DisplayNameChanged();                
            }
        }

        public override string EditableDisplayName => ProjectNode.Name;

        public override object Image => DtmImageListHelper.GetIconFromProjectNode(ProjectNode);

        public override string ImageName => ProjectNode.SystemTag;

        public override object Object => ProjectNode;   //Implementierung von INodeWrapper

        public override object Parent => ProjectNode.Parent;  //Implementierung von INodeWrapper

        public override void Add(IDataObject dataObject, int index)
        {
            // The index is not used; dropped nodes that are not an IDtmProxy are skipped without
            // notice.
            foreach (IProjectNode projectNode in FDTStructureProvider.GetDroppedData(dataObject))
            {
                var dtmProxy = projectNode as IDtmProxy;
                if (dtmProxy != null)
                    FDTStructureProvider.AddChild(dtmProxy, ProjectNode);
            }
        }

        public override void Move(IDataObject dataObject, int index)
        {
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            // A null drop is refused, and one node the target rejects refuses the whole drop,
            // while an empty drop is accepted.
            var droppedNodes = FDTStructureProvider.GetDroppedData(dataObject);
            if (droppedNodes == null)
                return false;
            foreach (var projectNode in droppedNodes)
            {
                // The reason text filled in by CanAdd is discarded here.
                var msg = string.Empty;
                if (!ProjectNode.CanAdd(projectNode, ref msg))
                    return false;
            }
            return true;
        }

        public void DisplayNameChanged()
        {
            OnPropertyChanged(this, new PropertyChangedEventArgs("DisplayName"));
        }

        public virtual OverlayIcon GetOverlayIcon()
        {
            return OverlayIcon.None;
        }

        internal void AssignedToTag()
        {
            OnAssignedToTag();
        }

        internal void UnassignedFromTag()
        {
            OnUnassignedFromTag();
        }


        protected override bool IsVisible(object obj)
        {
            // The answer comes from the wrapped node; the obj argument is not consulted.
            return ProjectNode.IsVisible;
        }

        internal void RefreshNode()
        {           
            // Children are refreshed before this node rebuilds its own list. The walk follows the
            // model's children, including hidden ones, but only those that have a BaseNode
            // wrapper.
            foreach (IProjectNode node in ProjectNode.Children)
            {
                BaseNode childNode = Provider.GetNodeObject(node) as BaseNode;
                if (childNode != null)
                   childNode.RefreshNode();
            }

            // Build a new list
            IList newInnerList = new ArrayList();
            // Built into a separate list so the current one can still be compared against it.
            CreateListFromVisibleChildren(newInnerList);
            // Check if the new and the old list have changed
            if (IsListChanged(newInnerList))
            {
                // List has been changed
                // Update real inner list
                UpdateInnerList();
                // Refresh all bindings
                try
                {
                    // Maybe the treeview is not visible anymore
                    // which will cause an Exception       
                    RaiseListChangedEvent(new ListChangedEventArgs(ListChangedType.Reset, -1));
                }
                catch (Exception)
                {
                }
            }                        
        }

        /// <summary>
        /// The comparison is order-sensitive and uses Equals. For example, old [A, B] against new
        /// [B, A] differs at index 0 and returns true.
        /// </summary>
        private bool IsListChanged(IList newInnerList)
        {
            // Check of the new list is differnt from the current list
            if (Count != newInnerList.Count)
                return true;
            
            for(int i=0; i<Count; i++)
            {
                if (InnerList[i].Equals(newInnerList[i]) == false)
                    return true;
            }

            return false;
        }

        private void CreateListFromVisibleChildren(IList list)
        {
            // Clear the list
            list.Clear();
            // Only add visible nodes

            foreach (IProjectNode node in this.ProjectNode.Children)
            {
                // Only one level is flattened. If the children are A (visible) and B (hidden, with
                // B1 and B2), the list becomes [A, B1, B2], and B1 and B2 are added whatever their
                // own visibility.
                if (node.IsVisible)
                {
                    list.Add(node);
                }
                else
                {
                    // Try Add Childrens from this node, exclude it self
                    foreach (IProjectNode child in node.Children)
                    {
                        list.Add(child);
                    }
                }
            }
               
        }

        // Update the inner list from the model
        protected override void UpdateInnerList()
        {           
            // Writes into the existing inner list, which CreateListFromVisibleChildren clears
            // first.
            CreateListFromVisibleChildren(InnerList);              
        }

        internal void RaisePropertyChangedEvent(PropertyChangedEventArgs e)
        {
            OnPropertyChanged(this, e);
        }

        internal void RaisePropertyChangedEvent()
        {
            RaisePropertyChangedEvent(new PropertyChangedEventArgs(string.Empty));
        }

        internal void RaiseListChangedEvent(ListChangedEventArgs e)
        {
            OnListChanged(this, e);
        }

        protected virtual void OnObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangedEvent(e);
        }

        protected override void OnAssignedToTag()
        {           
            // Inform the user interface about changed list
            UpdateInnerList();
            // Reset with index -1 tells listeners to reread the whole list rather than a single
            // item.
            RaiseListChangedEvent(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void OnUnassignedFromTag()
        {
        
        }

    }
}
