using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// The base of the nodes of a project tree (DTMs and their communication channels): the list of the node's
    /// children, the object the node wraps and whether the node changed since the project was saved.
    /// </summary>
    [Serializable]
    public abstract class ProjectNode
    {
        /// <summary>
        /// The children of the node; merges reach this list by its name.
        /// </summary>
        protected List<IProjectNode> children = new List<IProjectNode>();

        [NonSerialized]
        private bool isDirty;

        /// <summary>
        /// The DTM or channel object the node wraps while it is initialised, else null.
        /// </summary>
        public abstract object EncapsulatedObject { get; }

        /// <summary>
        /// Whether the node changed since the project was last saved.
        /// </summary>
        public bool IsDirty
        {
            get { return this.isDirty; }
            set { this.isDirty = value; }
        }
    }
}
