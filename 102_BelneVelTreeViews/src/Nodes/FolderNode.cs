/*
 * A fixed-caption grouping node placed under a domain object in the tree. The caption is given by
 * the subclass that constructs it and cannot be renamed. The node cannot be deleted, and it always
 * shows the folder icon. Object returns a new StringBuilder holding the caption on each call.
 */
namespace BelneVel.TreeViews.Nodes
{
    using System.Text;

    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStoreUI.StructureProvider;

    /// <summary>
    /// Defines the <see cref="FolderNode" />
    /// </summary>
    internal class FolderNode : LandaliaTreeBaseNode
    {
        /// <summary>
        /// Defines the displayName
        /// </summary>
        private readonly string displayName;

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderNode"/> class.
        /// </summary>
        /// <param name="domainObject">The domainObject<see cref="IDomainObject"/></param>
        /// <param name="parentNode">The parentNode<see cref="NodeObject"/></param>
        /// <param name="displayName">The displayName<see cref="string"/></param>
        protected FolderNode(IDomainObject domainObject, NodeObject parentNode, string displayName)
            : base(domainObject, parentNode)
        {
            // Stored as given; DisplayName returns this value instead of the domain object's name.
            this.displayName = displayName;
            // The base constructor chain sets AllowDelete to true, so the override has to come
            // after it to stick.
            this.AllowDelete = false;
        }

        /// <summary>
        /// Gets the AllowRename.
        /// </summary>
        public override bool AllowRename => false;

        /// <summary>
        /// Gets or sets the DisplayName.
        /// </summary>
        public override string DisplayName { get => this.displayName; set { } }

        /// <summary>
        /// Gets the Image.
        /// </summary>
        public override object Image => Resources.TreeFolderIcon;

        /// <summary>
        /// Gets the ImageName.
        /// </summary>
        public override string ImageName => @"Resources.TreeFolderIcon";

        /// <summary>
        /// Gets the Object.
        /// </summary>
        public override object Object => new StringBuilder(this.DisplayName);
    }
}
