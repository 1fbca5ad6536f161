/*
 * A leaf tree node with no children that shows a fixed, localized caption and icon instead of a
 * model object. Both values are looked up once in the constructor from a resource service. That
 * service is resolved from the provider's site and cached in a static field, so every instance
 * shares it. Renaming is not possible and the node reports no object or parent.
 */
using Syritia.Components;

namespace BelneVel.TreeViews.Nodes
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Syritia.ObjectStoreUI.StructureProvider;

    /// <summary>
    /// Defines the <see cref="DisplayNameNode" />.
    /// </summary>
    public class DisplayNameNode : NodeObject
    {
        /// <summary>
        /// Defines the resourceService.
        /// </summary>
        private static ICommonResourceService2 resourceService;

        /// <summary>
        /// Defines the innerList.
        /// </summary>
        private static readonly List<NodeObject> innerList = new List<NodeObject>(0);

        /// <summary>
        /// Defines the displayName.
        /// </summary>
        private readonly string displayName;

        /// <summary>
        /// Defines the imageResourceKey.
        /// </summary>
        private readonly string imageResourceKey;

        /// <summary>
        /// Defines the image.
        /// </summary>
        private readonly object image;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayNameNode"/> class.
        /// </summary>
        /// <param name="provider">The provider<see cref="IStructureProvider"/>.</param>
        /// <param name="displayNameResourceKey">The displayNameResourceKey<see cref="string"/>.</param>
        /// <param name="imageResourceKey">The imageResourceKey<see cref="string"/>.</param>
        public DisplayNameNode(IStructureProvider provider, string displayNameResourceKey, string imageResourceKey)
            : base(provider)
        {
            // The lookups run through ResourceService, so the provider passed to the base
            // constructor must already expose a site that offers ICommonResourceService2.
            this.displayName = this.ResourceService.GetString(displayNameResourceKey);
            this.image = this.ResourceService.GetIcon(imageResourceKey);
            // The raw key is kept alongside the resolved icon because ImageName reports the key
            // rather than the image.
            this.imageResourceKey = imageResourceKey;
        }

        /// <summary>
        /// Gets the ResourceService.
        /// </summary>
        public ICommonResourceService2 ResourceService
        {
            get
            {
                // The cache is static, so the first successful lookup from any instance's provider
                // serves all later instances. A null result is not cached and is looked up again
                // on the next access.
                if (resourceService == null)
                {
                    resourceService = this.Provider.Site.GetService(typeof(ICommonResourceService2))as ICommonResourceService2;
                }

                return resourceService;
            }
        }

        /// <summary>
        /// Is responsible for doing additional task when the node is assigned to a tag.
        /// </summary>
        protected override void OnAssignedToTag()
        {
        }

        /// <summary>
        /// Is responsible for doing additional task when the node is removed from the tag.
        /// </summary>
        protected override void OnUnassignedFromTag()
        {
        }

        /// <summary>
        /// Gets the Object.
        /// </summary>
        public override object Object
        {
            get
            {
                // There is no backing model object; the node exists only to show a caption.
                return null;
            }
        }

        /// <summary>
        /// Gets the Parent.
        /// </summary>
        public override object Parent
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the InnerList.
        /// </summary>
        protected override IList InnerList
        {
            get
            {
                // One static, empty list is shared by all instances; nothing adds to it here,
                // which keeps Count at 0.
                return innerList;
            }
        }

        /// <summary>
        /// Gets or sets the DisplayName.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return this.displayName;
            }

            // Assignments are ignored, so the caption stays the resource string chosen at
            // construction.
            set { }
        }

        /// <summary>
        /// Gets the AllowRename.
        /// </summary>
        public override bool AllowRename => false;

        /// <summary>
        /// Gets the Count.
        /// </summary>
        public override int Count => 0;

        /// <summary>
        /// Gets the Image.
        /// </summary>
        public override object Image => this.image;

        /// <summary>
        /// Gets the ImageName.
        /// </summary>
        public override string ImageName => this.imageResourceKey;
    }
}
