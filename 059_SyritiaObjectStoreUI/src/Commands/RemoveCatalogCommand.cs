/*
 * Removes the selected catalog from the open solution and shows errors through WriteError. The
 * state check keeps the working catalog and the catalogs named clpcat and prjcat from being
 * removed. OnExecute does nothing when no catalog is selected.
 */
using Syritia.Components;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Properties;
using System;
using System.Windows.Forms;

namespace Syritia.ObjectStoreUI.Commands
{
    public class RemoveCatalogCommand : ObjectStoreUICommand
    {
        public RemoveCatalogCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "RemoveCatalog";
        }
        public RemoveCatalogCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }


        protected override void OnExecute(object? context, params object?[] parameters)
        {
            ICatalog? selectedCatalog = SelectedCatalog;
            if (selectedCatalog != null)
            {
                try
                {
                    ObjectStore.Solution.RemoveCatalog(selectedCatalog);
                }
                catch (System.Exception ex)
                {
                    WriteError(ex.Message);
                }
            }
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            ICatalog? selectedCatalog = SelectedCatalog;
            // The names are compared with case-sensitive ==, so only those exact spellings are
            // protected. The working catalog is matched by reference, since == on an interface
            // type compares references. For example, selecting the working catalog gives None.
            if (Solution == null
                || !Solution.IsOpen
                || selectedCatalog == null
                || selectedCatalog == Solution.WorkingCatalog
                || selectedCatalog.Name == "clpcat"
                || selectedCatalog.Name == "prjcat")
            {
                return CommandStates.None;
            }

            return CommandStates.Enabled;
        }
    }

}
