/*
 * Opens a form for importing an assembly into the open solution. The command is enabled only for
 * Catalog or Project solutions, and execution also requires a working catalog.
 */
using Syritia.Components;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Controls;
using Syritia.ObjectStoreUI.Properties;

namespace Syritia.ObjectStoreUI.Commands
{
    public class ImportAssemblyCommand : ObjectStoreUICommand
    {
        public ImportAssemblyCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "ImportAssembly";
        }
        public ImportAssemblyCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }


        protected override void OnExecute(object? context, params object?[] parameters)
        {
            // Without a working catalog, the command silently does nothing.
            if (Solution.WorkingCatalog != null)
            {
                ImportAssemblyForm importForm = new ImportAssemblyForm(ObjectStore);
                // Show, not ShowDialog, opens the form modelessly, so OnExecute returns at once
                // and the form stays open beside the main window.
                importForm.Show();
            }
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            if (Solution == null || !Solution.IsOpen || 
                (Solution.SolutionType != SolutionType.Catalog && Solution.SolutionType != SolutionType.Project))
                return CommandStates.None;

            return CommandStates.Enabled;
        }



    }


}
