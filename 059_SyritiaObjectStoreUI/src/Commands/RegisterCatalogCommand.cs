/*
 * Shows the catalog registry form modally, starting in the configured default catalog directory,
 * and saves the registry when the form closes.
 */
using Syritia.Components;
using Syritia.ObjectStoreUI.Controls;
using Syritia.ObjectStoreUI.Properties;
using System.ComponentModel;

namespace Syritia.ObjectStoreUI.Commands
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RegisterCatalogCommand : ObjectStoreUICommand
    {
        public RegisterCatalogCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "RegisterCatalog";
        }
        public RegisterCatalogCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }


        protected override void OnExecute(object? context, params object?[] parameters)
        {
            CatalogRegistryForm catalogRegistryForm = new CatalogRegistryForm(CatalogRegistry);
            catalogRegistryForm.InitialDirectory = GetRootedPath(Component.Configuration.DefaultCatalogDirectory);
            // The dialog result is ignored, so CatalogRegistry.Save runs after every close,
            // including a cancel.
            catalogRegistryForm.ShowDialog();
            CatalogRegistry.Save();
        }
    }

}
