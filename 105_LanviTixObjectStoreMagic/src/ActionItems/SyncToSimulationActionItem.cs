/*
 * Exposes a project-dependent action that pushes the project into the simulated components through
 * the project integration; it has no icon and no error handling of its own.
 */
namespace LanviTix.ObjectStoreMagic.ActionItems
{
    using System.ComponentModel.Composition;
    using Syritia.Components;

    using LanviTix.ObjectStoreMagic.Contracts;
    using TelveVo.UX.Shared;

    /// <summary>
    /// This action item allows a user to synchronize the project to the simulated components.
    /// </summary>
    [Export(typeof(IActionItem))]
    public class SyncToSimulationActionItem : ProjectDependentActionItem
    {
        private const string ActionId = "SyncToSimulationActionItem.Id";
        private readonly IProjectIntegration projectIntegration;

        [ImportingConstructor]
        public SyncToSimulationActionItem([Import] IProjectIntegration projectIntegration, [Import] ISyritiaComponentFramework componentFramework)
            : base(ActionId, global::LanviTix.ObjectStoreMagic.Properties.Resources.SyncToSimulation, string.Empty, componentFramework)
        {
            this.projectIntegration = projectIntegration;
        }

        public override void Execute()
        {
            // True is passed for overwriteSceneInfo, so every run asks the integration to
            // overwrite scene information.
            this.projectIntegration.SyncToSimulation(true);
        }
    }
}
