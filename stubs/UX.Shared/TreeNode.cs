// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections;
using System.Runtime.CompilerServices;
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
    /// <summary>The node of the host's model trees (statements, components); a node of its tree view.</summary>
    public class TreeNode : TreeNodeEx, ITreeNode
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
            base.Source = source;
            TreeNodeType = treeNodeType;
            _ownerTree = ownerTree;
        }

        public new INamed Source => _source;

        public new TreeNode Parent { get; private set; }

        ITreeNode ITreeNode.Parent => Parent;

        public TreeNodeType TreeNodeType { get; }

        public new ObservableCollection<TreeNode> Children => children;

        public new virtual object Content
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

        public new virtual IList ContextMenu
        {
            get => contextMenu;
            set
            {
                contextMenu = value;
                base.ContextMenu = value;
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

        protected override bool GetIsExpandable() => children.Count > 0;

        public bool HasChildren => children.Count > 0;

        /// <summary>Whether the node's host object still exists.</summary>
        public virtual bool IsValid => _source is IStatement statement ? statement.IsValid : !(_source is IWrapper wrapper) || wrapper.IsValid;

        protected virtual bool IsContentDescription => false;

        /// <summary>Tells bound views that the property changed.</summary>
        public void NotifyOfPropertyChange([CallerMemberName] string propertyName = null) => RaisePropertyChanged(propertyName);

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
        /// <summary>Inserts the node at the index among the children (at the end when the index is past them).</summary>
        public void AddChild(TreeNode node, int index)
        {
            var after = index <= 0 || children.Count == 0 ? null : children[System.Math.Min(index, children.Count) - 1];
            if (index <= 0 && children.Count > 0)
            {
                node.Parent = this;
                ((TreeNodeEx)node).Parent = this;
                children.Insert(0, node);
                ChildCollection.Insert(0, node);
                if (_sourceConnected)
                {
                    node.ConnectSource();
                }

                RaisePropertyChanged(nameof(IsExpandable));
                return;
            }

            AddChild(node, after, false);
        }

        public void AddChild(TreeNode node, TreeNode after, bool constructingSubTree)
        {
            node.Parent = this;
            ((TreeNodeEx)node).Parent = this;
            var index = after == null ? -1 : children.IndexOf(after);
            if (index < 0)
            {
                children.Add(node);
                ChildCollection.Add(node);
            }
            else
            {
                children.Insert(index + 1, node);
                ChildCollection.Insert(index + 1, node);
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

            ChildCollection.Remove(node);
            node.DisconnectSource();
            node.Parent = null;
            ((TreeNodeEx)node).Parent = null;
            RaisePropertyChanged(nameof(IsExpandable));
            return true;
        }

        public void ClearChildren()
        {
            foreach (var child in children)
            {
                child.DisconnectSource();
                child.Parent = null;
                ((TreeNodeEx)child).Parent = null;
            }

            children.Clear();
            ChildCollection.Clear();
            RaisePropertyChanged(nameof(IsExpandable));
        }

        public int FindChild(TreeNode node) => children.IndexOf(node);

        public void MoveChild(int oldIndex, int newIndex)
        {
            if (oldIndex >= 0 && newIndex >= 0 && oldIndex < children.Count && newIndex < children.Count && oldIndex != newIndex)
            {
                children.Move(oldIndex, newIndex);
                ChildCollection.Move(oldIndex, newIndex);
            }
        }

        public override bool CanAcceptData(IDataObject data, int position = -1) => false;

        public virtual bool AcceptDrop(ITreeNode dragData, int position) => false;

        public virtual void DropNode(ITreeNode dragSource)
        {
        }

        public virtual void DropNode(ITreeNode dragSource, int index, ITreeNode dropTarget, DropType dropType)
        {
        }

        public override void OnExpanded()
        {
            RaisePropertyChanged(nameof(IconResolved));
        }

        public override void OnCollapsed()
        {
            RaisePropertyChanged(nameof(IconResolved));
        }

        public override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
        }

        public virtual void OnRemoveButtonClick(MouseButtonEventArgs e)
        {
        }
    }
}
