/*
 * Makes a controller the active one in the UI context. It first syncs the simulation to the
 * project and saves the solution, so that work happens while the previous controller is still
 * active.
 */
namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration.Command
{
    using Caliburn.Micro;
    using BelneVel.Atoms.Device;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.UIFramework;
    using Landalia.Logging;

    using LanviTix.ObjectStoreMagic.Contracts;

    /// <summary>
    /// Makes a controller the active device controller.
    /// </summary>
    public partial class SetSelectedControllerAndActivateCommand
    {
        public void SetSelectedControllerAndActivate(IDeviceController controller)
        {
            var componentFramework = IoC.Get<ISyritiaComponentFramework>();
            var objectStore = Utils.GetService<IObjectStore>(componentFramework);
            // Skipped when no object store is available and during an active transaction.
            if (objectStore == null || objectStore.CurrentTransactionDomain.IsTransactionActive)
            {
                return;
            }

            var uiFramework = Utils.GetService<IUIFramework2>(componentFramework);
            var context = uiFramework?.GetContext("BelneVel.ActiveDeviceController");
            // Also does nothing when the context already holds this controller, so no needless
            // sync and save run.
            if (context == null || context.Value == controller)
            {
                return;
            }

            IoC.Get<IProjectIntegration>().SyncToProject();
            SaveSolution(objectStore);
            context.Value = controller;
        }
    }
}
