using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreUI.StructureProvider
{
    /// <summary>
    /// One node of a <see cref="NodeObjectStructureProvider"/> tree: wraps a stored object, lists its child
    /// objects (InnerList) and answers the drag and drop requests for it. Events are hooked to the stored
    /// object only while the node is shown (AssignedToTag / UnassignedFromTag).
    /// </summary>
    public abstract class NodeObject
    {
        protected NodeObject(IStructureProvider provider)
        {
            this.Provider = provider;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event ListChangedEventHandler ListChanged;

        public IStructureProvider Provider { get; }

        public abstract object Object { get; }

        public abstract object Parent { get; }

        /// <summary>
        /// The name of the stored object; setting it renames the object.
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                return (this.Object as IDomainObject)?.Name ?? (this.Object as IObject)?.Name ?? this.Object?.ToString();
            }
            set
            {
                if (this.Object is IDomainObject domainObject)
                {
                    domainObject.Name = value;
                }
            }
        }

        public virtual string EditableDisplayName
        {
            get { return this.DisplayName; }
        }

        /// <summary>
        /// The image of the stored object (as the structure provider shows an object without node); a node without
        /// object (yet) shows the default image under its own type's name. Nodes with an image of their own say so.
        /// </summary>
        public virtual object Image
        {
            get { return DefaultImageAttribute.GetValue(this.Object ?? this); }
        }

        /// <summary>The name the image of the stored object is cached under.</summary>
        public virtual string ImageName
        {
            get { return DefaultImageAttribute.GetName(this.Object ?? this); }
        }

        public virtual bool AllowRename
        {
            get { return false; }
        }

        public virtual bool Enabled
        {
            get { return true; }
        }

        public virtual bool HasChildren
        {
            get { return this.InnerList.Count > 0; }
        }

        public IList Children
        {
            get { return this.InnerList; }
        }

        protected abstract IList InnerList { get; }

        public virtual int Count => this.InnerList.Count;

        /// <summary>Rebuilds the child list; nodes whose children are fixed keep the base, which does nothing.</summary>
        protected virtual void UpdateInnerList()
        {
        }

        /// <summary>Whether <paramref name="obj"/> is shown as a child; nodes that hide some of their objects say so.</summary>
        protected virtual bool IsVisible(object obj)
        {
            return true;
        }

        /// <summary>Expands this node in the view that shows it.</summary>
        public void Expand() => this.Provider.Control?.Expand(this);

        /// <summary>Expands this node and all nodes below it in the view that shows it.</summary>
        public void ExpandAll() => this.Provider.Control?.ExpandAll(this);

        public bool CanAdd(IDataObject dataObject) => this.CanAdd(dataObject, -1);

        public bool CanMove(IDataObject dataObject) => this.CanMove(dataObject, -1);

        public bool CanLink(IDataObject dataObject) => this.CanLink(dataObject, -1);

        public void Add(IDataObject dataObject) => this.Add(dataObject, -1);

        public int IndexOf(object obj)
        {
            return this.InnerList.IndexOf(obj);
        }

        public virtual bool CanAdd(IDataObject dataObject, int index)
        {
            return false;
        }

        public virtual bool CanMove(IDataObject dataObject, int index)
        {
            return false;
        }

        public virtual bool CanLink(IDataObject dataObject, int index)
        {
            return false;
        }

        public virtual void Add(IDataObject dataObject, int index)
        {
            throw new NotSupportedException("'" + this.DisplayName + "' takes no objects.");
        }

        public virtual void Move(IDataObject dataObject, int index)
        {
            throw new NotSupportedException("'" + this.DisplayName + "' takes no objects.");
        }

        public virtual void Link(IDataObject dataObject, int index)
        {
            throw new NotSupportedException("'" + this.DisplayName + "' takes no links.");
        }

        public virtual bool CanDelete()
        {
            return false;
        }

        /// <summary>
        /// Removing the stored object is left to the derived node; the base has nothing to remove.
        /// </summary>
        public virtual void Delete()
        {
        }

        public void AssignedToTag()
        {
            this.OnAssignedToTag();
        }

        public void UnassignedFromTag()
        {
            this.OnUnassignedFromTag();
        }

        protected abstract void OnAssignedToTag();

        protected abstract void OnUnassignedFromTag();

        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.PropertyChanged?.Invoke(sender, e);
        }

        protected void OnListChanged(object sender, ListChangedEventArgs e)
        {
            this.ListChanged?.Invoke(sender, e);
        }
    }
}
