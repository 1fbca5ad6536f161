using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.Fdt.UI.Controls;
using Syritia.ObjectStoreUI.StructureProvider;

namespace Syritia.Fdt.Services.FdtNodes
{
    /// <summary>
    /// The node object class for the root node.
    /// </summary>
    internal class RootNode : BaseNode
    {
        private readonly string displayName;

        /// <summary>
        /// Creates a root node.
        /// </summary>
        /// <param name="displayName">The display name of the root node.</param>
        /// <param name="project">The IProject object.</param>
        /// <param name="structureProvider">The FDTStructureProvider that uses this node object.</param>
        public RootNode(string displayName, IProject project, IStructureProvider structureProvider)
            : base(project, structureProvider)
        {
            // A null or empty name falls back to a fixed label.
            this.displayName = string.IsNullOrEmpty(displayName) ? "Bus Structure" : displayName;
        }

        /// <summary>
        /// Gets whether the node can be renamed.
        /// </summary>
        public override bool AllowRename
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the display name to use.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return this.displayName;
            }
        }

        /// <summary>
        /// Gets the image for this root node.
        /// </summary>
        public override object Image
        {
            get
            {
                FdtStructureProviderBase fdtStructureProviderBase = this.Provider as FdtStructureProviderBase;
                if (fdtStructureProviderBase != null)
                {
                    return fdtStructureProviderBase.GetRootNodeImage();
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the image used for this root node.
        /// </summary>
        public override string ImageName
        {
            get
            {
                // Must match the key used by GetRootNodeImage in the provider's image list.
                return "RootNodeIcon";
            }
        }

        /// <summary>
        /// Gets the parent node.
        /// </summary>
        /// <remarks>
        /// Prevents the display of the root node by returning null.
        /// </remarks>
        public override object Parent
        {
            get
            {
                // Returning null marks this as the root; the provider's IsLeaf relies on this to
                // keep the node expandable.
                return null;
            }
        }

        /// <summary>
        /// Gets the tool tip text for the header of the structure view.
        /// </summary>
        /// <value>
        /// The tool tip text.
        /// </value>
        public virtual string ToolTipText
        {
            get
            {
                // The provider currently returns an empty string for every node.
                return this.Provider.GetToolTipText(this);
            }
        }

        /// <summary>
        /// Gets the IProject object.
        /// </summary>
        protected IProject Project
        {
            get
            {
                return this.ProjectNode as IProject;
            }
        }

        /// <summary>
        /// Paste DTMs into this project.
        /// </summary>
        /// <param name="dataObject">The data object to paste.</param>
        /// <param name="index">The index to paste it at.</param>
        public override void Add(IDataObject dataObject, int index)
        {
            var nodeObjs = this.FDTStructureProvider.GetDroppedData(dataObject);

            if (nodeObjs == null)
            {
                // Nothing is added when the data carries neither supported drag format.
                return;
            }
            
            foreach (IProjectNode nodeObj in nodeObjs)
            {
                IDtmProxy dtmProxy = nodeObj as IDtmProxy;
                if (dtmProxy != null)
                {
                    // Each proxy is inserted at the same index, so several dropped devices end up
                    // in reverse order; non-device nodes are skipped.
                    this.Project.Add(dtmProxy, index, false);
                }
            }
        }
    }
}
