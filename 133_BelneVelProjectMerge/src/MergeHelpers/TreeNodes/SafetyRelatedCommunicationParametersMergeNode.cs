namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.ProjectMerge.Properties;

    /// <summary>
    /// Provides a merge node for the safety related communication parameters of a controller (its
    /// safety description: safety id and the independent stops), offline and online.
    /// </summary>
    internal class SafetyRelatedCommunicationParametersMergeNode : MergeTreeBaseNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyRelatedCommunicationParametersMergeNode"/> class.
        /// </summary>
        /// <param name="parentNode">The parent merge tree node.</param>
        /// <param name="mergeManager">The project merge manager instance.</param>
        public SafetyRelatedCommunicationParametersMergeNode(MergeTreeBaseNode parentNode, ProjectMergeManager mergeManager)
            : base(parentNode, Resources.SafetyRelatedConmmunicationParametersName, mergeManager)
        {
        }

        /// <inheritdoc/>
        protected override void FillChildren()
        {
            // Each stored property of the offline safety description becomes one child comparing
            // it with the same property of the online controller's safety description.
            var offlineDescription = this.MergeManager.OfflineController.SafetyDescription;
            var onlineDescription = this.MergeManager.OnlineController.SafetyDescription;
            if (offlineDescription == null || onlineDescription == null)
            {
                return;
            }

            foreach (var property in offlineDescription.GetDataProperties())
            {
                this.Children.Add(new DomainObjectPropertyNode(this, property, this.MergeManager, offlineDescription, onlineDescription));
            }
        }
    }
}
