/*
 * Exposes a project-dependent action that pushes the simulated components into the project by
 * calling the project integration's SyncToProject; it has no icon and no error handling of its
 * own.
 */
namespace LanviTix.ObjectStoreMagic.ActionItems
{
    using System.ComponentModel.Composition;
    using Syritia.Components;

    using LanviTix.ObjectStoreMagic.Contracts;
    using TelveVo.UX.Shared;

    /// <summary>
    /// This action item allows a user to synchronize the simulated components to the project.
    /// </summary>
    [Export(typeof(IActionItem))]
    public class SyncToProjectActionItem : ProjectDependentActionItem
    {
        private const string ActionId = "SyncToProjectActionItem.Id";
        private readonly IProjectIntegration projectIntegration;

        [ImportingConstructor]
        public SyncToProjectActionItem([Import] IProjectIntegration projectIntegration, [Import] ISyritiaComponentFramework componentFramework)
            : base(ActionId, global::LanviTix.ObjectStoreMagic.Properties.Resources.SyncToProject, string.Empty, componentFramework)
        {
            this.projectIntegration = projectIntegration;
        }

        public override void Execute()
        {
            this.projectIntegration.SyncToProject();
        }
    }
}
