/*
 * A leaf tree node that shows a domain object only by its default name and image, with no children
 * and no rename. The name and image are read from the object's attributes on every access, so they
 * track the model. While the node is assigned to a tag it listens to the object's property changes
 * and forwards only DisplayName changes to its own listeners.
 */
using Syritia.ObjectStore;

namespace BelneVel.TreeViews.Nodes
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStoreUI.StructureProvider;

    /// <summary>
    /// Defines the <see cref="DisplayNameOnlyDomainObjectNode" />.
    /// </summary>
    internal class DisplayNameOnlyDomainObjectNode : NodeObject
    {
        /// <summary>
        /// Defines the innerList.
        /// </summary>
        private static readonly List<NodeObject> innerList = new List<NodeObject>(0);

        /// <summary>
        /// Defines the domainObject.
        /// </summary>
        private readonly IDomainObject domainObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayNameOnlyDomainObjectNode"/> class.
        /// </summary>
        /// <param name="domainObject">The domainObject<see cref="IDomainObject"/>.</param>
        /// <param name="provider">The provider<see cref="IStructureProvider"/>.</param>
        public DisplayNameOnlyDomainObjectNode(IDomainObject domainObject, IStructureProvider provider)
            : base(provider)
        {
            // The null checks in OnAssignedToTag and OnUnassignedFromTag mean a null object is
            // tolerated for event wiring.
            this.domainObject = domainObject;
        }

        /// <summary>
        /// Gets the Object.
        /// </summary>
        public override object Object
        {
            // Reports the name string rather than the domain object itself, so consumers of Object
            // see plain text.
            get { return this.DisplayName; }
        }

        /// <summary>
        /// Gets the Parent.
        /// </summary>
        public override object Parent
        {
            // Parent comes from the domain object's own parent, not from a tree node.
            get { return this.domainObject.Parent; }
        }

        /// <summary>
        /// Gets or sets the DisplayName.
        /// </summary>
        public override string DisplayName
        {
            // Read fresh on each call, so a rename in the model shows up here without the node
            // storing a copy.
            get { return DefaultNameAttribute.GetValue(this.domainObject); }

            // Setting the name does nothing; AllowRename is false as well.
            set { }
        }

        /// <summary>
        /// Gets the ImageName.
        /// </summary>
        public override string ImageName => DefaultImageAttribute.GetName(this.domainObject);

        /// <summary>
        /// Gets the Image.
        /// </summary>
        public override object Image => DefaultImageAttribute.GetValue(this.domainObject);

        /// <summary>
        /// Gets the AllowRename.
        /// </summary>
        public override bool AllowRename => false;

        /// <summary>
        /// Gets the InnerList.
        /// </summary>
        protected override IList InnerList
        {
            // A single static, empty list is shared by all instances, so the node never has
            // children.
            get { return innerList; }
        }

        /// <summary>
        /// The OnAssignedToTag
        /// </summary>
        protected override void OnAssignedToTag()
        {
            // Subscribing here and unsubscribing in OnUnassignedFromTag keeps the node attached to
            // the model only while it is shown. The two must stay paired, or the domain object
            // keeps this node reachable through its event.
            if (this.domainObject != null)
            {
                ((INotifyPropertyChanged)this.domainObject).PropertyChanged += this.OnDomainObjectPropertyChanged;
            }
        }

        /// <summary>
        /// The OnUnassignedFromTag
        /// </summary>
        protected override void OnUnassignedFromTag()
        {
            if (this.domainObject != null)
            {
                ((INotifyPropertyChanged)this.domainObject).PropertyChanged -= this.OnDomainObjectPropertyChanged;
            }
        }

        /// <summary>
        /// The OnDomainObjectPropertyChanged
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="PropertyChangedEventArgs"/>.</param>
        private void OnDomainObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the name affects what this node shows, so other property changes are dropped.
            // The original event arguments are passed on unchanged.
            if (e.PropertyName == "DisplayName")
            {
                this.OnPropertyChanged(this, e);
            }
        }
    }
}
