// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>
    /// Node of the host's model trees: shows one source object, holds its child nodes, and is
    /// connected to its source while it is shown.
    /// </summary>
    public class TreeNode : PropertyChangedBase, ITreeNode
    {
        protected INamed _source;

        protected bool _sourceConnected;

        protected ITreeViewModel _ownerTree;

        private readonly ObservableCollection<TreeNode> children = new ObservableCollection<TreeNode>();
        private bool isExpanded;
        private string description;
        private object content;
        private IList contextMenu;
        private ObservableCollectionEx<IActionItem> menuItems = new ObservableCollectionEx<IActionItem>();

        public TreeNode(INamed source, TreeNodeType treeNodeType, ITreeViewModel ownerTree)
        {
            _source = source;
            TreeNodeType = treeNodeType;
            _ownerTree = ownerTree;
        }

        public INamed Source => _source;

        object ITreeNode.Source => _source;

        public TreeNode Parent { get; private set; }

        ITreeNode ITreeNode.Parent => Parent;

        public TreeNodeType TreeNodeType { get; }

        public ObservableCollection<TreeNode> Children => children;

        public virtual object Content
        {
            get => content ?? _source?.Name;
            set
            {
                content = value;
                RaisePropertyChanged(nameof(Content));
            }
        }

        public virtual string Description
        {
            get => description;
            set
            {
                description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        public virtual string Icon { get; set; }

        public virtual string IconOpen { get; set; }

        /// <summary>The icon shown now: the open icon while expanded (when there is one).</summary>
        public string IconResolved => IsExpanded && !string.IsNullOrEmpty(IconOpen) ? IconOpen : Icon;

        public virtual IList ContextMenu
        {
            get => contextMenu;
            set
            {
                contextMenu = value;
                RaisePropertyChanged(nameof(ContextMenu));
            }
        }

        public ObservableCollectionEx<IActionItem> MenuItems
        {
            get => menuItems;
            set
            {
                menuItems = value;
                RaisePropertyChanged(nameof(MenuItems));
            }
        }

        public virtual bool IsCloneable { get; set; } = true;

        public virtual bool IsRemovable { get; set; } = true;

        public virtual bool IsMarker => false;

        public bool IsExpandable => children.Count > 0;

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value)
                {
                    return;
                }

                isExpanded = value;
                if (value)
                {
                    OnExpanded();
                }
                else
                {
                    OnCollapsed();
                }

                RaisePropertyChanged(nameof(IsExpanded));
                RaisePropertyChanged(nameof(IconResolved));
            }
        }

        /// <summary>Whether Content shows the description instead of the source name.</summary>
        protected virtual bool IsContentDescription => false;

        public void RaisePropertyChanged(string propertyName) => NotifyOfPropertyChange(propertyName);

        public virtual void Accept(VisitorBase visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>Starts following the source (the node is shown).</summary>
        public virtual void ConnectSource()
        {
            _sourceConnected = true;
        }

        /// <summary>Stops following the source (the node is no longer shown).</summary>
        public virtual void DisconnectSource()
        {
            _sourceConnected = false;
        }

        public void AddChild(TreeNode node, bool constructingSubTree = false)
        {
            AddChild(node, null, constructingSubTree);
        }

        /// <summary>Adds the node after the given sibling (at the end when none is given).</summary>
        public void AddChild(TreeNode node, TreeNode after, bool constructingSubTree)
        {
            node.Parent = this;
            var index = after == null ? -1 : children.IndexOf(after);
            if (index < 0)
            {
                children.Add(node);
            }
            else
            {
                children.Insert(index + 1, node);
            }

            if (!constructingSubTree && _sourceConnected)
            {
                node.ConnectSource();
            }

            RaisePropertyChanged(nameof(IsExpandable));
        }

        /// <summary>Removes the child; a node that is not removable stays unless forced.</summary>
        public bool RemoveChild(TreeNode node, bool skipConfirm, bool forced = false)
        {
            if (node == null || (!forced && !node.IsRemovable) || !children.Remove(node))
            {
                return false;
            }

            node.DisconnectSource();
            node.Parent = null;
            RaisePropertyChanged(nameof(IsExpandable));
            return true;
        }

        public void ClearChildren()
        {
            foreach (var child in children)
            {
                child.DisconnectSource();
                child.Parent = null;
            }

            children.Clear();
            RaisePropertyChanged(nameof(IsExpandable));
        }

        public int FindChild(TreeNode node) => children.IndexOf(node);

        public void MoveChild(int oldIndex, int newIndex)
        {
            if (oldIndex >= 0 && newIndex >= 0 && oldIndex < children.Count && newIndex < children.Count && oldIndex != newIndex)
            {
                children.Move(oldIndex, newIndex);
            }
        }

        public virtual bool CanAcceptData(IDataObject data, int position = -1) => false;

        public virtual bool AcceptDrop(ITreeNode dragData, int position) => false;

        public virtual void DropNode(ITreeNode dragSource)
        {
        }

        public virtual void DropNode(ITreeNode dragSource, int index, ITreeNode dropTarget, DropType dropType)
        {
        }

        public virtual void OnExpanded()
        {
        }

        public virtual void OnCollapsed()
        {
        }

        public virtual void OnContextMenuOpening(ContextMenuEventArgs e)
        {
        }

        public virtual void OnRemoveButtonClick(MouseButtonEventArgs e)
        {
        }
    }
}
