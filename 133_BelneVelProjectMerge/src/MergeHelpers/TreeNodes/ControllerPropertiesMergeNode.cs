namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms;
    using BelneVel.Controls.TreeList;

    /// <summary>
    /// Provides a merge node for the property section of a controller (offline and online).
    /// </summary>
    internal class ControllerPropertiesMergeNode : DomainObjectPropertiesMergeNode
    {

        /// <summary>
        /// Identifier and BaseAddress are never offered for merge.
        /// </summary>
        private readonly IList<String> propertiesToExclude = new List<string> { @"Identifier", @"BaseAddress" };

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerPropertiesMergeNode"/> class.
        /// </summary>
        /// <param name="parentNode">
        /// The parent merge tree node
        /// </param>
        /// <param name="mergeManager">The project merge manager instance.</param>
        public ControllerPropertiesMergeNode(MergeTreeBaseNode parentNode, ProjectMergeManager mergeManager)
            : base(parentNode, mergeManager)
        {
        }

        /// <inheritdoc/>
        protected override void FillChildren()
        {
            // Properties are listed from the offline controller only, so a property that exists
            // only online gets no node.
            foreach (var prop in DomainObjectsHelper.GetDataProperties(this.MergeManager.OfflineController).Where(x => !propertiesToExclude.Contains(x.Name)))
            {
                this.Children.Add(new DomainObjectPropertyNode(this, prop, this.MergeManager, this.MergeManager.OfflineController, this.MergeManager.OnlineController));
            }
        }
    }
}
