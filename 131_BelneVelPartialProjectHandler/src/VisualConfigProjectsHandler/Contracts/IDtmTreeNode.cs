using Syritia.Fdt.Container;
using System.Collections.Generic;
using System.Drawing;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// Represents a DTM tree node.
    /// </summary>
    public interface IDtmTreeNode
    {
        /// <summary>
        /// Gets or sets the DTM clone of DTM proxy (see: <see cref="DtmProxy" />
        /// </summary>
        IDtmProxy DtmClone { get; set; }

        /// <summary>
        /// Gets or sets the DTM proxy
        /// </summary>
        IDtmProxy DtmProxy { get; set; }

        /// <summary>
        /// Gets or sets the DTM proxy parameters as string
        /// </summary>
        string DtmProxyParametersAsString { get; set; }

        /// <summary>
        /// Gets or sets the DTM system tag
        /// </summary>
        string DtmSystemTag { get; set; }

        /// <summary>
        /// Gets the icon
        /// </summary>
        Icon Icon { get; }

        /// <summary>
        /// Gets the name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the nodes
        /// </summary>
        IList<IDtmTreeNode> Nodes { get; }

        /// <summary>
        /// Gets or sets the reuse
        /// </summary>
        bool? Reuse { get; set; }
    }
}
