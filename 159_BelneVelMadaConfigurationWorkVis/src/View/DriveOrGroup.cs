using System.Collections.Generic;
using BelneVel.Atoms;
using Northwoods.GoXam;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// A drive or group in the MaDa editor graph.
    /// </summary>
    public class DriveOrGroup : Device
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DriveOrGroup"/> class.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="node">The node.</param>
        public DriveOrGroup(IEnumerable<Node> nodes, Node node)
            : base(nodes, null, node, null)
        {
        }

        /// <summary>
        /// ToString method.
        /// </summary>
        /// <returns>A string.</returns>
        public override string ToString()
        {
            // The base constructor receives a null component, so the default text is used unless
            // Component is assigned later.
            if (this.Component == null)
            {
                return base.ToString();
            }

            // The cast throws if the component does not implement INamedDomainModule.
            return ((INamedDomainModule)Component).DisplayName;
        }
    }
}
