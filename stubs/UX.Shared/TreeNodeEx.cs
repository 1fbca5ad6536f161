// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelveVo.UX.Shared
{
    /// <summary>
    /// Node of the host's tree view: content, children, expand state, context menu and the data
    /// it hands to drag and drop.
    /// </summary>
    public partial class TreeNodeEx : INotifyPropertyChanged, ICloneable
    {
        private bool isExpanded;
        private bool isVisible = true;
        private IEnumerable contextMenu;

        public TreeNodeEx()
        {
            ChildCollection = new TreeNodeCollectionEx(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The child nodes; nodes added get this node as parent.</summary>
        public TreeNodeCollectionEx ChildCollection { get; }

        public IList<TreeNodeEx> Children => ChildCollection;

        public TreeNodeEx Parent { get; set; }

        /// <summary>The tree view showing this node (the parent's when none is set).</summary>
        public TreeViewEx TreeView
        {
            get => treeView ?? Parent?.TreeView;
            set => treeView = value;
        }

        private TreeViewEx treeView;

        private object content;
        private bool? isExpandable;

        /// <summary>The content shown for the node (null unless set).</summary>
        public virtual object Content
        {
            get => content;
            set
            {
                content = value;
                RaisePropertyChanged(nameof(Content));
            }
        }

        public virtual bool IsSelectable => true;

        /// <summary>Whether the node shows an expander: as set, else whether it has children.</summary>
        public bool IsExpandable
        {
            get => isExpandable ?? GetIsExpandable();
            set
            {
                isExpandable = value;
                RaisePropertyChanged(nameof(IsExpandable));
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded != value)
                {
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
                }
            }
        }

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    RaisePropertyChanged(nameof(IsVisible));
                }
            }
        }

        /// <summary>True while the node is dragged with the copy key held.</summary>
        public bool IsBeingCopied { get; set; }

        /// <summary>Entries of the node's context menu (commands), or null for none.</summary>
        public IEnumerable ContextMenu
        {
            get => contextMenu;
            set
            {
                contextMenu = value;
                RaisePropertyChanged(nameof(ContextMenu));
            }
        }

        /// <summary>The data this node hands to drag and drop: its content in every format.</summary>
        public object GetData(string format) => Content;

        public virtual DragDropEffects AcceptData(IDataObject dataObject, int position = -1) => DragDropEffects.None;

        public virtual bool CanAcceptData(IDataObject dataObject, int position = -1) => false;

        public virtual object Clone() => MemberwiseClone();

        public virtual void OnContextMenuOpening(ContextMenuEventArgs e)
        {
        }

        public virtual void OnMouseEnter(MouseEventArgs e)
        {
        }

        public virtual void OnMouseLeave(MouseEventArgs e)
        {
        }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>A node can be expanded when it has children.</summary>
        protected virtual bool GetIsExpandable() => ChildCollection.Count > 0;

        /// <summary>Called when the node has been expanded.</summary>
        public virtual void OnExpanded()
        {
        }

        /// <summary>Called when the node has been collapsed.</summary>
        public virtual void OnCollapsed()
        {
        }
    }
}
