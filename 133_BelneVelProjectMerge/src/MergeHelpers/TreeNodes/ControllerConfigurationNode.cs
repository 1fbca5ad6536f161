namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    using BelneVel.Atoms;
    using BelneVel.AtomsServices;
    using BelneVel.Controls.TreeList;
    using BelneVel.ProjectMerge.Properties;

    /// <summary>
    /// Provides a merge node for the configuration settings of a controller (offline and online).
    /// </summary>
    internal class ControllerConfigurationNode : MergeTreeBaseNode
    {
        /// <summary>
        /// The pseudo tool name used to retrieve the safety config data. 
        /// </summary>
        private static readonly string[] SafetyConfigToolNames = { "SafetyConfig" };

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerConfigurationNode"/> class.
        /// </summary>
        /// <param name="parentNode">
        /// The parent merge tree node
        /// </param>
        /// <param name="mergeManager">The project merge manager instance.</param>
        public ControllerConfigurationNode(
            MergeTreeBaseNode parentNode,
            ProjectMergeManager mergeManager)
            : base(parentNode, Resources.MergeNodeConfigurationName, mergeManager)
        {
        }

        /// <inheritdoc/>
        protected override void FillChildren()
        {
            this.Children.Add(new BusPlcConfigurationNode(this, this.MergeManager));
            this.Children.Add(new IOConnectionsNode(this, this.MergeManager));
            this.Children.Add(new PlcNode(this, this.MergeManager));
            // The display name of the safety configuration node comes from the common resource
            // service, not from this project's resources.
            this.Children.Add(new ControllerExternalToolMergeNode(this, this.MergeManager, MergeManager.ServiceProvider.GetServiceSafe<Syritia.Components.ICommonResourceService2>().GetString("SafetyConfig.Open"), Resources.MergeNodeSafetyConfigIcon, SafetyConfigToolNames));
            this.Children.Add(new SafetyRelatedCommunicationParametersMergeNode(this, this.MergeManager));
            this.Children.Add(new ControllerUserTextsNode(this, this.MergeManager));
        }
    }
}
